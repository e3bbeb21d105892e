/*
 * Drives a dialog in which a user settles rows that hold two voting channels by setting each row's
 * code to "0" (on-site prevails), "1" (network prevails) or "2" (void ballot). Construction loads
 * the rows from the service, makes the first row the detail and subscribes to a warning event.
 * Picking a grid row sets the detail, and a choice on the detail is copied to every row with the
 * same holder name and certificate id. Each choice, single or bulk, ends in a check that publishes
 * the whole list once no row's code is null.
 */
using Microsoft.Practices.ObjectBuilder2;
using Unity;
using Prism.Commands;
using System.Linq;
using System.Windows.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Converters.Framework;
using System.Collections.ObjectModel;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    internal class VotingChannelsConflictChooseMainViewModel : ViewModelBase
    {

        public bool KeepAlive => true;
        private VotingChannelsConflictChooseMainService service = new VotingChannelsConflictChooseMainService();
        private ObservableCollection<VotingChannelsConflictChooseMainDTO> _votingChannelsConflictChooseList;
        private VotingChannelsConflictChooseMainDTO _votingChannelsConflictChooseDetail;
        public ObservableCollection<VotingChannelsConflictChooseMainDTO> votingChannelsConflictChooseList
        {
            get
            {
                return this._votingChannelsConflictChooseList;
            }
            set
            {
                // RaisePropertyChanged fires even when SetProperty saw the same reference and
                // stayed silent.
                SetProperty<ObservableCollection<VotingChannelsConflictChooseMainDTO>>(ref this._votingChannelsConflictChooseList, value);
                RaisePropertyChanged("votingChannelsConflictChooseList");
            }
        }
        public VotingChannelsConflictChooseMainDTO votingChannelsConflictChooseDetail
        {
            get
            {
                return this._votingChannelsConflictChooseDetail;
            }
            set
            {
                SetProperty<VotingChannelsConflictChooseMainDTO>(ref this._votingChannelsConflictChooseDetail, value);
                // Copies the new detail's code and label to each row with the same holder name and
                // certificate id, and clears every row's warning. On an empty list the lambda
                // never runs, so the null detail set at load does not reach value.holder_name.
                this.votingChannelsConflictChooseList.ForEach(o =>
                {
                    o.if_live_net = o.holder_name == value.holder_name && o.certificate_id == value.certificate_id ? value.if_live_net : o.if_live_net;
                    o.if_live_net_str = o.holder_name == value.holder_name && o.certificate_id == value.certificate_id ? getstr(value.if_live_net) : o.if_live_net_str;
                    o.WarningFalg = false;
                });
                RaisePropertyChanged("votingChannelsConflictChooseList");
                RaisePropertyChanged("votingChannelsConflictChooseDetail");
            }
        }
        private string getstr(string if_live_net)
        {
            // Maps a choice code to its display label; for example "1" gives the network label,
            // while null or any other code gives "未设置" (not set).
            string str = "";
            switch (if_live_net)
            {
                case "0":
                    str = "以现场为准";
                    break;
                case "1":
                    str = "以网络为准";
                    break;
                case "2":
                    str = "废弃票";
                    break;
                default:
                    str = "未设置";
                    break;

            }
            return str;
        }
        /// <summary>
        /// Row count as text, taken once at load.
        /// </summary>
        public string ListCount { get; set; }
        private bool _isNull = false;
        public bool isNull
        {
            get { return _isNull; }
            set
            {
                // Set true only when the loaded list is empty; nothing here resets it to false.
                SetProperty(ref this._isNull, value);
            }
        }

        public DelegateCommand<DataGrid> SelectionChangedCommand { get; private set; }
        public DelegateCommand<string> ChooseCommand { get; private set; }
        public DelegateCommand AllLiveCommand { get; private set; }
        public DelegateCommand AllNetCommand { get; private set; }
        public DelegateCommand AllAbnCommand { get; private set; }
        public VotingChannelsConflictChooseMainViewModel()
        {
            VotingChannelsConflictChooseMainInitializing();

        }
        private void VotingChannelsConflictChooseMainInitializing()
        {
           
            // The list must be loaded before the detail is assigned, because the detail setter
            // walks the list.
            votingChannelsConflictChooseList = service.getVotingChannelsConflictChooseListFromDB();
            ListCount = votingChannelsConflictChooseList.Count.ToString();
            if (ListCount == "0")
            {
                isNull = true;
            }
            votingChannelsConflictChooseDetail = votingChannelsConflictChooseList.FirstOrDefault();
            SelectionChangedCommand = new DelegateCommand<DataGrid>(ShowDetailEvent);
            AllLiveCommand = new DelegateCommand(AllLiveEvent);
            AllNetCommand = new DelegateCommand(AllNetEvent);
            AllAbnCommand = new DelegateCommand(AllAbnEvent);
            ChooseCommand = new DelegateCommand<string>(ChooseEvent);
            // Warnings come only from this event; no command here raises them.
            EventAggregator.GetEvent<IsListHasInvalidItemEvent>().Subscribe(InvalidReceivedEvent);
        }
        private void InvalidReceivedEvent(bool obj)
        {
            // A false message does nothing; a true one marks only the rows whose code is still
            // null.
            if (obj)
            {
               
                if (!votingChannelsConflictChooseList.All(x => x.if_live_net != null))
                {
                    votingChannelsConflictChooseList.ForEach(x =>
                    {
                        // The OR keeps a warning already set on a row instead of clearing it.
                        x.WarningFalg = x.if_live_net == null || x.WarningFalg;
                    });
                }
            }
        }

    

        private void ChooseEvent(string _btn)
        {
            // _btn carries the choice code from the view, and a null parameter is ignored.
            if (_btn != null)
            {
                votingChannelsConflictChooseDetail.if_live_net = _btn;
                votingChannelsConflictChooseDetail.if_live_net_str = getstr(_btn);
                votingChannelsConflictChooseList.ForEach(o =>
                {
                    // Copies the detail's choice to every row sharing its holder name and
                    // certificate id; the detail itself matches its own pair.
                    o.if_live_net = o.holder_name == votingChannelsConflictChooseDetail.holder_name && o.certificate_id == votingChannelsConflictChooseDetail.certificate_id ? votingChannelsConflictChooseDetail.if_live_net : o.if_live_net;
                    o.if_live_net_str = o.holder_name == votingChannelsConflictChooseDetail.holder_name && o.certificate_id == votingChannelsConflictChooseDetail.certificate_id ? getstr(votingChannelsConflictChooseDetail.if_live_net) : o.if_live_net_str;
                    o.WarningFalg = false;
                });
                RaisePropertyChanged("votingChannelsConflictChooseList");
                // Runs after the copy so the completeness check sees the updated rows.
                IsvotingChannelsConflictChooseAllSelected();
            }
        }

        private void AllLiveEvent()
        {
            // Sets every row to "0". For example, with three rows, all three get "0" and the
            // on-site label, and the check below then publishes because no code is null.
            votingChannelsConflictChooseList.ForEach(x => { x.if_live_net = "0"; x.if_live_net_str = "以现场为准"; });
            // The detail is set apart from the list, so its code is "0" even if it is not one of
            // the rows.
            votingChannelsConflictChooseDetail.if_live_net = "0";
            IsvotingChannelsConflictChooseAllSelected();

        }
        private void AllNetEvent()
        {
            // Same as the on-site action, with code "1" and the network label.
            votingChannelsConflictChooseList.ForEach(x => { x.if_live_net = "1"; x.if_live_net_str = "以网络为准"; });
            votingChannelsConflictChooseDetail.if_live_net = "1";
            IsvotingChannelsConflictChooseAllSelected();

        }
        private void AllAbnEvent()
        {
            // Same as the on-site action, with code "2" and the void-ballot label.
            votingChannelsConflictChooseList.ForEach(x => { x.if_live_net = "2"; x.if_live_net_str = "废弃票"; });
            votingChannelsConflictChooseDetail.if_live_net = "2";
            IsvotingChannelsConflictChooseAllSelected();
        }


        /// Parmeter: DataGrid
        /// Display AgpVotingConflictChoose User Control from selected DataGrid row
        /// 
        private void ShowDetailEvent(DataGrid dgList)
        {
            // A grid with no selection leaves the current detail as it is.
            if (dgList.SelectedItem == null)
                return;
            // The detail is looked up by name and certificate pair rather than taken from the
            // clicked object, so with duplicate pairs it becomes the first matching row.
            string sHolder_name = (dgList.SelectedItem as VotingChannelsConflictChooseMainDTO).holder_name;
            string sCertificate_id = (dgList.SelectedItem as VotingChannelsConflictChooseMainDTO).certificate_id;
            // FirstOrDefault takes the first row that shares the name and certificate, and returns
            // null if none match.
            votingChannelsConflictChooseDetail = votingChannelsConflictChooseList.FirstOrDefault(x=>x.holder_name==sHolder_name
            && x.certificate_id==sCertificate_id);
        }


        /// 选择了某一行之后的事件
        /// 此事件用于判断是否所有未决议案已经处理完全，处理完毕之后激活决议案页面进行后续步骤
        private void IsvotingChannelsConflictChooseAllSelected()
        {
            // All returns true on an empty list, so an empty list is also published.
            if (votingChannelsConflictChooseList.All(x => x.if_live_net != null))
            {
                EventAggregator.GetEvent<IsvotingChannelsConflictChooseAllSelectedEvent>().Publish(votingChannelsConflictChooseList);
            }
        }
    }
}
