using Prism.Events;
using System.Collections.ObjectModel;
using SolnoLor.Business.DTO.Dialogs;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// The conflict list after a selection change, to check that every conflict has a choice.
    /// </summary>
    public class IsvotingChannelsConflictChooseAllSelectedEvent : PubSubEvent<ObservableCollection<VotingChannelsConflictChooseMainDTO>>
    {
    }
}
