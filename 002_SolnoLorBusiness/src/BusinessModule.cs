/*
 * Sets up a Prism module that wires the business views into the shell when the module loads.
 * Initialize first calls SetContext, then gives four named regions their default views through the
 * region manager, and then registers the views as navigation targets in the Unity container so
 * later navigation requests can resolve them. Both services arrive through the constructor and are
 * kept in fields for Initialize.
 */
using log4net;
using Unity;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using SolnoLor.Business.Views;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.Views.Home;
using SolnoLor.Business.Views.MTGInfo;
using SolnoLor.Business.Views.MTGProgress;
using SolnoLor.Business.Views.Test;

namespace SolnoLor.Business
{
    public class BusinessModule : IModule
    {
        /// <summary>
        /// One static logger is shared by all instances and named after this class.
        /// </summary>
        private static readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        private IRegionManager _regionManager;
        private IUnityContainer _container;

        /// <summary>
        /// The first parameter is typed as the concrete RegionManager class, so the container must
        /// be able to supply that class here.
        /// </summary>
        public BusinessModule(RegionManager regionManager, IUnityContainer container)
        {
            _regionManager = regionManager;
            _container = container;
        }

        public void Initialize()
        {
            this.SetContext();
            // Register views.
            _regionManager.RegisterViewWithRegion("TopPanelRegion", typeof(TopPanelView));

            // View discovery creates each of these views when its named region appears in the UI,
            // not at this call.
            _regionManager.RegisterViewWithRegion("MTGInfoViewRegion", typeof(MTGInfoBasicInfo));
            _regionManager.RegisterViewWithRegion("MTGProgressViewRegion", typeof(MTGProgressLiveSign));
            // SplashScreen is also registered for navigation below, so the content region can be
            // navigated back to it by name.
            _regionManager.RegisterViewWithRegion("ContentRegion",typeof(SplashScreen));
            m_Logger.Info("默认分区视图载入完成");
            // Each registration keys the view under its class name by default, so a navigation
            // request naming a view not listed here cannot be resolved.
            _container.RegisterTypeForNavigation<SplashScreen>();
            _container.RegisterTypeForNavigation<HomeIndex>();
            _container.RegisterTypeForNavigation<HomeIndexNot>();

            _container.RegisterTypeForNavigation<MeetingLoadingScreen>();

            _container.RegisterTypeForNavigation<MTGInfoContainer>();
            _container.RegisterTypeForNavigation<MTGInfoBasicInfo>();
            _container.RegisterTypeForNavigation<MTGInfoRosterImport>();
            _container.RegisterTypeForNavigation<MTGInfoMotionInfo>();

            _container.RegisterTypeForNavigation<MTGInfoAttendRegisterFinish>();
            _container.RegisterTypeForNavigation<MTGInfoAttendRegisterNot>();

            _container.RegisterTypeForNavigation<MTGProgressContainer>();
            _container.RegisterTypeForNavigation<MTGProgressLiveSign>();
            _container.RegisterTypeForNavigation<MTGProgressMeetingResult>();
            _container.RegisterTypeForNavigation<MTGProgressNetworkVote>();


            _container.RegisterTypeForNavigation<TestContainer>();
            _container.RegisterTypeForNavigation<LookOpenWord>();
            _container.RegisterTypeForNavigation<AgainImportRoster>();
            _container.RegisterTypeForNavigation<DownloadUpdate>();

            _container.RegisterTypeForNavigation<NetDetailImport>();
            _container.RegisterTypeForNavigation<VoteTotalNetInputCon>();

            _container.RegisterTypeForNavigation<MTGInfoAfterImport>();
            _container.RegisterTypeForNavigation<MTGProgressVoteInput>();

            _container.RegisterTypeForNavigation<AddMandatary>();
            _container.RegisterTypeForNavigation<ChoiceHolder>();

            _container.RegisterTypeForNavigation<MTGProgressVoteMenu>();

            m_Logger.Info("框架_导航序列载入完成");
        }

        private void SetContext()
        {

        }

    }
}
