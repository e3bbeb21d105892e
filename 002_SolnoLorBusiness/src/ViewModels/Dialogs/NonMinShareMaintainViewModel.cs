/*
 * Backs the dialog that maintains the current meeting's list of non-small shareholders. It loads
 * the list through NonMinShareMaintainService, shows a row-count caption, filters by search text,
 * and lets the user add holders, delete them, unmatch them, or match them to directors through
 * modal child dialogs. The service writes the private list field by ref, which bypasses the
 * property setter, so each path that reloads or edits the list raises NonMinShareMaintainList
 * itself and rebuilds the caption through showNonMinShareInfo. After a child dialog closes, the
 * list is reloaded: adding and batch matching clear the search text first, while single matching
 * keeps it. Deleting or unmatching when getNetDatasExist reports data first needs a Q0034
 * confirmation, and afterwards the attendance-registration data is deleted.
 */
using Prism.Commands;
using System.Collections.ObjectModel;
using SolnoLor.Business.Common;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Views.Dialogs;
using VOUI.Controls;
using System.Linq;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// The three commands typed on DataGrid receive the grid itself rather than a row, so the
    /// handlers and the service work from the grid passed in.
    /// </summary>
    public class NonMinShareMaintainViewModel : ViewModelBase
    {
        #region  私有变量

        /// <summary>
        /// 绑定董监高弹出窗口
        /// </summary>
        private Window _bindingDirectorsWindow;

        /// <summary>
        /// 设置非中小股东Service
        /// </summary>
        private NonMinShareMaintainService _nonMinShareMaintainService;

        /// <summary>
        /// 设置非中小股东列表
        /// </summary>
        private ObservableCollection<NonMinShareMaintainDTO> _nonMinShareMaintainList;

        /// <summary>
        /// 设置非中小股东 一览描述
        /// </summary>
        private string _nonMinSharesInfo;

        /// <summary>
        /// 设置非中小股东 非中小股东检索内容
        /// </summary>
        private string _txtSearchContents;

        #endregion

        #region  双向绑定变量定义

        /// <summary>
        /// 设置非中小股东列表
        /// </summary>
        public ObservableCollection<NonMinShareMaintainDTO> NonMinShareMaintainList
        {
            get
            {
                return _nonMinShareMaintainList;
            }
            set
            {
                SetProperty(ref _nonMinShareMaintainList, value, "NonMinShareMaintainList");
            }
        }

        /// <summary>
        /// 设置非中小股东列表 一览描述
        /// </summary>
        public string nonMinSharesInfo
        {
            get
            {
                return _nonMinSharesInfo;
            }
            set
            {
                SetProperty(ref _nonMinSharesInfo, value, "nonMinSharesInfo");
            }
        }

        /// <summary>
        /// 设置非中小股东列表 非中小股东检索内容
        /// </summary>
        public string txtSearchContents
        {
            get
            {
                return _txtSearchContents;
            }
            set
            {
                SetProperty(ref _txtSearchContents, value, "txtSearchContents");
            }
        }

        #endregion

        #region  按鈕Command 定义

        /// <summary>
        /// 取消事件
        /// </summary>
        public DelegateCommand cancelCmd { get; private set; }

        /// <summary>
        /// txb搜索按钮
        /// </summary>
        public DelegateCommand<string> TextBoxSearchButtonCmd { get; private set; }

        /// <summary>
        /// txb Enter键
        /// </summary>
        public DelegateCommand<string> TextBoxEnterButtonCmd { get; private set; }

        /// <summary>
        /// 删除股东
        /// </summary>
        public DelegateCommand<DataGrid> DeleteHolderCmd { get; private set; }

        /// <summary>
        /// 取消匹配
        /// </summary>
        public DelegateCommand<DataGrid> NoMateHolderCmd { get; private set; }

        /// <summary>
        /// 匹配董监高
        /// </summary>
        public DelegateCommand<DataGrid> MateHolderCmd { get; private set; }

        /// <summary>
        /// 一键匹配董监高
        /// </summary>
        public DelegateCommand BatchMateCmd { get; private set; }

        /// <summary>
        /// 添加股东事件
        /// </summary>
        public DelegateCommand AddHolderCmd { get; private set; }

        #endregion

        /// <summary>
        /// 初始化(构造函数)
        /// </summary>
        public NonMinShareMaintainViewModel(NonMinShareMaintainService service)
        {
            m_Logger.Info("设置非中小股东 构造函数 开始");

            #region  Service

            _nonMinShareMaintainService = service;

            #endregion

            // All commands are wired before the first load, and the unfiltered list is loaded
            // last, so the list and the count caption already hold data once construction ends.
            cancelCmd = new DelegateCommand(cancelEvent);
            TextBoxSearchButtonCmd = new DelegateCommand<string>(searchEvent);
            TextBoxEnterButtonCmd = new DelegateCommand<string>(enterEvent);
            DeleteHolderCmd = new DelegateCommand<DataGrid>(deleteHolderEvent);
            NoMateHolderCmd = new DelegateCommand<DataGrid>(noMateHolderEvent);
            MateHolderCmd = new DelegateCommand<DataGrid>(mateHolderEvent);
            BatchMateCmd = new DelegateCommand(batchMateEvent);
            AddHolderCmd = new DelegateCommand(addHolderEvent);

            // 显示非中小股东列表
            showNonMinShareMaintainList();
        }

        /// <summary>
        /// 添加股东事件
        /// </summary>
        public void addHolderEvent()
        {
            m_Logger.Info("设置非中小股东 添加股东事件 开始");

            // 初始化弹出对话框
            ChoiceHolder w = new ChoiceHolder();
            // The child dialog picks holders for the meeting whose id is held in
            // Context.currentMeetingID.
            ChoiceHolderDTO choiceHolderDTO = new ChoiceHolderDTO();
            choiceHolderDTO.meeting_id = Context.currentMeetingID;

            // The child view model is taken from the window's DataContext and initialized with the
            // Not_min_holder source before the window is shown.
            ChoiceHolderViewModel wvm = (ChoiceHolderViewModel)w.DataContext;
            
            // 选择股东弹出画面初期化设置
            wvm.Initializing(choiceHolderDTO, SELECT_HOLDER_FROM.Not_min_holder);
            
            // 设置打开画面的父窗体
            w.Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // ShowDialog blocks, so the clearing and reloading below run only after the user has
            // finished with the child dialog.
            w.ShowDialog();

            // 清空非中小股东检索内容（避免股东数据更改的情况下 检索不到）
            txtSearchContents = "";

            // 显示非中小股东列表
            showNonMinShareMaintainList();

            // 刷新列表
            RaisePropertyChanged("NonMinShareMaintainList");
        }

        /// <summary>
        /// 一键匹配董监高
        /// </summary>
        public void batchMateEvent()
        {
            m_Logger.Info("设置非中小股东 批量匹配董监高事件 开始");

            // Asks for every director not yet bound in the current meeting; if there are none,
            // only the I0028 message is shown and the list is not reloaded.
            BindingDirectorsService bindingDirectorsService = new BindingDirectorsService();
            var bindingDirectorsGetList = bindingDirectorsService.getAllNotBindingDirectorsInfoList(Context.currentMeetingID);

            if (bindingDirectorsGetList.Count > 0)
            {
                // 初始化弹出对话框
                _bindingDirectorsWindow = new BindingDirectors();

                BindingDirectorsViewModel bdvm = (BindingDirectorsViewModel)_bindingDirectorsWindow.DataContext;
                bdvm.Initializing(bindingDirectorsGetList);

                // 设置打开画面的父窗体
                _bindingDirectorsWindow.Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                _bindingDirectorsWindow.ShowDialog();

                // 清空非中小股东检索内容（避免股东数据更改的情况下 检索不到）
                txtSearchContents = "";

                // 显示非中小股东列表
                showNonMinShareMaintainList();
                // showNonMinShareMaintainList raises no list notification itself, so it is raised
                // here after the service has reassigned the field.
                RaisePropertyChanged("NonMinShareMaintainList");
            }
            else
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0028"), MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 匹配董监高
        /// </summary>
        /// <param name="dgList">datagrid</param>
        public void mateHolderEvent(DataGrid dgList)
        {
            // Expects the grid's SelectedItem to be a NonMinShareMaintainDTO; both the
            // directors_id and the holder_name of that row narrow the candidate directors.
            m_Logger.Info("设置非中小股东 匹配董监高事件 开始");

            // 获取待匹配董监高 股东编号
            var holder_code = (dgList.SelectedItem as NonMinShareMaintainDTO).directors_id;

            // 获取待匹配董监高 股东名称
            var holder_name = (dgList.SelectedItem as NonMinShareMaintainDTO).holder_name;

            #region 查询绑定董监高一览

            BindingDirectorsService bindingDirectorsService = new BindingDirectorsService();
            // 绑定董监高一览
            var bindingDirectorsGetList = bindingDirectorsService.getNotBindingDirectorsInfoList(Context.currentMeetingID, holder_code, holder_name);

            #endregion

            // With no candidates, the I0028 message is shown and the list stays as it was.
            if (bindingDirectorsGetList.Count > 0)
            {
                // 初始化弹出对话框
                _bindingDirectorsWindow = new BindingDirectors();

                BindingDirectorsViewModel bdvm = (BindingDirectorsViewModel)_bindingDirectorsWindow.DataContext;
                bdvm.Initializing(bindingDirectorsGetList);

                // 设置打开画面的父窗体
                _bindingDirectorsWindow.Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                // Unlike add and batch match, the current search text is kept and reapplied. The
                // empty case passes "" rather than a possibly null value because
                // searchNoMinHolderList trims its argument.
                _bindingDirectorsWindow.ShowDialog();

                // 显示非中小股东列表
                if (string.IsNullOrEmpty(txtSearchContents))
                {
                    // 查询非中小股东列表（初期化）
                    searchNoMinHolderList("");
                }
                else
                {
                    // 查询非中小股东列表（检索用）
                    searchNoMinHolderList(txtSearchContents);
                }
            }
            else
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0028"), MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 取消匹配
        /// </summary>
        /// <param name="dgList">datagrid</param>
        public void noMateHolderEvent(DataGrid dgList)
        {
            m_Logger.Info("设置非中小股东 取消匹配事件 开始");

            // msgResult starts as OK but is read only when existing data forces a confirmation.
            MessageBoxResult msgResult = MessageBoxResult.OK;

            //数据是否存在确认
            if (_nonMinShareMaintainService.getNetDatasExist())
            {
                msgResult = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0034"), MessageBoxButton.OKCancel);
                // On Cancel, neither the list nor any data is touched. On OK, the unmatch is
                // applied and shown before the attendance-registration data is deleted. Without
                // existing data there is no prompt and no deletion.
                if (MessageBoxResult.OK == msgResult)
                {
                    // 将所选股东设置为非董监高
                    _nonMinShareMaintainService.setToNoMateDirector(dgList, ref _nonMinShareMaintainList);

                    // 刷新列表
                    RaisePropertyChanged("NonMinShareMaintainList");

                    // 删除出席登记相关数据
                    _nonMinShareMaintainService.delNetDatas(Constant.MEETING_PROCESS.ATTEND_REGISTER);
                }
            }
            else
            {
                // 将所选股东设置为非董监高
                _nonMinShareMaintainService.setToNoMateDirector(dgList, ref _nonMinShareMaintainList);

                // 刷新列表
                RaisePropertyChanged("NonMinShareMaintainList");
            }
        }

        /// <summary>
        /// 删除非中小股东事件（除董监高）
        /// </summary>
        /// <param name="dgList"></param>
        public void deleteHolderEvent(DataGrid dgList)
        {
            m_Logger.Info("设置非中小股东 删除非中小股东事件（除董监高） 开始");

            // Follows the same confirmation rule as noMateHolderEvent, and also rebuilds the count
            // caption after the delete so it matches the edited list.
            MessageBoxResult msgResult = MessageBoxResult.OK;

            //数据是否存在确认
            if (_nonMinShareMaintainService.getNetDatasExist())
            {
                msgResult = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0034"), MessageBoxButton.OKCancel);
                if (MessageBoxResult.OK == msgResult)
                {
                    // 删除非中小股东信息
                    _nonMinShareMaintainService.delNoMinHolderInfo(dgList, ref _nonMinShareMaintainList);

                    // 刷新列表
                    RaisePropertyChanged("NonMinShareMaintainList");

                    // 删除出席登记相关数据
                    _nonMinShareMaintainService.delNetDatas(Constant.MEETING_PROCESS.ATTEND_REGISTER);

                    // 修改非中小股东列表 一览描述
                    showNonMinShareInfo();
                }
            }
            else
            {
                // 删除非中小股东信息
                _nonMinShareMaintainService.delNoMinHolderInfo(dgList, ref _nonMinShareMaintainList);

                // 刷新列表
                RaisePropertyChanged("NonMinShareMaintainList");

                // 修改非中小股东列表 一览描述
                showNonMinShareInfo();
            }
        }

        /// <summary>
        /// 搜索股东事件
        /// </summary>
        /// <param name="text"></param>
        public void searchEvent(string text)
        {
            // The magnifier button and the Enter key lead to the same filtered reload; the text
            // comes from the command parameter, not from txtSearchContents.
            m_Logger.Info("设置非中小股东 放大镜点击查询事件 开始");

            // 查询非中小股东列表（检索用）
            searchNoMinHolderList(text);

            // 修改非中小股东列表 一览描述
            showNonMinShareInfo();
        }

        /// <summary>
        /// 搜索股东事件
        /// </summary>
        /// <param name="text"></param>
        public void enterEvent(string text)
        {
            m_Logger.Info("设置非中小股东 enter键点击查询事件 开始");

            // 查询非中小股东列表（检索用）
            searchNoMinHolderList(text);

            // 修改非中小股东列表 一览描述
            showNonMinShareInfo();
        }

        /// <summary>
        /// 弹窗取消事件
        /// </summary>
        public void cancelEvent()
        {
            m_Logger.Info("设置非中小股东 弹窗关闭 开始");
            // Only closes the window hosting this view model; nothing is reloaded.
            Utility.CloseWin(this);
        }

        /// <summary>
        /// 查询非中小股东列表（检索用）
        /// </summary>
        /// <param name="sContentsInfo">非中小股东检索内容</param>
        public void searchNoMinHolderList(string sContentsInfo)
        {
            // The argument is trimmed before it reaches the service, so it must not be null;
            // callers pass "" for an unfiltered list. After the by-ref reload, this method raises
            // the list notification and rebuilds the caption.
            m_Logger.Info("设置非中小股东 显示非中小股东列表(检索用) 开始");

            // 查询非中小股东列表（检索用）
            _nonMinShareMaintainService.loadNonMinShareMaintainList(
                                                                     ref _nonMinShareMaintainList
                                                                    ,sContentsInfo.Trim()
                                                                   );

            // 刷新列表
            RaisePropertyChanged("NonMinShareMaintainList");

            // 修改非中小股东列表 一览描述
            showNonMinShareInfo();
        }

        /// <summary>
        /// 显示非中小股东列表(初期化)
        /// </summary>
        public void showNonMinShareMaintainList()
        {
            // Passes null as the filter for the unfiltered load and, unlike searchNoMinHolderList,
            // raises no list notification, so callers after construction raise it themselves.
            m_Logger.Info("设置非中小股东 显示非中小股东列表(初期化) 开始");

            // 查询非中小股东列表（初期化）
            _nonMinShareMaintainService.loadNonMinShareMaintainList(ref _nonMinShareMaintainList, null);

            // 修改非中小股东列表 一览描述
            showNonMinShareInfo();
        }

        /// <summary>
        /// 显示非中小股东列表 一览描述
        /// </summary>
        public void showNonMinShareInfo()
        {
            // Builds the caption from the list's current count with "#,##0" grouping: 1234 rows
            // give "共1,234条" and an empty list gives "共0条". The service must already have assigned
            // the list, or Count() has nothing to work on.
            string sInfo = "";
            sInfo += "共";
            sInfo += _nonMinShareMaintainList.Count().ToString("#,##0");
            sInfo += "条";

            // Assigning through the property notifies the bound caption.
            nonMinSharesInfo = sInfo;
            RaisePropertyChanged("lblInfo");
        }
    }
}
