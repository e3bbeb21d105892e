/*
 * Backs a dialog where a shareholder's mandataries (委托人) are maintained. Initializing must run
 * first: it stores the shareholder DTO in param, and AddMandataryService loads the shareholder and
 * mandatary lists into the backing fields by ref. Rows then come from blank inserts or ID card
 * reads, and deletes go through the service. Because the service writes the backing fields
 * directly, each call is followed by RaisePropertyChanged so the view refreshes. SaveEvent hands
 * the edited list, the comparison copy and the two message fields to the service, and closes the
 * dialog only when the service returns 0.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using Prism.Commands;
using VOUI.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Views.Dialogs;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    public class AddMandataryViewModel : ViewModelBase
    {
        // 股东信息
        public AddMandataryDTO param;

        // 定义画面用到的service对象
        AddMandataryService _service;

        // 股东信息
        private ObservableCollection<AddMandataryDTO> _holderInfo;

        // 委托人列表
        private ObservableCollection<AddMandataryDTO> _mandataryHolder;

        // 委托人比对列表
        private ObservableCollection<AddMandataryDTO> _backupMandataryHolder;

        // 能否显示画面验证信息
        private string imageShowFlag;

        // 数据校验结果信息
        private string warnErrorInfo;

        public ObservableCollection<AddMandataryDTO> HolderInfo
        {
            get { return _holderInfo; }
            set
            {
                SetProperty(ref _holderInfo, value);
            }
        }

        public ObservableCollection<AddMandataryDTO> MandataryHolder
        {
            get { return _mandataryHolder; }
            set
            {
                SetProperty(ref _mandataryHolder, value);
            }
        }

        public ObservableCollection<AddMandataryDTO> backupMandataryHolder
        {
            get { return _backupMandataryHolder; }
            set
            {
                SetProperty(ref _backupMandataryHolder, value);
            }
        }


        public string ImageShowFlag
        {
            get
            {
                return imageShowFlag;
            }
            set
            {
                SetProperty(ref imageShowFlag, value);
            }
        }
        public string WarnErrorInfo
        {
            get { return warnErrorInfo; }
            set
            {
                SetProperty(ref warnErrorInfo, value);
            }
        }

        // 添加行命令
        public DelegateCommand CancelCommand { get; private set; }
        public DelegateCommand InsertMandataryCmd { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand<DataGrid> DeleteCommand { get; private set; }
        public DelegateCommand OpenIdCardReaderCmd { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddMandataryViewModel()
        {
            _service = new AddMandataryService();
            // 取消命令
            CancelCommand = new DelegateCommand(CancelEvent);
            // 插入行的命令
            InsertMandataryCmd = new DelegateCommand(InsertMandatary);
            // 删除行命令
            DeleteCommand = new DelegateCommand<DataGrid>(DeleteEvent);
            // 保存命令
            SaveCommand = new DelegateCommand(SaveEvent);

            // 打开读卡器
            OpenIdCardReaderCmd = new DelegateCommand(openIdCardReaderEvent);
        }

        /// <summary>
        /// 画面初始化处理
        /// </summary>
        /// <param name="_param">股东信息</param>
        /// <returns>无</returns>
        public void Initializing(AddMandataryDTO _param)
        {
            param = _param;
            // 获取股东信息
            int holderInfoFlg = _service.getHolderInfo(ref _holderInfo, param);
            RaisePropertyChanged("HolderInfo");
            // A return value of 0 means success. Any other value is only logged and the dialog
            // still opens.
            if (holderInfoFlg == 0)
            {
                m_Logger.Info("获取委托人基本信息成功");
            }
            else
            {
                m_Logger.Info("获取委托人基本信息失败");
            }

            // 获取被委托人信息
            GetMandataryHolder();

            ImageShowFlag = "Hidden";
        }

        /// <summary>
        /// 获取委托人数据
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        private void GetMandataryHolder()
        {
            // Both the visible list and the comparison list are filled in one call, so they come
            // from the same load.
            int mandataryHolderFlg = _service.getMandataryHolder(ref _mandataryHolder,param, ref _backupMandataryHolder);
            RaisePropertyChanged("MandataryHolder");

            if (mandataryHolderFlg == 0)
            {
                m_Logger.Info("获取被委托人信息成功");
               
            }
            else
            {
                m_Logger.Info("获取被委托人信息失败");
            }
        }

        /// <summary>
        /// 取消按钮处理
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        private void CancelEvent()
        {
            Utility.CloseWin(this);
        }

        /// <summary>
        /// 维护列表中插入一行空白行
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        private void InsertMandatary()
        {
            // Needs Initializing to have loaded MandataryHolder first. The blank row gets
            // WarningFalg set to true, as rows read from an ID card do.
            AddMandataryDTO addInfo = new AddMandataryDTO();
            addInfo.WarningFalg = true;
            MandataryHolder.Add(addInfo);
        }
        /// <summary>
        /// 保存处理
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        private void SaveEvent()
        {
            m_Logger.Info("保存本地内存到数据库处理 开始");


            // The service may replace the list and write the warning text and image flag through
            // their backing fields, so all three notifications are raised afterwards whatever the
            // result.
            int errflg = _service.SaveEvent(ref _mandataryHolder, param,
                                    ref warnErrorInfo, ref imageShowFlag, ref _backupMandataryHolder);
            RaisePropertyChanged("MandataryHolder");
            RaisePropertyChanged("ImageShowFlag");
            RaisePropertyChanged("WarnErrorInfo"); 
            // Only 0 closes the dialog. On any other value the dialog stays open, showing the
            // WarnErrorInfo and ImageShowFlag that the service set.
            if (errflg == 0)
            {
                //返回
                Utility.CloseWin(this);
                m_Logger.Info("保存本地内存到数据库处理成功");
            }
            else
            {
                m_Logger.Info("保存本地内存到数据库处理失败");
            }

        }
        /// <summary>
        /// 列表中删除按钮处理
        /// </summary>
        /// <param name="obj">表格控件</param>
        /// <returns></returns>
        private void DeleteEvent(DataGrid obj)
        {
            m_Logger.Info("列表中删除按钮处理 开始");

            // The DataGrid is handed to the service, which picks the row to delete from it and
            // updates _mandataryHolder by ref.
            _service.DeleteEvent(obj, ref _mandataryHolder);
            RaisePropertyChanged("MandataryHolder");

        }
        public void openIdCardReaderEvent()
        {
            // 打开委托人读卡信息处理
            ReadPersonInfoByIdCard readPersonInfoByIdCardWin = new ReadPersonInfoByIdCard();
            ((ReadPersonInfoByIdCardViewModel)readPersonInfoByIdCardWin.DataContext).Initializing(1);
            // Makes the active window the owner of the modal reader dialog. If no window is
            // active, the owner is null.
            readPersonInfoByIdCardWin.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // ShowDialog blocks until the reader window closes, so MandataryList is read only
            // after the user has finished.
            readPersonInfoByIdCardWin.ShowDialog();
            // 读卡信息
            List<ReadPersonInfoByIdCardDTO> mandataryList = ((ReadPersonInfoByIdCardViewModel)readPersonInfoByIdCardWin.DataContext).MandataryList;
            // A null or empty result adds nothing, but the notification at the end is still
            // raised.
            if (mandataryList != null && mandataryList.Count > 0)
            {

                // 去重处理
                for (int i = 0; i < mandataryList.Count; i++)
                {
                    // Drops every read record whose name and certificate both match a row already
                    // in the list. After a removal, i-- followed by break checks the element that
                    // moved into slot i. For example, with [A, B] where A matches: A is removed, i
                    // goes to -1 and then back to 0, and B is checked next.
                    for (int j = 0; j < MandataryHolder.Count; j++)
                    {
                        // 委托人信息与已经输入的信息相同时
                        if (mandataryList.ElementAt(i).holder_name == MandataryHolder.ElementAt(j).mandatary_name &&
                            mandataryList.ElementAt(i).certificate_id == MandataryHolder.ElementAt(j).mandatary_certificate)
                        {
                            //重复信息删除
                            mandataryList.Remove(mandataryList[i]);
                            i--;
                            break;
                        }
                    }
                }
                AddMandataryDTO addData = new AddMandataryDTO();
                // Each remaining record becomes a new row, mapping holder_name to mandatary_name
                // and certificate_id to mandatary_certificate, flagged the same way as a blank
                // insert.
                for (int i = 0; i < mandataryList.Count; i++)
                {
                    //新增一行添加到画面上
                    addData = new AddMandataryDTO();
                    addData.mandatary_name = mandataryList[i].holder_name;
                    addData.mandatary_certificate = mandataryList[i].certificate_id;
                    addData.WarningFalg = true;
                    MandataryHolder.Add(addData);
                }

            }
            // 委托人列表画面重新检索
            RaisePropertyChanged("MandataryHolder");
        }
    }
}
