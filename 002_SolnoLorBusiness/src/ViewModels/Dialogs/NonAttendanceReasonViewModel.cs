/*
 * Backs a dialog that loads, edits and saves the reason why someone was not present at the current
 * meeting. Initializing must run before SaveCommand is used, since it stores the parameters that
 * both service calls need.
 */
namespace SolnoLor.Business.ViewModels.Dialogs
{
    using Business.Common;
    using Business.DTO.Dialogs;
    using Business.Services.Dialogs;
    using Prism.Commands;

    public class NonAttendanceReasonViewModel : ViewModelBase
    {
        private string _NonAttendance;
        /// <summary>
        /// 未出席原因
        /// </summary>
        public NonAttendanceReasonDTO param;

        /// <summary>
        /// 服务层实例
        /// </summary>
        NonAttendanceReasonService _service;

        public NonAttendanceReasonViewModel(NonAttendanceReasonService service)
        {
            m_Logger.Info("添加未出席原因 构造函数 开始");

            _service = service;
            SaveCommand = new DelegateCommand(SaveConfirm);
        }

        public void Initializing(NonAttendanceReasonDTO _param)
        {
            m_Logger.Info("添加未出席原因 初始化 开始");
            param = _param;
            // The service writes the stored reason straight into the backing field by ref, so the
            // notification below is needed for the view to show it.
            _service.getSaveReason(Common.Context.currentMeetingID, param, ref _NonAttendance);
            RaisePropertyChanged("NonAttendance");
        }

        #region 未出席
        /// <summary>
        /// 保存未出席原因处理
        /// </summary>
        public void SaveConfirm()
        {
            m_Logger.Info("保存未出席原因处理 开始");
            // Whatever text is bound is saved by ref, and the dialog closes right after the call
            // returns.
            _service.SaveReason(Common.Context.currentMeetingID, param, ref _NonAttendance);
            Common.Utility.CloseWin(this);
        }

        public DelegateCommand SaveCommand { get; private set; }

        public string NonAttendance
        {
            get { return _NonAttendance; }
            set
            {
                SetProperty(ref _NonAttendance, value,"NonAttendance");
            }
        }
        #endregion
    }
}
