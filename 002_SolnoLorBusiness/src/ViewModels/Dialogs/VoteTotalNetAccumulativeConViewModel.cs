/*
 * Dialog view model for entering network vote totals for one motion and stepping through a shared
 * list of motions. Initializing keeps the parameter DTO and the list and lets the service fill the
 * bound DTO; the focus-loss commands ask the service to recompute dependent fields. The confirm
 * command saves and closes. The next command saves, points param at the motion whose index the
 * service returns, opens the input window for that motion's type, and closes this one.
 */
using System.Collections.ObjectModel;
using Prism.Commands;
using System.Windows;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Properties;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 网络投票总计编辑和录入
    /// </summary>
    public class VoteTotalNetAccumulativeConViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the dialog that NextData opens for the next motion.
        /// </summary>
        private Window window;

        /// <summary>
        /// 页面参数
        /// </summary>
        public MTGProgressNetworkVoteParamDTO param;

        /// <summary>
        /// 画面DTO
        /// </summary>
        private VoteTotalNetAccumulativeDTO _voteInputDTO;
        public VoteTotalNetAccumulativeDTO voteInputDTO
        {
            get { return _voteInputDTO; }
            set { SetProperty(ref _voteInputDTO, value); }
        }

        /// <summary>
        /// 页面总票数DTO
        /// </summary>
        private ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalList;

        /// <summary>
        /// 页面确认Command
        /// </summary>
        public DelegateCommand affirmCommand { get; private set; }
        /// <summary>
        /// 关闭窗口Command
        /// </summary>
        public DelegateCommand closeCmd { get; private set; }
        /// <summary>
        /// ohter输入后的非焦点事件
        /// </summary>
        public DelegateCommand loseFocusRefresh { get; private set; }
        /// <summary>
        /// 赞成输入后的非焦点刷新事件
        /// </summary>
        public DelegateCommand loseFocusAgreeRefresh { get; private set; }
        /// <summary>
        /// 下一项录入Command
        /// </summary>
        public DelegateCommand NextDataCommand { get; private set; }

        /// <summary>
        /// Created here, so each dialog has its own service instance.
        /// </summary>
        private VoteTotalNetAccumulativeService service = new VoteTotalNetAccumulativeService();

        /// <summary>
        /// 构造函数
        /// </summary>
        public VoteTotalNetAccumulativeConViewModel()
        {

            affirmCommand = new DelegateCommand(this.CommandData);
            loseFocusRefresh = new DelegateCommand(this.RaiseData);
            NextDataCommand = new DelegateCommand(this.NextData);
            loseFocusAgreeRefresh = new DelegateCommand(this.RaiseAgreeData);

            closeCmd = new DelegateCommand(this.close);

        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="_param">页面参数DTO</param>
        /// <param name="voteTotalNetDTOList">页面总票数DTO</param>
        public void Initializing(MTGProgressNetworkVoteParamDTO _param, ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalNetDTOList)
        {

            param = _param;
            // The list is kept by reference, so every window in the chain shares the same list and
            // looks up motions in it by index.
            voteTotalList = voteTotalNetDTOList;
            service.setVoteTotalNetInitialize(_param, ref _voteInputDTO);
            RaisePropertyChanged("voteInputDTO");
        }

        /// <summary>
        /// 数据编辑显示刷新方法
        /// </summary>
        void RaiseData()
        {

            m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            //更新其他项目方法
            service.updateVoteTotalNetInitialize(param, ref _voteInputDTO);
            // The service changes _voteInputDTO by reference, so the binding is refreshed by hand.
            RaisePropertyChanged("voteInputDTO");
            m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }

        void RaiseAgreeData()
        {
            m_Logger.Info("编辑录入-鼠标是去焦点 开始");
            // Same refresh as RaiseData, but done through updateAgreeData; this command is bound
            // to focus loss on an agree field.
            service.updateAgreeData(param, ref _voteInputDTO);
            RaisePropertyChanged("voteInputDTO");
            m_Logger.Info("编辑录入-鼠标是去焦点 结束");
        }

        /// <summary>
        /// 数据编辑命令
        /// </summary>
        void CommandData()
        {

            m_Logger.Info("编辑录入-点击确认数据存储 开始");
            // A return value of 1 keeps the dialog open; any other value closes it.
            if (service.setVoteTotalInputInfo(voteInputDTO, param) != 1)
                Utility.CloseWin(this);
            m_Logger.Info("编辑录入-点击确认数据存储 结束");
        }

        /// <summary>
        /// 关闭窗口的方法
        /// </summary>
        void close()
        {
            m_Logger.Info("编辑录入-点击关闭 开始");
            Utility.CloseWin(this);
            m_Logger.Info("编辑录入-点击关闭 结束");
        }

        /// <summary>
        /// 下一项录入方法
        /// </summary>
        void NextData()
        {
            m_Logger.Info("编辑录入-点击下一项录入 开始");
            //是否将插入值都保存下来
            int isSaveFlag = 0;
            //判断是否将插入值都保存下来
            if (string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) && string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.net_min_holder_agree_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.a_net_not_vote_cnt) && string.IsNullOrEmpty(voteInputDTO.b_net_not_vote_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.net_min_holder_not_vote_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.a_net_oppose_cnt) && string.IsNullOrEmpty(voteInputDTO.b_net_oppose_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.net_min_holder_oppose_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.a_net_waiver_cnt) && string.IsNullOrEmpty(voteInputDTO.b_net_waiver_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.net_min_holder_waiver_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt) &&
                         string.IsNullOrEmpty(voteInputDTO.all_net_not_vote_cnt)
                         && string.IsNullOrEmpty(voteInputDTO.all_net_oppose_cnt) &&
                         string.IsNullOrEmpty(voteInputDTO.all_net_waiver_cnt))
            {
                // Reached only when all sixteen count fields are empty. Choosing OK stays on this
                // motion; Cancel goes on with isSaveFlag set to 1, which is then passed to the
                // service.
                MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0014"), MessageBoxButton.OKCancel, "温馨提示", "确认", "取消", "是", "否");

                if (result.Equals(MessageBoxResult.OK))
                {
                    return;
                }
                isSaveFlag = 1;
            }

            //存储录入数据和重新初始化下一项的方法
            int flag = service.setVoteTotalInputNextInfo(voteInputDTO, param, voteTotalList, isSaveFlag);
            //如果-1就返回本页面
            if (flag < 0)
                return;
            //判断议案号是否为最后一项
            if (flag >= voteTotalList.Count)
            {
                // The service returns the index of the next motion in voteTotalList, or a negative
                // value to stay on this one. An index at or past the end means no motion is left:
                // with 5 entries, a value of 5 shows I0011 and closes, while 2 moves on to
                // voteTotalList[2].
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0011"), MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                Utility.CloseWin(this);
                return;
            }

            //加载窗口
            decimal motionType = Context.rootNodeMotion.findNodeById(voteTotalList[flag].motion_id).info.motion_type;
            // param is changed in place and handed to the next window. It carries the next
            // motion's id, name and number, the name and number of its top parent, and the
            // parent's motion_type as a string; the window choice below uses the node's own type,
            // read just above.
            param.motion_id = voteTotalList[flag].motion_id;
            param.motion_father_name = Context.rootNodeMotion.findNodeById(voteTotalList[flag].motion_id).findTopParentMotion().info.motion_name;
            param.motion_father_no = Context.rootNodeMotion.findNodeById(voteTotalList[flag].motion_id).findTopParentMotion().info.motion_no;
            param.motion_name = Context.rootNodeMotion.findNodeById(voteTotalList[flag].motion_id).info.motion_name;
            param.motion_no = Context.rootNodeMotion.findNodeById(voteTotalList[flag].motion_id).info.motion_no;
            param.motion_type = Context.rootNodeMotion.findNodeById(voteTotalList[flag].motion_id).findTopParentMotion().info.motion_type.ToString();
            // General and Special motions open VoteTotalNetInputCon; Cumulative motions open
            // another instance of this dialog with the same param and list.
            if (motionType == (int)Constant.MotionType.General || motionType == (int)Constant.MotionType.Special)
            {
                window = new VoteTotalNetInputCon();
                ((VoteTotalNetInputConViewModel)window.DataContext).Initializing(param, voteTotalList);
            }
            else if (motionType == (int)Constant.MotionType.Cumulative)
            {
                window = new VoteTotalNetAccumulativeCon();
                ((VoteTotalNetAccumulativeConViewModel)window.DataContext).Initializing(param, voteTotalList);
            }

            m_Logger.Info("编辑录入-点击下一项录入 结束");
            //关闭这次窗口，加载下次窗口
            Utility.CloseWin(this);
            // This window closes before the next one opens. The new window's owner is the single
            // active window, or none when no window is active. ShowDialog blocks here until the
            // next dialog closes, so a long run of motions nests these calls.
            window.Owner = System.Linq.Enumerable.SingleOrDefault<Window>(System.Linq.Enumerable.OfType<Window>(Application.Current.Windows), (Window x) => x.IsActive);
            window.ShowDialog();
        }
    }
}
