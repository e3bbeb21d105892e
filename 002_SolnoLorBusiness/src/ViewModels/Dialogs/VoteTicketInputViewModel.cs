/*
 * Dialog view model for entering one shareholder's on-site votes on a list of motions and then
 * moving on to the next shareholder. Initializing loads the holder and the motion rows through the
 * service and builds the ballot heading. The commands then fill every row with one choice, save,
 * save and advance, or close. Most service calls take the backing fields by reference and write
 * into them directly, so each handler raises the matching property names afterwards. Save-and-next
 * reuses Initializing with the next holder's DTO, so one dialog instance can walk through several
 * holders.
 */
using Unity;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Properties;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Views.Dialogs;
using System.Windows.Controls;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 编辑 > 录入关连方案的表决票 页面初始
    /// </summary>
    public class VoteTicketInputViewModel : ViewModelBase
    {
        /// <summary>
        /// 页面传输参数
        /// </summary>
        public MTGProgressVoteInputDTO param;

        /// <summary>
        /// Created here rather than passed in; every command goes through this single instance.
        /// </summary>
        VoteTicketInputService _service = new VoteTicketInputService();

        /// <summary>
        /// 以xxx名义表决
        /// </summary>
        private string _content;
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                SetProperty(ref _content, value);
            }
        }

        /// <summary>
        /// 股东情报
        /// </summary>
        private VoteTicketInputDTO _holderInfo ;
        public VoteTicketInputDTO HolderInfo
        {
            get
            {
                return _holderInfo;
            }
            set
            {
                SetProperty(ref _holderInfo, value);
            }
        }

        /// <summary>
        /// 议案列表
        /// </summary>
        private ObservableCollection<VoteTicketInputDTO> _motionList;
        public ObservableCollection<VoteTicketInputDTO> motionList
        {
            get { return _motionList; }
            set { SetProperty(ref _motionList, value); }
        }

        /// <summary>
        /// 警告和错误信息
        /// </summary>
        private string warnErrorInfo;
        /// <summary>
        /// Written by the service by reference during a save, which bypasses the setter, so the
        /// callers raise WarnErrorInfo themselves.
        /// </summary>
        public string WarnErrorInfo
        {
            get { return warnErrorInfo; }
            set { SetProperty(ref warnErrorInfo, value); }
        }

        /// <summary>
        /// 图片显示Falg
        /// </summary>
        private string imageShowFlag;
        /// <summary>
        /// String value written by the service during a save, and reset to "Hidden" each time
        /// Initializing runs.
        /// </summary>
        public string ImageShowFlag
        {
            get { return imageShowFlag; }
            set { SetProperty(ref imageShowFlag, value); }
        }

        /// <summary>
        /// 下一位股东情报
        /// </summary>
        private MTGProgressVoteInputDTO nextHolderInfo;
        /// <summary>
        /// Filled by the service during save-and-next and passed back into Initializing when that
        /// call returns 2.
        /// </summary>
        public MTGProgressVoteInputDTO NextHolderInfo
        {
            get
            {
                return nextHolderInfo;
            }
            set
            {
                SetProperty(ref nextHolderInfo, value);
            }
        }

        /// <summary>
        /// 全部赞成
        /// </summary>
        public DelegateCommand allAggreeCmd { get; private set; }

        /// <summary>
        /// 全部弃权
        /// </summary>
        public DelegateCommand allWaiverCmd { get; private set; }

        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand saveCmd { get; private set; }

        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand closeCmd { get; private set; }

        /// <summary>
        /// 保存股并录入下一位命令
        /// </summary>
        public DelegateCommand<DataGrid> saveAndNextCmd { get; private set; }

        /// <summary>
        /// 表决票次数变更事件
        /// </summary>
        public DelegateCommand<DataGrid> changeVoteCntCmd { get; private set; }

        /// <summary>
        /// Only wires the commands; no data is loaded until Initializing is called.
        /// </summary>
        public VoteTicketInputViewModel()
        {
            //初期化命令
            allAggreeCmd = new DelegateCommand(this.RefreshAggreeStatus);
            allWaiverCmd = new DelegateCommand(this.RefreshWaiverStatus);
            saveCmd = new DelegateCommand(this.saveMotionInfo);
            closeCmd = new DelegateCommand(this.close);
            saveAndNextCmd = new DelegateCommand<DataGrid>(this.saveAndNextMotion);
            changeVoteCntCmd = new DelegateCommand<DataGrid>(changeVoteCnt);
        }

        /// <summary>
        /// 初始化股东基本情报和议案信息
        /// </summary>
        public void Initializing(MTGProgressVoteInputDTO _param)
        {
            // param is kept for the later saves, and its meeting_id is overwritten with the
            // current meeting before any service call reads it.
            param = _param;
            param.meeting_id = Context.currentMeetingID;


            // The result code is only logged below; the heading is built from HolderInfo whatever
            // the code is.
            int resultHolder = _service.getHolderInfo(ref _holderInfo, param);
            RaisePropertyChanged("HolderInfo");

            // The heading depends on two things: whether if_collection_account is 0, and whether
            // vote_id is empty. For example, a vote_id of 12 with if_collection_account 0 gives
            // "现场投票（编号12）", and the same vote_id with any other account value also appends
            // "(集合类账户)".
            if (HolderInfo.if_collection_account == 0)
            {
                if (String.IsNullOrEmpty(HolderInfo.vote_id))
                {
                    Content = "现场投票";
                }
                else
                {
                    Content = "现场投票（编号" + HolderInfo.vote_id + "）";
                }
            }
            else
            {
                if (String.IsNullOrEmpty(HolderInfo.vote_id))
                {
                    Content = "现场投票（集合类账户）";
                }
                else
                {
                    Content = "现场投票（编号" + HolderInfo.vote_id + "）(集合类账户)";
                }
            }
            RaisePropertyChanged("Content");

            if (resultHolder == 0)
            {
                m_Logger.Info("获取股东基本信息成功");
            }
            else
            {
                m_Logger.Info("获取股东基本信息失败");
            }

            // Runs after the holder lookup because the service also receives _holderInfo by
            // reference and may update it; a failing code is only logged and does not stop the
            // dialog.
            int resultMotion = _service.getMotionList(ref _motionList, param, ref _holderInfo);
            RaisePropertyChanged("motionList");

            if (resultMotion == 0)
            {
                m_Logger.Info("获取议案信息成功");
            }
            else
            {
                m_Logger.Info("获取议案信息失败");
            }
            // Set through the property, so the view updates without an explicit raise; this also
            // resets the image when the dialog moves to the next holder.
            ImageShowFlag = "Hidden";

        }

        /// <summary>
        /// 画面项目赞成/反对/弃权刷新
        /// </summary>
        void RefreshAggreeStatus()
        {
            // The service rewrites _motionList by reference; besides motionList, the three count
            // names are raised for any bindings that use them.
            int result_flag = _service.updateAggreeStatus(ref _motionList);
            RaisePropertyChanged("holder_account_agree_cnt");
            RaisePropertyChanged("holder_account_oppose_cnt");
            RaisePropertyChanged("holder_account_waiver_cnt");
            RaisePropertyChanged("motionList");

            if (result_flag == 0)
            {
                m_Logger.Info("修改议案投票成功");
            }
            else
            {
                m_Logger.Info("修改议案投票失败");
            }
        }

        /// <summary>
        /// 画面项目赞成/反对/弃权刷新
        /// </summary>
        void RefreshWaiverStatus()
        {
            // Same pattern as RefreshAggreeStatus, but only motionList is raised afterwards.
            int result_flag = _service.updateWaiverStatus(ref _motionList);
            RaisePropertyChanged("motionList");

            if (result_flag == 0)
            {
                m_Logger.Info("修改议案投票成功");
            }
            else
            {
                m_Logger.Info("修改议案投票失败");
            }
        }

        /// <summary>
        /// 保存议案投票情报
        /// </summary>
        void saveMotionInfo()
        {
            // The service returns the message text and the image flag through the backing fields,
            // so the three raises follow. The window closes only on code 0; any other code keeps
            // it open with the updated message.
            int result_flag = _service.saveMotionInfo(ref _motionList, ref _holderInfo, param, ref warnErrorInfo, ref imageShowFlag);
            RaisePropertyChanged("motionList");
            RaisePropertyChanged("ImageShowFlag");
            RaisePropertyChanged("WarnErrorInfo");

            if (result_flag == 0)
            {
                Utility.CloseWin(this);
                m_Logger.Info("保存表决票成功");
            }
            else
            {
                m_Logger.Info("保存表决票失败");
            }
        }

        /// <summary>
        /// 逻辑检查
        /// </summary>
        void close()
        {
            // When checkClose returns -1, the user is asked to confirm with message Q0007: OK
            // closes and Cancel keeps the dialog open. Any other value closes at once.
            int result_flag = _service.checkClose(ref _motionList);
            if (result_flag == -1)
            {
                MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0007"), MessageBoxButton.OKCancel, "温馨提示", "确认", "取消", "是", "否");

                switch (result)
                {
                    case MessageBoxResult.OK:
                        {
                            Utility.CloseWin(this);
                            break;
                        }
                    case MessageBoxResult.Cancel:
                        {
                            break;
                        }
                }
            }
            else
            {
                Utility.CloseWin(this);
            }
        }

        /// <summary>
        /// 保存议案投票情报和移动到下一位
        /// </summary>
        /// <param name="dg">议案列表</param>
        void saveAndNextMotion(DataGrid dg)
        {
            int result_flag = 0;
            // When no grid row is selected, getNextMotion runs first. Its result is then
            // overwritten by the saveAndNextMotion call, which always runs, so only the second
            // code decides what happens next.
            if (dg.SelectedItem == null)
            {

                result_flag = _service.getNextMotion(ref _motionList, ref _holderInfo, param, ref warnErrorInfo, ref imageShowFlag ,ref nextHolderInfo);
            }
            result_flag = _service.saveAndNextMotion(ref _motionList, ref _holderInfo, param, ref warnErrorInfo, ref imageShowFlag ,ref nextHolderInfo);
            RaisePropertyChanged("motionList");
            RaisePropertyChanged("ImageShowFlag");
            RaisePropertyChanged("WarnErrorInfo");

            // Return codes: 2 reloads the dialog for nextHolderInfo and scrolls the grid back to
            // the top, 3 closes, and 0 asks with Q0013 whether to close. Any other value is logged
            // as a failure and leaves the dialog open.
            if (result_flag == 2)
            {
                Initializing(nextHolderInfo);
                refresh(dg);
                return;
            }
            else if (result_flag == 3)
            {
                Utility.CloseWin(this);
                m_Logger.Info("退出表决票成功");
            }
            else if (result_flag == 0)
            {
                MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0013"), MessageBoxButton.OKCancel, "温馨提示", "确认", "取消", "是", "否");

                switch (result)
                {
                    case MessageBoxResult.OK:
                        {
                            Utility.CloseWin(this);
                            break;
                        }
                    case MessageBoxResult.Cancel:
                        {
                            break;
                        }
                }
                m_Logger.Info("保存表决票成功");
            }
            else
            {
                m_Logger.Info("保存表决票失败");
            }
            
        }

        /// <summary>
        /// 表决票画面刷新
        /// </summary>
        /// <param name="dg"></param>
        void refresh(DataGrid dg)
        {
            // Scrolling is skipped when no row is selected. Otherwise the grid's first
            // ScrollViewer child is moved to the top, and a grid without one is left as it is.
            if(dg.SelectedItem == null)
            {
                return;
            }
            ScrollViewer dep = Utility.GetVisualChild<ScrollViewer>(dg);
            if (dep != null)
            {
                dep.ScrollToTop();
            }

        }


        /// <summary>
        /// 更新表决票数和更新股东票数情报
        /// </summary>
        /// <param name="dg">议案列表DataGrid</param>
        void changeVoteCnt(DataGrid dg)
        {
            // Acts only on a selected VoteTicketInputDTO row that has a father_motion_id; an empty
            // selection or any other row is ignored. The service then recomputes the motion list
            // and the holder counts by reference.
            VoteTicketInputDTO nowMotion = dg.SelectedItem as VoteTicketInputDTO;
            if(nowMotion == null)
            {
                return;
            }
            if(nowMotion.father_motion_id == null)
            {
                return;
            }

            _service.changeMotionList(ref _motionList, nowMotion, ref _holderInfo);
            m_Logger.Info("刷新可投票数显示");
        }
    }
}
