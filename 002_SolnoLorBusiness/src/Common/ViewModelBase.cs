/*
 * Abstract base for Prism view models: on construction it pulls the Unity container, region
 * manager and event aggregator from the global service locator and exposes them as read-only
 * properties. Extending BindableBase gives derived classes property-change notification, and as an
 * IRegionMemberLifetime it tells Prism not to keep its views alive.
 */
using System.Linq;
using Prism.Mvvm;
using Prism.Regions;
using Unity;
using Prism.Events;
using CommonServiceLocator;
using log4net;

namespace SolnoLor.Business.Common
{
    /// <summary>
    /// ViewModelBase类中注入了UnityContainer，RegionManager和EventAggregator容器对象
    /// </summary>
    public abstract class ViewModelBase : BindableBase, IRegionMemberLifetime
    {
        /// <summary>
        /// Each subclass logs under the logger obtained for BusinessModule, not under its own type.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        public ViewModelBase()
        {
            // ServiceLocator.Current has to be configured before any derived view model is
            // constructed, because all three services are fetched here.
            this.Container = ServiceLocator.Current.GetInstance<IUnityContainer>();
            this.RegionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
        }

        /// <summary>
        /// The <see cref="Container" /> property's name.
        /// </summary>      
        #region Container

        private IUnityContainer unityContainer;

        public IUnityContainer Container
        {
            get
            {
                return unityContainer;
            }
            private set
            {
                // The setters are private and only the constructor calls them, so the services
                // stay fixed for the object's lifetime.
                SetProperty(ref unityContainer, value, "Container");
            }
        }

        #endregion


        /// <summary>
        /// The <see cref="RegionManager" /> property's name.
        /// </summary>      
        #region RegionManager

        private IRegionManager regionManager;

        public IRegionManager RegionManager
        {
            get
            {
                return regionManager;
            }
            private set
            {
                SetProperty(ref regionManager, value, "RegionManager");
            }
        }

        #endregion


        /// <summary>
        /// The <see cref="EventAggregator" /> property's name.
        /// </summary>      
        #region EventAggregator

        private IEventAggregator eventAggregator;

        public IEventAggregator EventAggregator
        {
            get
            {
                return eventAggregator;
            }
            private set
            {
                SetProperty(ref eventAggregator, value, "EventAggregator");
            }
        }

        #endregion


        /// <summary>
        /// whether cache every visited viewItems, or reload the viewItem when user re-visit it.
        /// extends from IRegionMemberLifetime
        /// </summary>
        public bool KeepAlive
        {
            // Returning false lets Prism remove the view from its region once deactivated, so
            // revisiting it builds a fresh view model.
            get { return false; }
        }
    }
}
