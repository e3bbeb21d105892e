/*
 * Runs the startup load that decides which home page appears. LoadEvent marks the view busy, runs
 * LoadEventAsync on a task and maps the result: 1 opens the meeting list, 2 opens the no-meeting
 * page, and 3 or any negative code shows retry. LoadEventAsync checks for a software update and
 * may block on a modal update dialog. It then takes company share information either from
 * Context.comABFlgTest test data or from the server, fetches the meeting list and records its
 * changes against that share information. Status text reaches the view through UpdateProgress on
 * the dispatcher.
 */
using log4net;
using Newtonsoft.Json;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Services.Home;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Views.Dialogs;

namespace SolnoLor.Business.ViewModels.Home
{
    public class SplashScreenViewModel : ViewModelBase
    {
        #region 公共属性

        /// 会议一览画面表示中Text联动属性
        private string _currentText;

        /// 会议一览画面表示处理中Busy联动属性
        private bool _isBusy;

        /// 会议一览画面表示处理中Busy联动属性
        private bool _isRetry;

        /// 会议一览画面表示中Text联动属性
        public string currentText
        {
            get
            {
                return _currentText;
            }
            set
            {
                SetProperty(ref _currentText, value);
            }
        }

        /// 会议一览画面表示处理中Busy联动属性
        public bool isBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }

        /// 会议一览画面表示处理中Busy联动属性
        public bool isRetry
        {
            get
            {
                return _isRetry;
            }
            set
            {
                SetProperty(ref _isRetry, value);
            }
        }

        /// 加载按钮方法
        public DelegateCommand LoadCommand { get; private set; }
        

        /// <summary>
        /// Receives server error text by ref. It is shown after a company lookup code other than 0
        /// or -1, or after a meeting-list code other than 0 or -2.
        /// </summary>
        public string _errMsg = "";

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public SplashScreenViewModel()
        {
            LoadCommand = new DelegateCommand(LoadEvent);
        }

        #endregion

        #region 公共方法
        /// <summary>
        /// 加载事件
        /// </summary>
        private async void LoadEvent()
        {
            this.isBusy = true;
            isRetry = false;

            EventAggregator.GetEvent<DataProcessingEvent>().Publish(true);

            // Started as a task so progress updates and the update dialog can be marshalled to the
            // dispatcher while this method awaits.
            Task<int> _task = new Task<int>(LoadEventAsync);
            _task.Start();
            int _result = await _task;
            switch (_result)
            {
                case 1:
                    RegionManager.RequestNavigate("ContentRegion", "HomeIndex");
                    break;
                // 2 comes from a meeting-list result of -2. Exit is re-enabled on this path and on
                // failure, but not on 1.
                case 2:
                    EventAggregator.GetEvent<ExitEnabledEvent>().Publish(true);
                    RegionManager.RequestNavigate("ContentRegion", "HomeIndexNot");
                    break;
                default:
                    EventAggregator.GetEvent<ExitEnabledEvent>().Publish(true);
                    isBusy = false;
                    isRetry = true;
                    break;
            }
        }

        /// <summary>
        /// 加载会议信息数据库
        /// </summary>
        /// <returns></returns>
        private int LoadEventAsync()
        {
            try
            {
                var spservice = new SplashScreenService();
                var _http = new HTTPRequestService();
                var _globle = new globleInfoEntity();
                IList<Newtonsoft.Json.Linq.JToken> activitys = null;

                m_Logger.Info("★★★当前公司:" + Context.companycode);
                m_Logger.Info("★★★CloudUrl:" + Context.cloudUrl);

                // 1. 每次启动当前服务器上是否有新的版本可用，如有，则自动升级到新版本（安装时执行整个流程的升级动作，再次启动时不再执行升级动作）
                UpdateProgress("检查软件更新");
                // getVersionsUpdate leaves its result in Context. A non-empty
                // Context.sUpdateContent triggers showUpAsync, which blocks this worker until the
                // dialog closes.
                DownloadUpdateService _service = new DownloadUpdateService();
                // 取得更新的版本信息
                _service.getVersionsUpdate(Context.curVerNo);

                // 判断 是否更新，有值 则显示更新
                if (Context.sUpdateContent != null && !"".Equals(Context.sUpdateContent))
                {
                    showUpAsync();
                }
                // 2. 多公司会议列表接口url处理逻辑
                UpdateProgress("同步公司信息");

                // 【A/B股比较】AB股测试：采用json文件中设置的值
                var _dic = Context.comABFlgTest;
                // When the test map exists and one entry's key text equals Context.companycode,
                // its value is used instead of a server lookup. With no match, or with no map, the
                // server is asked. SingleOrDefault throws if two entries match, and that lands in
                // the catch block as E0007.
                if (_dic != null)
                {
                    var _statu = _dic.SingleOrDefault(i => i.Key.ToString() == (Context.companycode));
                    // A null Key marks that no entry matched the company code.
                    if (_statu.Key != null)
                    {
                        spservice.loadCompanyABTestShareInfo(ref _globle, _statu.Value.ToString());
                        m_Logger.Debug("AB股测试_采用调试数据");

                        UpdateProgress("获取会议列表");
                    }
                    else
                    {
                        // Server lookup codes: 0 continues, -1 shows a fixed failure text, and
                        // anything else shows _errMsg. Both failures return 3, which LoadEvent
                        // turns into retry.
                        int _staWeb = spservice.loadCompanyABShareInfo(_http, ref _globle, ref _errMsg);
                        if (_staWeb == 0)
                        {
                            UpdateProgress("获取会议列表");
                        }
                        else if (_staWeb == -1)
                        {
                            UpdateProgress("公司信息取得失败");
                            return 3;
                        }
                        else
                        {
                            UpdateProgress(Utility.convertBr(_errMsg));
                            return 3;
                        }
                    }
                }
                else
                {
                    // Same handling as the inner server lookup above, used when no test map is
                    // configured.
                    int _staWeb = spservice.loadCompanyABShareInfo(_http, ref _globle, ref _errMsg);
                    if (_staWeb == 0)
                    {
                        UpdateProgress("获取会议列表");
                    }
                    else if (_staWeb == -1)
                    {
                        UpdateProgress("公司信息取得失败");
                        return 3;
                    }
                    else
                    {
                        UpdateProgress(Utility.convertBr(_errMsg));
                        return 3;
                    }
                }

                // 3. 获取会议列表
                int _staCM = spservice.savecurrentMeeting(_http, ref activitys, ref _errMsg);
                // activitys is filled by ref. Together with _globle from the company step, it
                // feeds CompareMeetingInfoData only when the list call returns 0.
                if (_staCM == 0)
                {
                    m_Logger.Info("会议列表存入完成");
                    UpdateProgress("同步大会信息");
                    // 4.当前会议进程的状态
                    // 将会议数据的变更情况供当前登录的所有用户判断
                    // 每次过会进入会议列表页面时（启动程序的下一个页面）， 调用接口/meeting/shareInfo都查询会议数据的变更情况，记录到数据表中，
                    // 供当前登录的所有用户判断，当前会议是否有更新，是自己创建，尚未开始，还是会议正在进行中
                    spservice.CompareMeetingInfoData(_globle, activitys);
                    return 1;
                }
                else if (_staCM == -2)
                {
                    // -2 skips the comparison and returns 2 without setting any status text.
                    return 2;
                }
                else
                {
                    UpdateProgress(Utility.convertBr(_errMsg));
                    return 3;
                }
            }
            catch (Exception ex)
            {
                // Unlike the meeting loading screen, no transaction is rolled back here.
                // AggregateException and other errors show E0007 and return -1, and
                // JsonReaderException shows E0019 and returns -2. LoadEvent treats all of these as
                // retry.
                m_Logger.Error("错误详情：" + ex);
                EventAggregator.GetEvent<ExitEnabledEvent>().Publish(true);

                if (ex is AggregateException)
                {
                    UpdateProgress(MessageInfo.getMessageInfo("E0007"));
                    return -1;
                }
                else if (ex is JsonReaderException)
                {
                    UpdateProgress(MessageInfo.getMessageInfo("E0019"));
                    return -2;
                }
                else
                {
                    UpdateProgress(MessageInfo.getMessageInfo("E0007"));
                    return -1;
                }
            }
        }

        /// <summary>
        /// 更新UI状态
        /// </summary>
        /// <param name="_currentText"></param>
        private void UpdateProgress(string _currentText)
        {
            // Needed because LoadEventAsync runs off the UI thread. Invoke waits for the setter to
            // finish.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.currentText = _currentText;
            });
        }

        /// <summary>
        /// 显示软件更新画面UI
        /// </summary>
        private void showUpAsync()
        {
            // This runs synchronously: Invoke waits for ShowDialog, which is modal, so the startup
            // load pauses until the update window closes. The owner is the active window, or none
            // when no window is active.
            Application.Current.Dispatcher.Invoke(() =>
            {
                DownloadUpdate du = new DownloadUpdate();
                // 默认初始化
                ((DownloadUpdateViewModel)du.DataContext).Initializing(Context.sVersionNo, Context.sUpdateContent);
                du.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                du.ShowDialog();
            });
        }

        #endregion
    }
}
