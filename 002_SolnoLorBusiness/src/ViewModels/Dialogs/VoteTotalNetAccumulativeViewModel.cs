/*
 * Runs the dialog for entering network vote counts on a cumulative-type motion, one motion at a
 * time. Initializing must run first. It stores the shared parameter object and the full vote list,
 * and asks VoteTotalNetAccumulativeService to fill voteInputDTO. The lost-focus commands let the
 * service recompute that DTO in place and then refresh the view. The confirm command saves through
 * the service and can close the window. The next-item command saves, picks the next motion in the
 * list, rewrites param for it and opens the dialog that fits that motion's type. The same param
 * and list instances pass from dialog to dialog along the chain.
 */
using System;
using System.Windows;
using System.Linq;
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
    /// m_Logger is not declared here; it comes from ViewModelBase.
    /// </summary>
    class VoteTotalNetAccumulativeViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the dialog for the next motion; only NextData sets it.
        /// </summary>
        private Window window;

        /// <summary>
        /// NextData overwrites the motion fields of this object in place and hands the same
        /// instance to the next dialog, so every dialog in one chain edits one object.
        /// </summary>
        public MTGProgressNetworkVoteParamDTO param;

        private VoteTotalNetAccumulativeDTO _voteInputDTO;
        /// <summary>
        /// The setter raises change notification through SetProperty, but the service calls below
        /// write the backing field by ref and so bypass it.
        /// </summary>
        public VoteTotalNetAccumulativeDTO voteInputDTO
        {
            get { return _voteInputDTO; }
            set { SetProperty(ref _voteInputDTO, value); }
        }

        // 点击确认命令
        public DelegateCommand affirmCommand { get; private set; }

        // 应对鼠标去焦点刷新
        public DelegateCommand loseFocusRefresh { get; private set; }

        // 下一项录入
        public DelegateCommand NextDataCommand { get; private set; }

        // 鼠标去焦点刷新
        public DelegateCommand loseFocusAgreeRefresh { get; private set; }

        // 窗口关闭
        public DelegateCommand closeCmd { get; private set; }

        // Service
        VoteTotalNetAccumulativeService service = new VoteTotalNetAccumulativeService();

        /// <summary>
        /// The full list of motions being stepped through; the int returned by the service in
        /// NextData indexes into it.
        /// </summary>
        private ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalList;

        public VoteTotalNetAccumulativeViewModel()
        {
            this.affirmCommand = new DelegateCommand(this.CommandData); // 点击确认数据存储
            this.loseFocusRefresh = new DelegateCommand(this.RaiseData); // 应对去焦点刷新
            this.NextDataCommand = new DelegateCommand(this.NextData); // 下一项录入
            this.loseFocusAgreeRefresh = new DelegateCommand(this.RaiseAgreeData); // 鼠标去焦点刷新
            this.closeCmd = new DelegateCommand(this.close); // 点击关闭命令
        }

        /// <summary>
        /// 网络投票票数统计-自动计算录入初始化
        /// </summary>
        public void Initializing(MTGProgressNetworkVoteParamDTO _param, ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalNetDTOList)
        {
            // The service calls in every command except close use both fields, so this method must
            // run before the dialog takes input.
            param = _param;
            voteTotalList = voteTotalNetDTOList;
            // Passing by ref lets the service fill or replace the DTO instance directly in the
            // backing field.
            service.setVoteTotalNetInitialize(param, ref this._voteInputDTO);
            // Needed because the ref write raises no notification; without it the bindings would
            // keep showing the old values.
            RaisePropertyChanged("voteInputDTO");
        }

        /// <summary>
        /// 失去焦点事件
        /// </summary>
        private void RaiseData()
        {
            this.m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            // The service recalculates derived counts in the DTO after an input loses focus, and
            // the next line pushes the result to the view.
            service.updateVoteTotalNetInitialize(param, ref this._voteInputDTO);
            RaisePropertyChanged("voteInputDTO");
            this.m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }

        /// <summary>
        /// 同意，反对，弃权失去焦点事件
        /// </summary>
        private void RaiseAgreeData()
        {
            this.m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            // This view model has this one command for the agree, oppose and waiver inputs
            // together, and calls only updateAgreeData for them.
            service.updateAgreeData(param, ref this._voteInputDTO);
            RaisePropertyChanged("voteInputDTO");
            this.m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }

        /// <summary>
        /// 确认数据存储
        /// </summary>
        private void CommandData() 
        {
            this.m_Logger.Info("编辑录入-点击确认数据存储 开始");
            // The window closes on any return other than 1; when the service returns 1 it stays
            // open with the entered values intact.
            if (service.setVoteTotalInputInfo(voteInputDTO, param) != 1)
            {
                Utility.CloseWin(this);
            }
            this.m_Logger.Info("编辑录入-点击确认数据存储 结束");
        }

        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        private void close()
        {
            this.m_Logger.Info("编辑录入-点击关闭 开始");
            // Closes without calling the service, so nothing is saved on this path.
            Utility.CloseWin(this);
            this.m_Logger.Info("编辑录入-点击关闭 结束");
        }

        /// <summary>
        /// 下一项录入
        /// </summary>
        private void NextData()
        {
            #region

            this.m_Logger.Info("编辑录入-点击下一项录入 开始");
            // 验证用户是否输入数据
            int blim = 0;
            // The prompt appears only when all sixteen count fields are null or empty: agree,
            // not-voted, oppose and waiver for the a_, b_, net_min_holder_ and all_ rows. One
            // filled field skips it.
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
                && string.IsNullOrEmpty(voteInputDTO.all_net_waiver_cnt))
            {
                // Asks whether to go on with nothing entered; Cancel returns at once, so nothing
                // is saved and the dialog stays open.
                VOUI.Controls.MessageBoxResult msg = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0014"), VOUI.Controls.MessageBoxButton.OKCancel);
                // 用户点击取消
                if (msg.Equals(VOUI.Controls.MessageBoxResult.Cancel))
                {
                    return;
                }
                // blim = 1 tells the service that the user confirmed the empty entry; otherwise it
                // stays 0.
                blim = 1;
            }
            // The result decides the path. A negative value stops here with the dialog open. A
            // value at or past the list size ends the chain. Any other value is the index of the
            // next motion. With three motions, 3 ends the chain and 1 opens the second motion.
            int result = service.setVoteTotalInputNextInfo(voteInputDTO, param, voteTotalList, blim);
            // 当错误时结束调用
            if (result < 0)
            {
                return;
            }
            // 大于列表总数说明结束
            if (result >= voteTotalList.Count)
            {
                // Every motion has been handled: show the finished message and close without
                // opening another dialog.
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0011"));
                Utility.CloseWin(this);
                return;
            }
            // The dialog is chosen by the motion's own type, while param.motion_type below is
            // taken from its top parent motion.
            decimal? type = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).info.motion_type;
            // 重置param
            param.motion_id = voteTotalList[result].motion_id;
            // Father name and number come from the topmost motion above the next item, found
            // through findTopParentMotion.
            param.motion_father_name = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).findTopParentMotion().info.motion_name;
            param.motion_father_no = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).findTopParentMotion().info.motion_no;
            param.motion_name = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).info.motion_name;
            param.motion_no = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).info.motion_no;
            // The top parent's type is stored as text through ToString.
            param.motion_type = Context.rootNodeMotion.findNodeById(voteTotalList[result].motion_id).findTopParentMotion().info.motion_type.ToString();
            // General and Special motions go to the plain entry dialog; Cumulative opens a fresh
            // instance of this dialog.
            if (type == (int)Constant.MotionType.General || type == (int)Constant.MotionType.Special)
            {
                // The view supplies its own view model as DataContext; the cast relies on that
                // type, and Initializing must run before ShowDialog.
                window = new VoteTotalNetInput();
                ((VoteTotalNetInputViewModel)window.DataContext).Initializing(param, voteTotalList);
            }
            else if (type == (int)Constant.MotionType.Cumulative)
            {
                window = new Views.Dialogs.VoteTotalNetAccumulative();
                ((VoteTotalNetAccumulativeViewModel)window.DataContext).Initializing(param, voteTotalList);
            }
            this.m_Logger.Info("编辑录入-点击下一项录入 结束");
            // This dialog closes before the next one opens, so the chain keeps only one entry
            // dialog up at a time.
            Utility.CloseWin(this);
            // The owner is whichever window is active after this one has closed, or null if none
            // is active.
            window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // ShowDialog blocks until the next dialog closes, and that dialog may chain on in the
            // same way.
            window.ShowDialog();
            #endregion
        }
    }
}
