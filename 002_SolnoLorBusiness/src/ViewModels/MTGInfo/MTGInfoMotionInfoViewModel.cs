/*
 * Drives the motion-information step. It loads the meeting's motions and the motions marked with
 * avoiding voters, lets the user add, edit or delete an avoiding-voter row per motion, and then
 * advances to attendance registration. Add and delete keep two observable lists in step: a
 * motion's has_avoid_voters flag is set or cleared together with its row in avoidVoterInfoDTOList,
 * and the table's visibility follows whether that list is empty. Every row command receives a
 * motion ID, which is matched against motion_id in both lists. Deleting stored avoiding voters
 * after voting input has begun asks for confirmation and moves meeting progress back.
 */
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Services;
using System.Collections.ObjectModel;
using SolnoLor.Business.Services.MTGInfo;
using Prism.Commands;
using Prism.Regions;
using SolnoLor.Business.Common.Services;
using System.Windows;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using VOUI.Controls;
using SolnoLor.Business.Services.Dialogs;
using System;
using System.Linq;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.ViewModels.Dialogs;

namespace SolnoLor.Business.ViewModels.MTGInfo
{
    public class MTGInfoMotionInfoViewModel : ViewModelBase
    {
        #region 成员变量
        //定义编辑回避人员窗口对象
        private Window _editAvoidWindow;

       /// <summary>
       /// The injected service does every load, save and delete in this class; the two list backing
       /// fields are passed to it by ref so it can fill or replace them.
       /// </summary>
       private MTGInfoMotionInfoService _motionInfoService;


       //定义一个议案信息集合对象
       private ObservableCollection<MTGInfoMotionInfoDTO> _motionInfoDTOList;
        public ObservableCollection<MTGInfoMotionInfoDTO> motionInfoDTOList
        {
            get { return _motionInfoDTOList; }
            set { SetProperty(ref this._motionInfoDTOList, value); }
        }

        //定义回避表决人员列表展示区域一开始可显示状态的对象
        private Visibility _avoidVoterTableVisibleStatus;
        /// <summary>
        /// Collapsed when avoidVoterInfoDTOList is empty and Visible otherwise; the load, add and
        /// confirmed delete paths each recompute it.
        /// </summary>
        public Visibility avoidVoterTableVisibleStatus
        {
            get { return _avoidVoterTableVisibleStatus; }
            set { SetProperty(ref this._avoidVoterTableVisibleStatus, value); }
        }

        //定义一个回避表决人员集合对象
        private ObservableCollection<MTGInfoMotionInfoDTO> _avoidVoterInfoDTOList;
        public ObservableCollection<MTGInfoMotionInfoDTO> avoidVoterInfoDTOList
        {
            get { return _avoidVoterInfoDTOList; }
            set { SetProperty(ref this._avoidVoterInfoDTOList, value); }
        }

        /// <summary>
        /// 是否正在处理(载中)，用于按钮控制
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Set to true when loading starts and cleared once the load task returns 0.
        /// </summary>
        public bool isBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref this._isBusy, value); }
        }
        #endregion

        #region 命令

        /// <summary>
        /// 页面加载命令
        /// </summary>
        public DelegateCommand LoadCommand { get; private set; }
        /// <summary>
        /// 编辑回避表决人
        /// </summary>
        public DelegateCommand<string> EditAvoidVoter { get; private set; }
        /// <summary>
        /// 添加回避表决人
        /// </summary>
        public DelegateCommand<string> AddAvoidVoter { get; private set; }
        /// <summary>
        /// 删除回避表决人
        /// </summary>
        public DelegateCommand<string> DeleteAvoidVoter { get; private set; }

        /// <summary>
        /// 下一步命令
        /// </summary>
        public DelegateCommand NextCommand { get; private set; }

        #endregion

        #region 初期化函数
        public MTGInfoMotionInfoViewModel(MTGInfoMotionInfoService service)
        {
            m_Logger.Info("初始化议案信息画面 开始");

            _motionInfoService = service;

            this.LoadCommand = new DelegateCommand(Loaded);
            this.EditAvoidVoter = new DelegateCommand<string>(ShowEditAvoidVoterDialog);
            this.AddAvoidVoter = new DelegateCommand<string>(AddLineToAvoidVoterTable);
            this.DeleteAvoidVoter = new DelegateCommand<string>(DeleteLineToAvoidVoterTable);

            this.NextCommand = new DelegateCommand(GoNext);

            m_Logger.Info("初始化议案信息画面 结束");
        }

        /// <summary>
        /// 页面加载时执行事件
        /// </summary>
        private async void Loaded()
        {

            // The busy flag is raised and the avoid table collapsed before the load begins, so the
            // table shows again only if the load finds rows.
            isBusy = true;

            avoidVoterTableVisibleStatus = Visibility.Collapsed;
            // LoadedAsync is started as a separate task, but it sends all of its work back to the
            // UI thread through the dispatcher, because it replaces collections that the view
            // binds to.
            Task<int> task = new Task<int>(LoadedAsync);
            task.Start();
            int num = await task;

            if (num == 0)
            {
                isBusy = false;
            }
        }
        private int LoadedAsync()
        {
            int ret = 0;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Each list is first replaced through its property so the view rebinds to a fresh
                // collection, then filled by the service by ref through the backing field.
                motionInfoDTOList = new ObservableCollection<MTGInfoMotionInfoDTO>();
                _motionInfoService.loadMotionInfo(Context.currentMeetingID, ref _motionInfoDTOList);
                avoidVoterInfoDTOList = new ObservableCollection<MTGInfoMotionInfoDTO>();
                _motionInfoService.loadAvoidVoters(Context.currentMeetingID, ref _avoidVoterInfoDTOList);
                // The table becomes visible only when at least one avoiding-voter row was loaded.
                if (_avoidVoterInfoDTOList != null && _avoidVoterInfoDTOList.Count > 0)
                {
                    avoidVoterTableVisibleStatus = Visibility.Visible;
                }
            });
            return ret;
        }


        #endregion

        #region 事件

        /// <summary>
        /// 添加或编辑回避表决人
        /// </summary>
        /// <param name="motionId"></param>
        private void ShowEditAvoidVoterDialog(string motionId)
        {
            m_Logger.Info("显示编辑回避人员窗体 开始");
            // A new picker window is created on every call and opened in Avoid_voter mode for the
            // given motion; ShowDialog blocks until it closes.
            _editAvoidWindow = new ChoiceHolder();
            ChoiceHolderDTO dto = new ChoiceHolderDTO();
            dto.meeting_id = Context.currentMeetingID;
            dto.motion_id = motionId;
            ((ChoiceHolderViewModel)_editAvoidWindow.DataContext).Initializing(dto, SELECT_HOLDER_FROM.Avoid_voter);

            //显示当前窗体的父窗体为活动窗体
            _editAvoidWindow.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            _editAvoidWindow.ShowDialog();

            //重新加载选中议案的回避表决人列表
            _motionInfoService.loadAvoidVotersByMotionId(Context.currentMeetingID, motionId, ref _avoidVoterInfoDTOList);
            // After the dialog closes, the motion's avoiding voters are reloaded by ref into the
            // backing field, which bypasses the setter, so the list's change notification is
            // raised by hand.
            RaisePropertyChanged("avoidVoterInfoDTOList");
            m_Logger.Info("显示编辑回避人员窗体 结束");
        }

        /// <summary>
        /// 添加回避表决人
        /// </summary>
        /// <param name="motionId"></param>
        private void AddLineToAvoidVoterTable(string motionId)
        {
            m_Logger.Info("添加回避表决人处理 开始");
            // addFlag records that the avoid table already has a row for this motion; in that case
            // nothing is added and visibility is left unchanged.
            bool addFlag = false;
            //判断当前添加的人是否已经存在
            if(_avoidVoterInfoDTOList != null && _avoidVoterInfoDTOList.Count > 0) 
            {
                foreach(MTGInfoMotionInfoDTO avoidVoterInfoDTO in _avoidVoterInfoDTOList) 
                {
                    if(motionId.Equals(avoidVoterInfoDTO.motion_id))
                    {
                        addFlag = true;
                        break;
                    }
                }
            }

            if (addFlag)
            {
                m_Logger.Info("添加回避表决人处理 结束");
                return;
            }
            

            //更新议案表是否有已登记的回避表决人的值为true
            foreach (MTGInfoMotionInfoDTO motionInfoDTO in _motionInfoDTOList)
            {
                // Only the first motion whose motion_id matches is flagged and copied, and the new
                // row carries just the ID, number and name. If no motion matches, nothing is
                // added.
                if (motionInfoDTO.motion_id.Equals(motionId))
                {
                    //先更新议案信息列表中是否有回避表决人的字段
                    motionInfoDTO.has_avoid_voters = true;
                    //添加一条议案议案信息到回避表决人表中
                    MTGInfoMotionInfoDTO dto = new MTGInfoMotionInfoDTO();
                    dto.motion_id = motionInfoDTO.motion_id;
                    dto.motion_no = motionInfoDTO.motion_no;
                    dto.motion_name = motionInfoDTO.motion_name;
                    _avoidVoterInfoDTOList.Add(dto);
                    break;
                }
            }

            // Recomputed after the add; for example, adding a row to an empty table makes the
            // table visible.
            if (_avoidVoterInfoDTOList != null && _avoidVoterInfoDTOList.Count > 0)
            {
                avoidVoterTableVisibleStatus = Visibility.Visible;
            }
            else
            {
                avoidVoterTableVisibleStatus = Visibility.Collapsed;
            }
            m_Logger.Info("添加回避表决人处理 结束");
        }

        /// <summary>
        /// 删除选中的回避表决人信息
        /// </summary>
        /// <param name="motionId"></param>
        private void DeleteLineToAvoidVoterTable(string motionId)
        {
            m_Logger.Info("删除回避表决人员处理 开始");
            bool hasData = false;

            // Starts at Yes, so when no prompt is shown the delete goes ahead without asking.
            VOUI.Controls.MessageBoxResult showResult = VOUI.Controls.MessageBoxResult.Yes;

            // hasData comes from the service's stored data, not from the on-screen row; a row
            // added through the add command starts with no voters of its own.
            hasData = _motionInfoService.motionHasAvoidVoter(Context.currentMeetingID, motionId);

            // Confirmation is asked only when meeting progress has reached VOTE_INPUT or later and
            // stored voters exist.
            if (Context.currentMeetingProcess >= MEETING_PROCESS.VOTE_INPUT)
            {
                if (hasData)
                {
                    string messageContent = MessageInfo.getMessageInfo("Q0001");
                    showResult = Utility.ShowMessage(messageContent, VOUI.Controls.MessageBoxButton.YesNo, "温馨提示", "确认", "取消", "是", "否");
                }
            }
            //点击"确认"
            if (VOUI.Controls.MessageBoxResult.Yes == showResult)
            {
                //删除时，先更新议案表中的回避表决人状态
                foreach (MTGInfoMotionInfoDTO motionInfoDTO in _motionInfoDTOList)
                {
                    if (motionInfoDTO.motion_id.Equals(motionId))
                    {
                        //更新议案表中是否有回避表决人的字段
                        motionInfoDTO.has_avoid_voters = false;
                        break;
                    }
                }
                //删除时，再在界面上删除对应的选中议案
                foreach (MTGInfoMotionInfoDTO avoidVoterInfoDTO in _avoidVoterInfoDTOList)
                {
                    // The loop breaks right after Remove, because continuing to enumerate a
                    // collection that has just been modified would throw.
                    if (avoidVoterInfoDTO.motion_id.Equals(motionId))
                    {
                        _avoidVoterInfoDTOList.Remove(avoidVoterInfoDTO);
                        break;
                    }
                }

                if (_avoidVoterInfoDTOList != null && _avoidVoterInfoDTOList.Count > 0)
                {
                    avoidVoterTableVisibleStatus = Visibility.Visible;
                }
                else
                {
                    avoidVoterTableVisibleStatus = Visibility.Collapsed;
                }
                // Stored data is touched only when hasData was true. The motion's avoiding voters
                // are deleted and ChoiceHolderService clears its data for MOTION_INFO. If voting
                // input had begun, meeting progress is updated for VOTE_INPUT with false and the
                // UI progress is moved to MOTION_INFO.
                if (hasData)
                {
                    //删除后台数据
                    _motionInfoService.deleteAvoidVoters(Context.currentMeetingID, motionId);
                    ChoiceHolderService choiceHolderSvrc = new ChoiceHolderService();
                    choiceHolderSvrc.delNetDatas(MEETING_PROCESS.MOTION_INFO);
                    if (Context.currentMeetingProcess >= MEETING_PROCESS.VOTE_INPUT)
                    {
                        //更新会议进度
                        var comProcessService = new ComProcessServices();
                        comProcessService.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.VOTE_INPUT, false);

                        //更新UI上的会议进度
                        comProcessService.updateUIMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.MOTION_INFO);
                    }
                }
            }
            else
            {
                //当前议案的【是否有回避表决人】选择否
                foreach (MTGInfoMotionInfoDTO motionInfoDTO in _motionInfoDTOList)
                {
                    // Answering No sets has_avoid_voters back to true on the motion and raises a
                    // change for the whole list so its bindings refresh; the avoid row and any
                    // stored voters stay as they were.
                    if (motionInfoDTO.motion_id.Equals(motionId))
                    {
                        //更新议案表中是否有回避表决人的字段
                        motionInfoDTO.has_avoid_voters = true;
                        
                        RaisePropertyChanged("motionInfoDTOList");

                        break;
                    }
                }
            }
            m_Logger.Info("删除回避表决人员处理 结束");
        }

        /// <summary>
        /// 下一步按钮的业务处理
        /// </summary>
        private void GoNext()
        {
            m_Logger.Info("下一步操作 开始");

            // Progress is saved as ATTEND_REGISTER before the motion list is passed to the
            // service's saveMinHolderIndependentCntToMotionInfo.
            ComProcessServices comProcessService = new ComProcessServices();
            //更新会议进度
            comProcessService.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.ATTEND_REGISTER, true);

            _motionInfoService.saveMinHolderIndependentCntToMotionInfo(motionInfoDTOList);


            MTGInfoContainerService mtgInfoSrvc = new MTGInfoContainerService();
            // Same branch as the container's AttendNavigate: the registered-holder check for the
            // current meeting selects the finish view, and otherwise the not-registered view is
            // shown.
            if (mtgInfoSrvc.hasImplicationHolder(Context.currentMeetingID))
            {
                RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAttendRegisterFinish");
            }
            else
            {
                RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAttendRegisterNot");
            }

            m_Logger.Info("下一步操作 结束");
        }
        #endregion
    }
}
