// Stand-in for Prism 6 (Prism.Wpf), not served by NuGet here.
using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using Unity;

namespace Prism.Regions
{
    /// <summary>
    /// Regions by name, the views registered with them, and navigation between views. Views come
    /// from the Unity container (ServiceLocator.Current). The state is shared by all instances, as
    /// Prism keeps it in application-wide services: a RegionManager that Unity builds for a module
    /// reaches the same regions as the one the view models get.
    /// Nothing here touches WPF until a region exists (see RegionHost).
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<string, Region> regions = new Dictionary<string, Region>();
        private static readonly Dictionary<string, List<Type>> registeredViews = new Dictionary<string, List<Type>>();
        private static readonly Dictionary<string, string> pendingNavigation = new Dictionary<string, string>();

        /// <summary>
        /// XAML: prism:RegionManager.RegionName="ContentRegion" on a ContentControl.
        /// </summary>
        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionHost.RegionNameProperty, regionName);
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionHost.RegionNameProperty);
        }

        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            Region region;
            lock (sync)
            {
                List<Type> types;
                if (!registeredViews.TryGetValue(regionName, out types))
                {
                    types = new List<Type>();
                    registeredViews[regionName] = types;
                }
                types.Add(viewType);
                regions.TryGetValue(regionName, out region);
            }
            if (region != null)
            {
                Add(region, viewType);
            }
        }

        /// <summary>
        /// A request for a region that does not exist yet is kept (the last one per region) and
        /// carried out when the region appears.
        /// </summary>
        public void RequestNavigate(string regionName, string target)
        {
            Region region;
            lock (sync)
            {
                if (!regions.TryGetValue(regionName, out region))
                {
                    pendingNavigation[regionName] = target;
                    return;
                }
            }
            Navigate(region, target);
        }

        public void RequestNavigate(string regionName, Uri target)
        {
            RequestNavigate(regionName, target.OriginalString);
        }

        /// <summary>
        /// Called by RegionHost when a control becomes the region of that name (a new one replaces
        /// an old one of the same name): shows the registered views, then any pending navigation.
        /// </summary>
        internal static void AddRegion(string regionName, IRegionTarget target)
        {
            Region region = new Region(target);
            List<Type> types;
            string pending;
            lock (sync)
            {
                regions[regionName] = region;
                types = registeredViews.TryGetValue(regionName, out types) ? new List<Type>(types) : new List<Type>();
                if (pendingNavigation.TryGetValue(regionName, out pending))
                {
                    pendingNavigation.Remove(regionName);
                }
            }
            foreach (Type viewType in types)
            {
                Add(region, viewType);
            }
            if (pending != null)
            {
                Navigate(region, pending);
            }
        }

        private static IUnityContainer Container
        {
            get { return ServiceLocator.Current.GetInstance<IUnityContainer>(); }
        }

        /// <summary>
        /// A registered view is shown if the region is empty, else kept in it for navigation.
        /// </summary>
        private static void Add(Region region, Type viewType)
        {
            object view = Container.Resolve(viewType, null);
            if (region.Current == null)
            {
                region.Show(viewType.Name, view);
            }
            else
            {
                region.Kept[viewType.Name] = view;
            }
        }

        /// <summary>
        /// The view already shown under that name stays; else a kept one is reused or a new one is
        /// resolved by name (RegisterTypeForNavigation). The old view is kept unless its
        /// IRegionMemberLifetime (on the view or its DataContext) says KeepAlive false.
        /// </summary>
        private static void Navigate(Region region, string target)
        {
            if (region.Current != null && region.CurrentName == target)
            {
                return;
            }
            object view;
            if (region.Kept.TryGetValue(target, out view))
            {
                region.Kept.Remove(target);
            }
            else
            {
                view = Container.Resolve(typeof(object), target);
            }
            if (region.Current != null)
            {
                IRegionMemberLifetime lifetime = region.Current as IRegionMemberLifetime
                    ?? region.Target.DataContextOf(region.Current) as IRegionMemberLifetime;
                if (lifetime == null || lifetime.KeepAlive)
                {
                    region.Kept[region.CurrentName] = region.Current;
                }
            }
            region.Show(target, view);
        }

        private class Region
        {
            public readonly IRegionTarget Target;
            public readonly Dictionary<string, object> Kept = new Dictionary<string, object>();
            public string CurrentName;
            public object Current;

            public Region(IRegionTarget target)
            {
                Target = target;
            }

            public void Show(string name, object view)
            {
                CurrentName = name;
                Current = view;
                Target.Show(view);
            }
        }
    }
}
