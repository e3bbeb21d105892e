/*
 * Loads and reconciles the selected meeting before its info pages are shown. LoadCommand runs
 * LoadEvent on the UI thread, which marks the view busy and runs LoadEventAsync on a separate
 * task. That method compares the local and server copies of Context.currentMeetingID inside one
 * database transaction, then restores the stored meeting progress and rebuilds
 * Context.rootNodeMotion. Status text reaches the view only through UpdateProgress, which marshals
 * to the dispatcher. A return of 1 navigates on, and every other code, including the -3, -4 and -5
 * outcomes that still commit, shows the retry state.
 */
using log4net;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Regions;
using System;
using System.Threading.Tasks;
using System.Windows;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.DAO.Home;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services.Home;
using VOCore.Services;

namespace SolnoLor.Business.ViewModels.Home
{
    public class MeetingLoadingScreenViewModel : ViewModelBase
    {
        #region 公共属性

        /// 会议画面表示中Text联动属性
        private string _currentText;

        /// 会议画面表示处理中Busy联动属性
        private bool _isBusy;

        /// 会议画面表示处理中Busy联动属性
        private bool _isRetry;


        /// 会议画面表示中Text联动属性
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

        /// 会议画面表示处理中Busy联动属性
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

        /// 会议画面表示处理中Busy联动属性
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
        /// Filled by ref by the server lookup and shown, with line breaks converted, when that
        /// lookup returns -3 while a local copy exists.
        /// </summary>
        public string _errMsg = "";

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public MeetingLoadingScreenViewModel()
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

            // The load runs on a task so the dispatcher stays free, and the UpdateProgress calls
            // made during the load are marshalled back to it while this method awaits.
            Task<int> _task = new Task<int>(LoadEventAsync);
            _task.Start();
            int _result = await _task;
            switch (_result)
            {
                case 1:
                    EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);
                    RegionManager.RequestNavigate("ContentRegion", "MTGInfoContainer");
                    RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoBasicInfo");
                    break;
                default:
                    // Failure path for every code except 1. Exit is re-enabled, the busy indicator
                    // is hidden and isRetry is shown, so LoadCommand can be run again.
                    EventAggregator.GetEvent<ExitEnabledEvent>().Publish(true);
                    isBusy = false;
                    isRetry = true;
                    break;
            }
        }

        /// <summary>
        /// 加载会议所有信息
        /// </summary>
        /// <returns></returns>
        private int LoadEventAsync()
        {
            //   ・1：加载成功
            //   ・-1：网络访问失败
            //   ・-2：JSON解析失败
            //   ・-3:本地/网络无对应会议
            //   ・-4:网络数据无法解析
            //   ・-5:网络无对应会议，本地已清理
            int _returnStatus = 1;
            // The transaction is opened before the try block so that the catch block can roll it
            // back. It spans the local update, add and cleanup writes up to commitTrans.
            DBService.beginTrans();
            m_Logger.Info("比较过程开始_开始事务处理");
            try
            {
                // 生成service
                var _ser = new MeetingLoadingScreenService();
                var _comSer = new ComProcessServices();
                var _splashDAO = new SplashScreenDAO();
                var _meetingDao = new MeetingLoadingScreenDAO();
                var _http = new HTTPRequestService();

                meetingInfoEntity _curMeetingNew = new meetingInfoEntity();
                MeetingInfoNetDTO _curMeetingTemp = new MeetingInfoNetDTO();
              

                // 取得当前会议ID
                m_Logger.Info("★★★当前会议ID:" + Context.currentMeetingID);
                UpdateProgress("获取当前会议信息");
                // 会议存在：compareprogress < currentprogress 重设状态
                if ((int)Context.currentMeetingProcess > 0)
                {
                    Context.currentMeetingProcess = Constant.MEETING_PROCESS.NOTSTARTED;
                    m_Logger.Info("会议进程_重置成功");
                }
                // 查询本地数据
                var _locStatus = _meetingDao.loadMeetingDataByMeetingid(ref _curMeetingNew);
                // 查询网络数据
                var _netStatus = _ser.loadMeetingDataByMeetingid(_http, ref _curMeetingTemp, ref _errMsg);

                // 分别对网络/本地数据，进行新增/更新/清理
                // 网络，本地都有：1：更新
                if (_locStatus == 0 && _netStatus == 0)
                {
                    UpdateProgress("更新当前会议信息");
                    m_Logger.Info(">>>当前会议处理:更新");
                    _splashDAO.UpdateSingleDataBasedOnChangeFlag(_curMeetingTemp, _curMeetingNew);
                }
                // 网络有，本地无：2：新增
                else if (_locStatus != 0 && _netStatus == 0)
                {
                    m_Logger.Info(">>>当前会议处理:新增");
                    _splashDAO.AddNewMeetingSingleDataToDB(_curMeetingTemp);
                }
                // 网络无，本地有：1：清理
                else if (_locStatus == 0 && _netStatus != 0)
                {
                    // With a local copy but no server copy, server code -2 clears the meeting from
                    // all local tables and returns -5, and -3 shows _errMsg and returns -4. Any
                    // other server code leaves the status at 1. Example: local 0 and server -2
                    // gives cleanup, commit, and a -5 that LoadEvent turns into the retry state.
                    if(_netStatus == -2)
                    {
                        m_Logger.Info(">>>当前会议处理:清理");
                        _splashDAO.ClearSingleMeetingInfoFromAllDB(_curMeetingNew);

                        UpdateProgress("网络无对应会议，已清理");
                        _returnStatus = -5;
                    }
                    else if(_netStatus == -3)
                    {
                        UpdateProgress(Utility.convertBr(_errMsg));
                        _returnStatus = -4;
                    }
                }
                // 网络,本地都无
                else
                {
                    UpdateProgress("本地/网络无对应会议");
                    _returnStatus = -3;
                }
                // The commit happens on every branch, including -3, -4 and -5. The progress and
                // tree steps below still run for those outcomes before the status is returned.
                DBService.commitTrans();

                // A stored progress of 0 is treated as no local data, and BASIC_INFO is recorded
                // with false. Otherwise the stored value is restored into Context and published
                // through ProgressChangedEvent before BASIC_INFO is recorded with true.
                decimal _curProg = _meetingDao.LoadcurrentMeetingProgress();
                // 当前会议本地无数据
                if (_curProg == 0)
                {
                    _comSer.updateMeetingProcess(Context.currentMeetingID, Constant.MEETING_PROCESS.BASIC_INFO, false);
                }
                // 当前会议本地有数据
                else
                {
                    Context.currentMeetingProcess = (Constant.MEETING_PROCESS)_curProg;
	                EventAggregator.GetEvent<ProgressChangedEvent>().Publish((decimal)Context.currentMeetingProcess);
                    _comSer.updateMeetingProcess(Context.currentMeetingID, Constant.MEETING_PROCESS.BASIC_INFO, true);
                }

                // 创建模块树
                MotionTreeNode motionTreeNode = new MotionTreeNode();

                // 创建模块树
                Context.rootNodeMotion = motionTreeNode.createMotionTree(Context.currentMeetingID);
            }
            catch (Exception ex)
            {
                // Each exception rolls back, re-enables exit and maps to a status.
                // AggregateException, the wrapper a blocking wait on a failed task throws, gives
                // E0008 and -1. JsonReaderException gives E0019 and -2, and anything else gives
                // E0007 and -1.
                DBService.rollbackTrans();
                m_Logger.Error("错误详情：" + ex);
                EventAggregator.GetEvent<ExitEnabledEvent>().Publish(true);

                if (ex is AggregateException)
                {
                    UpdateProgress(MessageInfo.getMessageInfo("E0008"));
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
            return _returnStatus;
        }

        /// <summary>
        /// 更新UI状态
        /// </summary>
        /// <param name="_currentText"></param>
        private void UpdateProgress(string _currentText)
        {
            // Invoke is synchronous, so the worker waits until the text is set on the UI thread.
            // Setting currentText from the task itself would raise PropertyChanged off the
            // dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.currentText = _currentText;
            });
        }

        #endregion
    }
}
