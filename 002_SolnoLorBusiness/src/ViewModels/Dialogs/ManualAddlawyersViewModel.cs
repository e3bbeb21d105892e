/*
 * Dialog view model for entering a person's name and job title by hand and saving them for the
 * current meeting. SaveCommand runs SaveConfirm, which checks both fields and marks any blank one
 * by setting its color property to "red". Only when both fields are filled does it pass the values
 * to the service and close the window; CancelCommand closes without saving.
 */
using Unity;
using Prism.Commands;
using System;
using SolnoLor.Business.Common;
using SolnoLor.Business.Properties;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Views.Dialogs;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 手动登记弹出窗ViewModel
    /// </summary>
    public class ManualAddlawyersViewModel : ViewModelBase
    {

        /// <summary>
        /// 保存Command
        /// </summary>
        public DelegateCommand SaveCommand { get; private set; }

        /// <summary>
        /// 取消Command
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// Passed in through the constructor and used only by SaveConfirm.
        /// </summary>
        private ManualAddlawyersService _service;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="service">ManualAddlawyersService</param>
        public ManualAddlawyersViewModel(ManualAddlawyersService service)
        {
            m_Logger.Info("手动添加律师 构造函数 开始");
            this._service = service;
            CancelCommand = new DelegateCommand(this.Cancel);
            SaveCommand = new DelegateCommand(this.SaveConfirm);
        }

        private string _lawyerName;
        /// <summary>
        /// 姓名
        /// </summary>
        public string lawyerName
        {
            get { return _lawyerName; }
            set
            {
                SetProperty(ref _lawyerName, value);
            }
        }

        private string _lawyerWork;
        /// <summary>
        /// 职务
        /// </summary>
        public string lawyerWork
        {
            get { return _lawyerWork; }
            set
            {
                SetProperty(ref _lawyerWork, value);
            }
        }

        /// <summary>
        /// Bound colour string for the name field: null clears the highlight and "red" marks the
        /// field as missing.
        /// </summary>
        private string _lawyerBackColor;
        /// <summary>
        /// 律师姓名背景
        /// </summary>
        public string lawyerBackColor
        {
            get { return _lawyerBackColor; }
            set
            {
                SetProperty(ref _lawyerBackColor, value);
            }
        }

        private string _lawyerworkColor;
        /// <summary>
        /// 律师职务背景
        /// </summary>
        public string lawyerworkColor
        {
            get { return _lawyerworkColor; }
            set
            {
                SetProperty(ref _lawyerworkColor, value);
            }
        }

        /// <summary>
        /// 保存律师登记处理
        /// </summary>
        public void SaveConfirm()
        {
            m_Logger.Info("保存添加律师处理 开始");
            // Highlights from an earlier attempt are cleared first, so only the fields that are
            // still blank after this check stay red.
            this.lawyerBackColor = null;
            this.lawyerworkColor = null;

            // A value that is null, empty or only whitespace counts as blank because of the Trim.
            // The three checks cover both fields blank, only the name blank, and only the title
            // blank; each one returns without saving and leaves the dialog open.
            if ((lawyerName == null || lawyerName.Trim() == "") && (lawyerWork == null || lawyerWork.Trim() == ""))
            {
                this.lawyerBackColor = "red";
                this.lawyerworkColor = "red";
                return;
            }
            if ((lawyerName == null || lawyerName.Trim() == "") && (lawyerWork != null && lawyerWork.Trim() != ""))
            {
                this.lawyerBackColor = "red";
                return;
            }
            if (lawyerName != null && lawyerName.Trim() != "" && (lawyerWork == null || lawyerWork.Trim() == ""))
            {
                this.lawyerworkColor = "red";
                return;
            }

            // Reached only when both fields hold text. The backing fields are passed by reference
            // together with Context.currentMeetingID.
            _service.SaveConfirm(Context.currentMeetingID, ref _lawyerName, ref _lawyerWork);

            //逻辑处理
            Utility.CloseWin(this);
        }

        /// <summary>
        /// 登记窗口关闭
        /// </summary>
        private void Cancel()
        {
            //逻辑处理
            Utility.CloseWin(this);
        }
    }
}
