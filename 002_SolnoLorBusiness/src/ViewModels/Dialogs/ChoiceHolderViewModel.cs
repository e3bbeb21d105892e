/*
 * Drives a dialog for picking shareholders for a meeting, opened from several screens identified
 * by SELECT_HOLDER_FROM. Initializing sets the texts for the calling screen, then loads the holder
 * list, the current selection and a backup of that selection through ChoiceHolderService. Add,
 * delete, clear and search change the lists through the service, which receives the backing fields
 * by reference, so each handler raises PropertyChanged by name and recomputes the clear and save
 * buttons. SaveConfirm runs a flag-specific sequence of prompts, removals, director binding,
 * saving and navigation, then closes the window.
 */
using log4net;
using Prism.Commands;
using Prism.Regions;
using System.Windows.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Common.Services;
using static SolnoLor.Business.Common.Constant;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SolnoLor.Business.Views.Dialogs;
using System;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    public class ChoiceHolderViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by ShowBindingDirectors, each time it opens a new BindingDirectors dialog; it
        /// stays null until that dialog is first shown.
        /// </summary>
        private Window _bindingDirectorsWindow = null;

        #region 属性定义

        /// <summary>
        /// 入参信息
        /// </summary>
        public ChoiceHolderDTO param;

        /// <summary>
        /// 选择股东界面的UI来源场面
        /// </summary>
        public SELECT_HOLDER_FROM uiFromFlag;

        /// <summary>
        /// 股东信息一览Service
        /// </summary>
        private ChoiceHolderService _service = null;

        /// <summary>
        /// 删除相关Service
        /// </summary>
        private DeleteAttendService _delservice = null;

        /// <summary>
        /// 股东信息一览
        /// </summary>
        private ObservableCollection<ChoiceHolderDTO> _holderInfoUser = null;

        /// <summary>
        /// 股东选择结果一览
        /// </summary>
        private ObservableCollection<ChoiceHolderDTO> _selectedUser = null;

        /// <summary>
        /// 备份 股东选择结果一览
        /// </summary>
        private ObservableCollection<ChoiceHolderDTO> _backupSelectedUser = null;

        /// <summary>
        /// 权限按钮控制
        /// </summary>
        private bool _commandStatus;

        /// <summary>
        /// 标题
        /// </summary>
        private string _Title;

        /// <summary>
        /// 不能添加文言
        /// </summary>
        private string _textMessageToolTip;

        /// <summary>
        /// 添加文言提示
        /// </summary>
        private string _holderAddFlg;

        /// <summary>
        /// 信用股东提示
        /// </summary>
        private string _creditHolderAddFlg ;

        /// <summary>
        /// 股东检索文本框
        /// </summary>
        private string _txtContents;

        /// <summary>
        /// 选择人数提示文言
        /// </summary>
        private string _choiceCnts;

        /// <summary>
        /// 已选信息列表清空按钮权限控制
        /// </summary>
        private bool _empty_button = false;

        /// <summary>
        /// 保存按钮提示
        /// </summary>
        private bool _save_button = true;

        /// <summary>
        /// 股东信息一览
        /// </summary>
        public ObservableCollection<ChoiceHolderDTO> holderInfoUser
        {
            // The backing fields of these collections are also passed by ref to the service, which
            // can replace them without going through the setter, so handlers raise PropertyChanged
            // by name afterwards.
            get { return _holderInfoUser; }
            set
            {
                SetProperty(ref _holderInfoUser, value);
            }
        }

        /// <summary>
        /// 已选择信息一览
        /// </summary>
        public ObservableCollection<ChoiceHolderDTO> selectedUser
        {
            get { return _selectedUser; }
            set
            {
                SetProperty(ref _selectedUser, value);
            }
        }
        /// <summary>
        /// （备份）已选择信息一览
        /// </summary>
        public ObservableCollection<ChoiceHolderDTO> backupSelectedUser
        {
            get { return _backupSelectedUser; }
            set
            {
                SetProperty(ref _backupSelectedUser, value);
            }
        }

        /// <summary>
        /// 权限按钮控制
        /// </summary>
        public bool commandStatus
        {
            get { return _commandStatus; }
            set
            {
                SetProperty(ref _commandStatus, value);
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set
            {
                SetProperty(ref _Title, value);
            }
        }

        /// <summary>
        /// 不能添加文言
        /// </summary>
        public string textMessageToolTip
        {
            get { return _textMessageToolTip; }
            set
            {
                SetProperty(ref _textMessageToolTip, value);
            }
        }

        /// <summary>
        /// 添加文言提示
        /// </summary>
        public string holderAddFlg
        {
            get { return _holderAddFlg; }
            set
            {
                SetProperty(ref _holderAddFlg, value);
            }
        }

        /// <summary>
        /// 信用股东提示
        /// </summary>
        public string creditHolderAddFlg
        {
            get { return _creditHolderAddFlg; }
            set
            {
                SetProperty(ref _creditHolderAddFlg, value);
            }
        }

        /// <summary>
        /// 股东检索文本框
        /// </summary>
        public string txtContents
        {
            get { return _txtContents; }
            set
            {
                SetProperty(ref _txtContents, value);
            }
        }

        /// <summary>
        /// 选择人数提示文言
        /// </summary>
        public string choiceCnts
        {
            get { return _choiceCnts; }
            set
            {
                SetProperty(ref _choiceCnts, value);
            }
        }

        /// <summary>
        /// 已选信息列表清空按钮权限控制
        /// </summary>
        public bool empty_button
        {
            get { return _empty_button; }
            set
            {
                SetProperty(ref _empty_button, value);
            }
        }

        /// <summary>
        /// 保存按钮提示
        /// </summary>
        public bool save_button
        {
            get { return _save_button; }
            set
            {
                SetProperty(ref _save_button, value);
            }
        }

        /// <summary>
        /// 检索按钮事件
        /// </summary>
        public DelegateCommand<string> TextBoxSearchButtonCommand { get; private set; }

        /// <summary>
        /// 输入框 Enter键 事件
        /// </summary>
        public DelegateCommand<string> TextBoxEnterButtonCommand { get; private set; }

        /// <summary>
        /// 添加按钮事件
        /// </summary>
        public DelegateCommand<DataGrid> AddCommand { get; private set; }

        /// <summary>
        /// 删除按钮事件
        /// </summary>
        public DelegateCommand<DataGrid> DeleteCommand { get; private set; }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// 关闭画面
        /// </summary>
        public DelegateCommand CloseWindow { get; private set; }

        /// <summary>
        /// 确定按钮事件
        /// </summary>
        public DelegateCommand ConfirmCommand { get; private set; }

        /// <summary>
        /// 已选信息列表清空按钮事件
        /// </summary>
        public DelegateCommand emptyCommand { get; private set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ChoiceHolderViewModel(ChoiceHolderService service, DeleteAttendService delservice)
        {
            // Only stores the services and wires the commands; param and uiFromFlag stay unset
            // until Initializing runs, so it must be called before any command fires.
            m_Logger.Info("选择股东 构造函数 开始");
            _service = service;
            _delservice = delservice;
            // The magnifier button and the Enter key share one search path,
            // searchChoiceHolderList, so both behave the same on empty input.
            TextBoxSearchButtonCommand = new DelegateCommand<string>(searchEvent);
            TextBoxEnterButtonCommand = new DelegateCommand<string>(enterEvent);
            AddCommand = new DelegateCommand<DataGrid>(addEvent);
            DeleteCommand = new DelegateCommand<DataGrid>(deleteEvent);
            CancelCommand = new DelegateCommand(cancelEvent);
            ConfirmCommand = new DelegateCommand(SaveConfirm);
            emptyCommand = new DelegateCommand(EmptyRemove);
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_param">入参对象</param>
        /// <param name="_uiFromFlag">UI来源标识</param>
        public void Initializing(ChoiceHolderDTO _param, SELECT_HOLDER_FROM _uiFromFlag)
        {
            // Stores the input and the caller flag first, because every later service call and
            // every SaveConfirm branch reads param and uiFromFlag.
            m_Logger.Info("选择股东 初始化 开始");
            param = _param;
            uiFromFlag = _uiFromFlag;

            // Any flag other than Avoid_voter or Not_min_holder, including Attend_holder_finish,
            // Attend_holder_no and Live_sign, gets the attending-holder texts from the else
            // branch.
            if (uiFromFlag == SELECT_HOLDER_FROM.Avoid_voter)
            {
                Title = "选择回避表决人";
                holderAddFlg = "1.如某一关联股东同时持有A/B股，请分别添加为回避表决人；";
                creditHolderAddFlg = "2.默认显示普通股东的持股情况；信用股东需通过检索查询，信用股东无法直接设置为回避表决人员，如需设置，请使用所在券商的信用担保账户；";
                textMessageToolTip = "已添加的回避表决人，不可再添加！";
            }
            else if (uiFromFlag == SELECT_HOLDER_FROM.Not_min_holder)
            {
                Title = "添加非中小股东";
                holderAddFlg = "1.如某一关联股东同时持有A/B股，请分别添加为非中小股东;";
                creditHolderAddFlg = "2.默认显示普通股东的持股情况；信用股东需通过检索查询，信用股东无法直接添加为出席股东，请使用所在券商的信用担保账户进行投票；";
                textMessageToolTip = "已匹配为董监高或已添加的股东，不可再添加！";
            }
            else
            {
                Title = "选择出席股东";
                holderAddFlg = "1.如某一股东同时持有A/B股，请分别添加为出席人;";
                creditHolderAddFlg = "2.默认显示普通股东的持股情况；信用股东需通过检索查询，信用股东无法直接添加为出席股东，请使用所在券商的信用担保账户进行投票；";
                textMessageToolTip = "已添加的出席股东，不可再添加！";
            }

            // Runs before loadSelectedUser, so the holder list that loadholderInfoUser stored in
            // _holderInfoUser is what loadSelectedUser receives by reference.
            setHolderInfo();

            // The service fills the selection, its backup, the clear-button flag and the count
            // text by ref, bypassing the property setters, which is why the three notifications
            // follow.
            int ret = _service.loadSelectedUser(ref _selectedUser, ref _backupSelectedUser, ref _holderInfoUser, param, uiFromFlag, ref _empty_button, ref _choiceCnts);

            this.RaisePropertyChanged("selectedUser");
            this.RaisePropertyChanged("choiceCnts");
            this.RaisePropertyChanged("empty_button");

            // A non-zero return only skips the second holderInfoUser notification and the log
            // line; setHolderInfo has already raised it once.
            if (ret == 0)
            {
                this.RaisePropertyChanged("holderInfoUser");
                m_Logger.Info("被选中人信息列表加载完成");
            }

            // Two Except calls test whether both collections hold the same items regardless of
            // order, using the element type's default equality. With selected {A,B} and backup
            // {B,A} both results are empty, so Save is disabled; with selected {A} and backup
            // {A,B}, the second yields {B} and Save stays enabled.
            if (selectedUser.Except(backupSelectedUser).Count() == 0 &&
                backupSelectedUser.Except(selectedUser).Count() == 0)
            {
                save_button = false;
                this.RaisePropertyChanged("save_button");
            }
        }

        /// <summary>
        /// 初期表示的股东信息一览信息初始化
        /// </summary>
        private void setHolderInfo()
        {
            // Loads the unfiltered holder list; _selectedUser is passed by ref as well, so the
            // selection may also change and is notified alongside the list.
            int ret = _service.loadholderInfoUser(ref _holderInfoUser, param, uiFromFlag, ref _selectedUser);

            this.RaisePropertyChanged("holderInfoUser");
            this.RaisePropertyChanged("selectedUser");
            this.RaisePropertyChanged("empty_button");

            // The return code only decides whether to log; the notifications above are raised
            // either way.
            if (ret == 0)
            {
                m_Logger.Info("股东信息列表加载完成");
            }
        }

        /// <summary>
        /// 回车事件
        /// </summary>
        /// <param name="text">输入框的值</param>
        public void enterEvent(string text)
        {
            // Hands the raw text to the search, which trims it and rejects null or empty input.
            m_Logger.Info("enter键点击查询事件 开始");
            searchChoiceHolderList(text);
        }

        #endregion

        #region 按钮事件

        /// <summary>
        /// 放大镜事件
        /// </summary>  
        public void searchEvent(string text)
        {
            m_Logger.Info("放大镜点击查询事件 开始");
            searchChoiceHolderList(text);
        }

        /// <summary>
        /// 删除按钮事件
        /// </summary>
        /// <param name="dgList">已选择列表</param>
        public void deleteEvent(DataGrid dgList)
        {
            m_Logger.Info("已选择信息列表 操作列 删除功能 开始");
            // With no row selected in the grid the service is never called and no state changes.
            if (dgList.SelectedItem == null) { return; }

            // The grid itself is passed so the service can read its selected row; the count text,
            // clear flag and selection come back by ref.
            _service.deleteInfo(dgList, ref _holderInfoUser, ref _selectedUser, ref _choiceCnts, ref _empty_button, uiFromFlag);

            this.RaisePropertyChanged("choiceCnts");
            this.RaisePropertyChanged("empty_button");
            this.RaisePropertyChanged("selectedUser");

            // Recomputed after the service call: the clear button is enabled only while at least
            // one holder remains selected.
            if (selectedUser.Count() == 0)
            {
                empty_button = false;
            }
            else
            {
               
                empty_button = true;
            }
            // Save is enabled only when the selection differs from the backup taken at load time,
            // so deleting a holder just added returns Save to disabled.
            if (selectedUser.Except(backupSelectedUser).Count() == 0 &&
                backupSelectedUser.Except(selectedUser).Count() == 0)
            {
                save_button = false;
            }
            else
            {
                save_button = true;
            }
        }

        /// <summary>
        /// 添加按钮事件
        /// </summary>
        /// <param name="dgList">股东信息一览</param>
        public void addEvent(DataGrid dgList)
        {
            m_Logger.Info("股东信息列表 操作列 添加功能 开始");
            // Same guard as delete: nothing happens unless a row is selected in the holder grid.
            if (dgList.SelectedItem == null) { return; }
            // param is passed as well, unlike in deleteInfo, so the add rules can depend on the
            // input; the count text comes back by ref.
            _service.addInfo(dgList, ref _holderInfoUser, ref _selectedUser, ref _choiceCnts, uiFromFlag, param);

            this.RaisePropertyChanged("choiceCnts");
            // The clear and save flags are recomputed with the same rules as deleteEvent, using
            // the property setters so the view is notified.
            if (selectedUser.Count() == 0)
            {
                empty_button = false;
            }
            else
            {
                empty_button = true;
            }
            if (selectedUser.Except(backupSelectedUser).Count() == 0 &&
                backupSelectedUser.Except(selectedUser).Count() == 0)
            {
                save_button = false;
            }
            else
            {
                save_button = true;
            }
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        private void cancelEvent()
        {
            // Closes without saving; no service is called, so any adds or deletes made in this
            // dialog are not written.
            Utility.CloseWin(this);
        }

        /// <summary>
        /// 已选信息列表清空按钮事件
        /// </summary>
        private void EmptyRemove()
        {
            m_Logger.Info("清空按钮功能 开始");
            // Both flags are set to true before the empty-selection check, so they keep these
            // values even when the method returns early.
            save_button = true;
            empty_button = true;
            // A null or empty selection returns before the confirmation prompt, so Q0012 is only
            // asked when there is something to clear.
            if (selectedUser == null || selectedUser.Count <= 0) { return; }
            VOUI.Controls.MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0012"), VOUI.Controls.MessageBoxButton.OKCancel);
            // Cancel and closing the message box are both treated as refusal; only OK goes on to
            // clear.
            if (VOUI.Controls.MessageBoxResult.Cancel == result || VOUI.Controls.MessageBoxResult.Close == result)
            {
                empty_button = true;
                m_Logger.Info("清空处理 结束");
                return;
            }

            empty_button = false;
            // The service empties the selection and updates the count text by ref; selectedUser is
            // notified inside setHolderInfo below.
            _service.EmptyRemove(ref _selectedUser, ref _choiceCnts);
            // The search box is cleared because setHolderInfo reloads the list without a search
            // filter, so the box matches what is shown.
            txtContents = "";
            setHolderInfo();

            this.RaisePropertyChanged("holderInfoUser");
            this.RaisePropertyChanged("choiceCnts");
            this.RaisePropertyChanged("save_button");
            this.RaisePropertyChanged("empty_button");

        }
        #endregion 按钮事件

        #region 检索功能及其相关方法

        /// <summary>
        /// 检索股东列表
        /// </summary>
        /// <param name="txt">链接框值</param>
        public void searchChoiceHolderList(string txt)
        {
            m_Logger.Info("执行股东信息列表检索处理 开始");
            int ret = 0;

            // Null or empty text shows E0006 and falls back to the full list. Text of only spaces,
            // such as "   ", is not empty here, so it reaches the service trimmed to "".
            if (String.IsNullOrEmpty(txt))
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0006"), VOUI.Controls.MessageBoxButton.OK);
                setHolderInfo();
                return;
            }

            // The selection is passed by ref too, so the search results can be built against what
            // is already selected.
            ret = _service.searchChoiceHolderList(ref _holderInfoUser, ref _selectedUser, txt.Trim(), param, uiFromFlag);

            this.RaisePropertyChanged("holderInfoUser");

            // Zero means holders were found; any other value is only logged as no match, and the
            // list notified above is shown as returned.
            if (ret == 0)
            {
                m_Logger.Info("检索控件--股东信息加载完成。");
            }
            else
            {
                m_Logger.Info("检索控件--未检索到股东信息。");
            }
        }

        #endregion

        #region 保存按钮功能
        /// <summary>
        /// 确定按钮
        /// </summary>
        private void SaveConfirm()
        {
            // Every branch asks Q0034 first when the service reports existing net data; refusing
            // it leaves the dialog open and saves nothing.
            m_Logger.Info("确定保存本地内存到数据库处理 开始");
            //存在网络研讨的基本数据 
            int t_delHolderflg = 0;
            // Defaults to OK so that, with no net data, the flag-specific branches run without a
            // prompt.
            VOUI.Controls.MessageBoxResult netResult = VOUI.Controls.MessageBoxResult.OK;
            if (_service.getNetDatasExist())
            {
                netResult = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0034"), VOUI.Controls.MessageBoxButton.OKCancel);
                if (VOUI.Controls.MessageBoxResult.Cancel == netResult || VOUI.Controls.MessageBoxResult.Close == netResult)
                { return; }
            }

            // Each attendance and live-sign branch runs the same order: find removed holders,
            // prompt Q0018 if needed, remove them, bind directors, save, clear the process net
            // data, then close.
            if (uiFromFlag == SELECT_HOLDER_FROM.Attend_holder_finish)
            {
                m_Logger.Info("跳转出席登记（添加完）页面 开始");
                //判断至已登记出席一览是否有删除权限检查
                if (selectedUser == null || selectedUser.Count == 0)
                {
                    // A removed holder is one present in the backup but no longer in the
                    // selection. With backup {A,B,C} and selection {A}, B and C are removed; if
                    // B's check returns 1, C is not checked and Q0018 is shown once.
                    foreach (var user in backupSelectedUser)
                    {
                        if (!selectedUser.Contains(user) && user != null)
                        {
                            string holder_name = user.holder_name;
                            string certificate_id = user.certificate_id;
                            string a_b_distinguish_hid = user.a_b_distinguish_hid;
                            // Once any removed holder returns 1, the flag keeps that value, so the
                            // Q0018 prompt is shown if any removed holder needs it.
                            if (t_delHolderflg != 1)
                            {
                                t_delHolderflg = DeleteAttendService.checkDelHolderStatus(holder_name, certificate_id, a_b_distinguish_hid);
                            }
                        }
                    }

                    // Only a status of 1 triggers Q0018; refusing it returns before any delete or
                    // save, so nothing is changed.
                    if (t_delHolderflg == 1)
                    {
                        VOUI.Controls.MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0018"), VOUI.Controls.MessageBoxButton.OKCancel);
                        if (result == VOUI.Controls.MessageBoxResult.Cancel || result == VOUI.Controls.MessageBoxResult.Close)
                        {
                            return;
                        }
                    }
                    //从已登记出席一览删除选择股东信息
                    _delservice.DelAttendLiveHolder(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);

                    //选择出席股东画面跳出董监高匹配的画面（在选择股东画面的确定保存之前执行）
                    ShowBindingDirectors();

                    // The save runs after ShowBindingDirectors, whose ShowDialog blocks until the
                    // binding dialog is closed.
                    _service.SaveConfirm(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);
                    // Clears the net data of the attendance-register process after saving.
                    _service.delNetDatas(MEETING_PROCESS.ATTEND_REGISTER);

                    // 跳转到出席登记的未添加页面
                    RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAttendRegisterNot");
                    // Navigation to the not-yet-added attendance page is requested before this
                    // dialog closes.
                    Utility.CloseWin(this);
                    return;
                }
                else
                {
                    // Same removed-holder check as the empty-selection path above, applied when
                    // some holders remain selected.
                    foreach (var user in backupSelectedUser)
                    {
                        if (!selectedUser.Contains(user) && user != null)
                        {
                            string holder_name = user.holder_name;
                            string certificate_id = user.certificate_id;
                            string a_b_distinguish_hid = user.a_b_distinguish_hid;
                            if (t_delHolderflg != 1)
                            {
                                t_delHolderflg = DeleteAttendService.checkDelHolderStatus(holder_name, certificate_id, a_b_distinguish_hid);
                            }
                        }
                    }

                    if (t_delHolderflg == 1)
                    {
                        VOUI.Controls.MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0018"), VOUI.Controls.MessageBoxButton.OKCancel);
                        if (result == VOUI.Controls.MessageBoxResult.Cancel || result == VOUI.Controls.MessageBoxResult.Close)
                        {
                            return;
                        }
                    }

                    // Removals run after the Q0018 prompt, so refusing it leaves the attendance
                    // data untouched.
                    _delservice.DelAttendLiveHolder(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);

                    //选择出席股东画面跳出董监高匹配的画面（在选择股东画面的确定保存之前执行）
                    ShowBindingDirectors();

                    // Saving follows the director-binding dialog, as in the other branches.
                    _service.SaveConfirm(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);
                    _service.delNetDatas(MEETING_PROCESS.ATTEND_REGISTER);

                    // Unlike the empty-selection path, this path closes without requesting
                    // navigation, so the current region stays as it is.
                    Utility.CloseWin(this);
                }

                m_Logger.Info("跳转出席登记（添加完）页面 结束");
                return;
            }

            // From the not-yet-added page, an empty selection only closes the dialog and returns
            // to that page; no prompt, removal or save runs.
            if (uiFromFlag == SELECT_HOLDER_FROM.Attend_holder_no)
            {
                m_Logger.Info("跳转出席登记（未添加）页面 开始");
                if (selectedUser == null || selectedUser.Count == 0)
                {
                    Utility.CloseWin(this);
                    RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAttendRegisterNot");
                    return;
                }
                else
                {
                    // With holders selected, the same removal check, Q0018 prompt and save
                    // sequence runs as in the finished-page branch.
                    foreach (var user in backupSelectedUser)
                    {
                        if (!selectedUser.Contains(user) && user != null)
                        {
                            string holder_name = user.holder_name;
                            string certificate_id = user.certificate_id;
                            string a_b_distinguish_hid = user.a_b_distinguish_hid;
                            if (t_delHolderflg != 1)
                            {
                                t_delHolderflg = DeleteAttendService.checkDelHolderStatus(holder_name, certificate_id, a_b_distinguish_hid);
                            }
                        }
                    }

                    if (t_delHolderflg == 1)
                    {
                        VOUI.Controls.MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0018"), VOUI.Controls.MessageBoxButton.OKCancel);
                        if (result == VOUI.Controls.MessageBoxResult.Cancel || result == VOUI.Controls.MessageBoxResult.Close)
                        {
                            return;
                        }
                    }
                    _delservice.DelAttendLiveHolder(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);

                    //选择出席股东画面跳出董监高匹配的画面（在选择股东画面的确定保存之前执行）
                    ShowBindingDirectors();

                    _service.SaveConfirm(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);
                    _service.delNetDatas(MEETING_PROCESS.ATTEND_REGISTER);

                    // 跳转到出席登记的添加完页面
                    RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAttendRegisterFinish");
                    Utility.CloseWin(this);
                }

                m_Logger.Info("跳转出席登记（未添加）页面 结束");
                return;
            }

            // Live sign-in has no empty-selection shortcut, so removals and the save run even when
            // nothing is selected.
            if (uiFromFlag == SELECT_HOLDER_FROM.Live_sign)
            {
                m_Logger.Info("跳转现场签到页面 开始");
                //判断至中途状态一览是否有删除权限检查
                foreach (var user in backupSelectedUser)
                {
                    if (!selectedUser.Contains(user) && user != null)
                    {
                        string holder_name = user.holder_name;
                        string certificate_id = user.certificate_id;
                        string a_b_distinguish_hid = user.a_b_distinguish_hid;
                        if (t_delHolderflg != 1)
                        {
                            t_delHolderflg = DeleteAttendService.checkDelHolderStatus(holder_name, certificate_id, a_b_distinguish_hid);
                        }
                    }
                }

                // Refusing Q0018 here also returns before any removal, save or close.
                if (t_delHolderflg == 1)
                {
                    VOUI.Controls.MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0018"), VOUI.Controls.MessageBoxButton.OKCancel);
                    if (result == VOUI.Controls.MessageBoxResult.Cancel || result == VOUI.Controls.MessageBoxResult.Close)
                    {
                        return;
                    }
                }
                _delservice.DelAttendLiveHolder(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);

                //选择出席股东画面跳出董监高匹配的画面（在选择股东画面的确定保存之前执行）
                ShowBindingDirectors();

                _service.SaveConfirm(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);
                // SaveConfirm received the selection by ref, so the view is told to reread it.
                RaisePropertyChanged("selectedUser");

                //在从选择股东画面保存到数据库之前先删除其它流程中存入的数据信息
                _service.delNetDatas(MEETING_PROCESS.LIVE_SIGN);

                Utility.CloseWin(this);

                m_Logger.Info("跳转现场签到页面 结束");
                return;
            }

            if (uiFromFlag == SELECT_HOLDER_FROM.Avoid_voter)
            {
                m_Logger.Info("跳转回避表决人页面 开始");
                // Starts as OK so that, before voting starts, the save runs without a prompt.
                VOUI.Controls.MessageBoxResult result = VOUI.Controls.MessageBoxResult.OK;
                //判断是否已经开始了投票
                if ((int)Context.currentMeetingProcess >= (int)MEETING_PROCESS.VOTE_INPUT)
                {
                    result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0001"), VOUI.Controls.MessageBoxButton.OKCancel);
                }

                // Only OK saves and closes; Cancel or Close leaves the dialog open with the
                // selection unchanged.
                if (VOUI.Controls.MessageBoxResult.OK == result)
                {
                    _service.SaveConfirm(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);
                    // Avoidance voters clear the motion-info net data rather than the attendance
                    // data.
                    _service.delNetDatas(MEETING_PROCESS.MOTION_INFO);
                    Utility.CloseWin(this);
                }

                m_Logger.Info("跳转回避表决人页面 结束");

                return;
            }

            // Non-minority holders save directly with no removal check or prompt beyond Q0034. Any
            // flag matching none of these branches falls through, so nothing is saved and the
            // dialog stays open.
            if (uiFromFlag == SELECT_HOLDER_FROM.Not_min_holder)
            {
                m_Logger.Info("非中小股跳转画面 开始");

                _service.SaveConfirm(ref _selectedUser, ref _backupSelectedUser, param, uiFromFlag);
                _service.delNetDatas(MEETING_PROCESS.ATTEND_REGISTER);
                Utility.CloseWin(this);

                m_Logger.Info("非中小股跳转画面 结束");

                return;
            }
        }

        /// <summary>
        /// 选择完股东，判断自己匹配董监高是否人员信息需要绑定
        /// </summary>
        private void ShowBindingDirectors()
        {
            // With nothing selected there is no holder to match, so the directors query is
            // skipped.
            if (selectedUser.Count <= 0) return;
            // Loads directors of the current meeting that are not yet bound; with none, no dialog
            // is shown.
            ObservableCollection<BindingDirectorsDTO> existDirectorsInfoList = _service.getNotBindingDirectorsInfoList(Context.currentMeetingID);
            if (existDirectorsInfoList.Count <= 0) return;


            // The query below sorts the selection and groups rows by holder name and certificate
            // id, joining accounts and A/B values with commas and summing holdings. Two rows for
            // one holder with 100 and 50 shares become one entry with holding_cnt 150.
            ObservableCollection<BindingDirectorsDTO> newDirectorsInfoList = new ObservableCollection<BindingDirectorsDTO>();
            // Increments only when a holder is actually added, so the holders in the dialog get
            // consecutive indexes 0, 1, 2.
            int index = 0;

            //按照持股人的姓名、股东号、A/B对选择股东信息进行分类
            foreach (var user in (from p in selectedUser.Cast<ChoiceHolderDTO>().OrderBy(user => user.holder_name).ThenBy(user => user.certificate_id).ThenBy(user => user.a_b_distinguish)
                                  group p by new { p.holder_name, p.certificate_id } into tbl
                                  select new { tbl.Key.holder_name, tbl.Key.certificate_id, min_security_account = string.Join(",", tbl.Select(p => p.min_security_account)), a_b_distinguish = string.Join(",", tbl.Select(p => p.a_b_distinguish)), holding_cnt = tbl.Sum(p => p.holding_cnt) }).ToList())
            {
                //检查出席股东股东是否存在董监高人员信息
                if (!_service.hasBindingDirectors(Context.currentMeetingID, user.certificate_id, user.holder_name))
                {
                    //添加存在董监高的出席股东信息
                    BindingDirectorsDTO holderInfo = new BindingDirectorsDTO();
                    // The index ties each holder to its director rows through directors_idx below.
                    holderInfo.holder_idx = index.ToString();
                    holderInfo.a_b_distinguish = user.a_b_distinguish;
                    holderInfo.certificate_id = user.certificate_id;
                    holderInfo.holder_name = user.holder_name;
                    // N0 formats with the current culture's grouping and no decimals, so 1234567
                    // becomes "1,234,567" in a culture that groups with commas.
                    holderInfo.holding_cnt = string.Format("{0:N0}", user.holding_cnt);
                    // Splitting and Distinct remove repeated accounts from the grouped join, so
                    // "acc1,acc1" becomes "acc1".
                    var min_security_account = new List<string>(user.min_security_account.Split(',')).Distinct().ToList();
                    holderInfo.min_security_account = string.Join(",", min_security_account.ToArray());
                    // A director is matched to a holder only when directors_name equals
                    // holder_name exactly; the certificate id is not compared.
                    foreach (BindingDirectorsDTO notBindingDirectors in existDirectorsInfoList.Cast<BindingDirectorsDTO>().Where(notBindingDirectors => notBindingDirectors.directors_name == user.holder_name))
                    {
                        BindingDirectorsDTO directorsInfo = new BindingDirectorsDTO();
                        directorsInfo.directors_id = notBindingDirectors.directors_id;
                        directorsInfo.directors_name = notBindingDirectors.directors_name;
                        directorsInfo.directors_position = notBindingDirectors.directors_position;
                        directorsInfo.is_directors = notBindingDirectors.is_directors;
                        // Joins the holder index and the director id with a comma, for example
                        // "0,d7" for holder 0 and director d7.
                        directorsInfo.directors_idx = index.ToString() + "," + notBindingDirectors.directors_id;
                        holderInfo.DirectorsInfoList.Add(directorsInfo);
                    }
                    // Holders with no matching director are dropped and do not use up an index.
                    if (holderInfo.DirectorsInfoList.Count > 0)
                    {
                        // When exactly one director matches, it is marked in advance so the user
                        // has nothing to choose for that holder.
                        if (holderInfo.DirectorsInfoList.Count == 1)
                        {
                            holderInfo.DirectorsInfoList[0].is_directors = true;
                        }
                        newDirectorsInfoList.Add(holderInfo);
                        index++;
                    }
                }
            }

            // The binding dialog opens only if at least one holder needs binding; otherwise saving
            // goes on with no dialog.
            if (newDirectorsInfoList.Count > 0)
            {
                // The cast requires the new window's DataContext to be a
                // BindingDirectorsViewModel, which is handed the list before the window is shown.
                _bindingDirectorsWindow = new BindingDirectors();
                ((BindingDirectorsViewModel)_bindingDirectorsWindow.DataContext).Initializing(newDirectorsInfoList);
                // The owner is whichever window is active, so the dialog stays above it; if no
                // window is active the owner is null.
                _bindingDirectorsWindow.Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                // ShowDialog blocks until the dialog closes, which is what keeps the binding step
                // ahead of the save in SaveConfirm.
                _bindingDirectorsWindow.ShowDialog();
            }
        }

        #endregion
    }
}
