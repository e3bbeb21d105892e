/*
 * Runs the network vote count entry dialog for general or special motions, one motion at a time.
 * Its next-item step opens VoteTotalNetInput or VoteTotalNetAccumulative. The caller must run
 * Initializing with a parameter object and the motion list, and VoteTotalNetInputService then
 * fills voteInputDTO. Separate lost-focus commands for agree, oppose, waiver and not-voted inputs
 * let the service recompute the DTO in place, and each one then refreshes the binding. Confirm
 * saves and may close. Next-item saves, locates the next motion, rewrites the shared param and
 * opens the dialog for that motion's type.
 */
using System;
using System.Windows;
using System.Linq;
using Prism.Mvvm;
using Prism.Commands;
using System.Data.SQLite;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO;
using SolnoLor.Business.Views.Dialogs;
using System.Collections.ObjectModel;
using VOUI.Controls;
namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// Derives straight from Prism's BindableBase, which supplies SetProperty and
    /// RaisePropertyChanged; the logger is declared in this class.
    /// </summary>
    class VoteTotalNetInputViewModel : BindableBase
    {
        /// <summary>
        /// Set only by NextData, to the dialog opened for the next motion.
        /// </summary>
        private Window window;

        /// <summary>
        /// Shared across the dialog chain: NextData edits this instance in place and passes it on
        /// to the next view model.
        /// </summary>
        public MTGProgressNetworkVoteParamDTO param;

        private VoteTotalNetInputDTO _voteInputDTO;
        /// <summary>
        /// The service calls bypass this setter by writing _voteInputDTO through ref, so the code
        /// after them raises the notification explicitly.
        /// </summary>
        public VoteTotalNetInputDTO voteInputDTO
        {
            get { return _voteInputDTO; }
            set { SetProperty(ref _voteInputDTO, value); }
        }


        /// <summary>
        /// 点击确认命令
        /// </summary>
        public DelegateCommand affirmCommand { get; private set; }

        /// <summary>
        /// 应对鼠标去焦点刷新
        /// </summary>
        public DelegateCommand loseFocusRefresh { get; private set; }

        /// <summary>
        /// 下一项录入
        /// </summary>
        public DelegateCommand NextDataCommand { get; private set; }

        /// <summary>
        /// 鼠标去焦点刷新
        /// </summary>
        public DelegateCommand loseFocusAgreeRefresh { get; private set; }

        /// <summary>
        /// 鼠标去焦点刷新
        /// </summary>
        public DelegateCommand loseFocusOpposeRefresh { get; private set; }

        /// <summary>
        /// 鼠标去焦点刷新
        /// </summary>
        public DelegateCommand loseFocusWaiverRefresh { get; private set; }

        /// <summary>
        /// 鼠标去焦点刷新
        /// </summary>
        public DelegateCommand loseFocusNotRefresh { get; private set; }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        public DelegateCommand closeCmd { get; private set; }

        // Service
        VoteTotalNetInputService service = new VoteTotalNetInputService();

        /// <summary>
        /// log4net returns the logger named after BusinessModule, so these entries go to the same
        /// logger as any other code that asks for that type.
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// The motions being entered in order; NextData uses the service's return value as an index
        /// into it.
        /// </summary>
        private ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalList;

        /// <summary>
        /// Builds all eight commands once; none has a can-execute predicate, so the view can always
        /// invoke them.
        /// </summary>
        public VoteTotalNetInputViewModel()
        {
            this.affirmCommand = new DelegateCommand(this.CommandData); // 点击确认数据存储
            this.loseFocusRefresh = new DelegateCommand(this.RaiseData); // 应对去焦点刷新
            this.NextDataCommand = new DelegateCommand(this.NextData); // 下一项录入
            this.loseFocusAgreeRefresh = new DelegateCommand(this.RaiseAgreeData); // 鼠标去焦点刷新
            this.loseFocusOpposeRefresh = new DelegateCommand(this.RaiseOpposeData); // 鼠标去焦点刷新
            this.loseFocusWaiverRefresh = new DelegateCommand(this.RaiseWaiverData); // 鼠标去焦点刷新
            this.loseFocusNotRefresh = new DelegateCommand(this.RaiseNotData); // 鼠标去焦点刷新
            this.closeCmd = new DelegateCommand(this.close); // 点击关闭命令
        }

        /// <summary>
        /// 失去焦点事件
        /// </summary>
        private void RaiseData()
        {
            this.m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            // The service rewrites derived fields of the DTO through the ref field after a general
            // input loses focus.
            service.updateVoteTotalNetInitialize(param, ref this._voteInputDTO);
            // The ref write raises no notification, so the view would show stale totals without
            // this line.
            RaisePropertyChanged("voteInputDTO");
            this.m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }

        /// <summary>
        /// 同意失去焦点事件
        /// </summary>
        private void RaiseAgreeData()
        {
            this.m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            // Recalculation for the agree inputs only; oppose, waiver and not-voted each have
            // their own handler.
            service.updateAgreeData(param, ref this._voteInputDTO);
            RaisePropertyChanged("voteInputDTO");
            this.m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }

        /// <summary>
        /// 反对失去焦点事件
        /// </summary>
        private void RaiseOpposeData()
        {
            this.m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            // Same pattern, limited to the oppose inputs.
            service.updateOpposeData(param, ref this._voteInputDTO);
            RaisePropertyChanged("voteInputDTO");
            this.m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }

        /// <summary>
        /// 弃权失去焦点事件
        /// </summary>
        private void RaiseWaiverData()
        {
            this.m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            // Same pattern, limited to the waiver inputs.
            service.updateWaiverData(param, ref this._voteInputDTO);
            RaisePropertyChanged("voteInputDTO");
            this.m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }

        /// <summary>
        /// 未投票失去焦点事件
        /// </summary>
        private void RaiseNotData()
        {
            this.m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            // Same pattern, limited to the not-voted inputs.
            service.updateNotData(param, ref this._voteInputDTO);
            RaisePropertyChanged("voteInputDTO");
            this.m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }


        /// <summary>
        /// 数据初始化
        /// </summary>
        public void Initializing(MTGProgressNetworkVoteParamDTO _param, ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalNetDTOList) 
        {
            this.m_Logger.Info("编辑录入-画面初期展示 开始");
            // Both fields must be set before the commands run; every command except close passes
            // them to the service.
            voteTotalList = voteTotalNetDTOList;
            param = _param;
            // By ref so the service can create or replace the DTO directly in the backing field.
            service.setVoteTotalNetInitialize(_param, ref this._voteInputDTO);
            // Tells the view to read the DTO the service just wrote, because the ref write raised
            // no change event.
            RaisePropertyChanged("voteInputDTO");
            this.m_Logger.Info("编辑录入-画面初期展示 结束");
        }

        /// <summary>
        /// 确认数据存储
        /// </summary>
        private void CommandData()
        {
            this.m_Logger.Info("编辑录入-确定存储数据 开始");
            // Any result other than 1 closes the window; on 1 the dialog stays open with the typed
            // values.
            if (service.setVoteTotalInputInfo(voteInputDTO, param) != 1)
            {
                // Confirm ends the chain here; no next dialog is opened.
                Utility.CloseWin(this);
            }
            this.m_Logger.Info("编辑录入-确定存储数据 结束");
        }

        /// <summary>
        /// 下一项录入
        /// </summary>
        private void NextData() 
        {
            #region

            this.m_Logger.Info("编辑录入-下一项录入 开始");
            // 验证用户是否输入数据
            int blim = 0;
            // All sixteen counts (agree, not-voted, oppose and waiver across the a_, b_,
            // net_min_holder_ and all_ rows) must be null or empty to prompt; any one value skips
            // the question.
            if (string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_agree_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.a_net_not_vote_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.b_net_not_vote_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_not_vote_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.a_net_oppose_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.b_net_oppose_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_oppose_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.a_net_waiver_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.b_net_waiver_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_waiver_cnt)
                && string.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.all_net_not_vote_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.all_net_oppose_cnt) 
                && string.IsNullOrEmpty(voteInputDTO.all_net_waiver_cnt)) {
                // The user must confirm an empty entry; Cancel returns before anything is saved.
                VOUI.Controls.MessageBoxResult msg = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0014"), VOUI.Controls.MessageBoxButton.OKCancel);
                // 用户点击取消
                if (msg.Equals(VOUI.Controls.MessageBoxResult.Cancel))
                {
                    return;
                }
                // Marks the confirmed empty entry for the service; blim stays 0 when values were
                // typed.
                blim = 1;
            }
            // The service saves and returns where to go next. Negative means stop here. At or past
            // the list count means finished. Otherwise the value is the next index. With five
            // motions, 5 finishes and 0 reopens the first.
            int result = service.setVoteTotalInputNextInfo(voteInputDTO, param, voteTotalList, blim);
            // 当错误时结束调用
            if (result < 0)
            {
                // On failure the dialog stays open so the values can be corrected.
                return;
            }
            // 大于列表总数说明结束
            if (result >= voteTotalList.Count) {
                // All motions have been entered: show the finished message and close instead of
                // chaining on.
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0011"));
                Utility.CloseWin(this);
                return;
            } 
            // The branch below uses the next motion's own type, not the top parent's type that
            // goes into param.motion_type.
            decimal? type = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).info.motion_type;
            // 重置param
            param.motion_id = voteTotalList[result].motion_id;
            // Father fields and motion_type are read from the topmost parent motion through
            // findTopParentMotion; name and number come from the motion itself.
            param.motion_father_name = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).findTopParentMotion().info.motion_name;
            param.motion_father_no = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).findTopParentMotion().info.motion_no;
            param.motion_name = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).info.motion_name;
            param.motion_no = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).info.motion_no;
            // The parent's type is stored as its string form.
            param.motion_type = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).findTopParentMotion().info.motion_type.ToString();
            // General or Special reopens a fresh entry dialog of this kind; Cumulative switches to
            // the cumulative dialog.
            if (type == (int)Constant.MotionType.General || type == (int)Constant.MotionType.Special)
            {
                // The cast relies on the view creating this view model as its DataContext;
                // Initializing must run before ShowDialog.
                window = new VoteTotalNetInput();
                ((VoteTotalNetInputViewModel)window.DataContext).Initializing(param, voteTotalList);
            }
            else if (type == (int)Constant.MotionType.Cumulative)
            {
                // The cumulative view model receives the same param and list, so the chain
                // continues across both dialog kinds.
                window = new VoteTotalNetAccumulative();
                ((VoteTotalNetAccumulativeViewModel)window.DataContext).Initializing(param, voteTotalList);
            }
            this.m_Logger.Info("编辑录入-下一项录入 结束");
            // Closes this dialog before showing the next, so only one entry dialog is open at a
            // time.
            Utility.CloseWin(this);
            // The owner is the window active after this dialog closed; SingleOrDefault gives null
            // if none is active.
            window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // Blocks until the next dialog, and any dialog it chains to, has closed.
            window.ShowDialog();
            #endregion
        }
        
       
        /// <summary>
        /// 关闭
        /// </summary>
        private void close()
        {
            this.m_Logger.Info("编辑录入-关闭 开始");
            // Closes without calling the service, so values not yet saved are dropped.
            Utility.CloseWin(this);
            this.m_Logger.Info("编辑录入-关闭 结束");
        }
        
    }
}
