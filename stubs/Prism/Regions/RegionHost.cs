// Stand-in for Prism 6 (Prism.Wpf), not served by NuGet here.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    /// <summary>
    /// The WPF side of regions: the RegionName attached property. Setting it on a ContentControl
    /// makes that control the region of that name. Kept apart from RegionManager so RegionManager
    /// loads where there is no WPF.
    /// </summary>
    internal static class RegionHost
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager),
                new PropertyMetadata(null, RegionNameChanged));

        private static void RegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ContentControl host = d as ContentControl;
            if (host == null)
            {
                throw new InvalidOperationException("A region must be a ContentControl: " + d.GetType().FullName);
            }
            if (e.NewValue != null)
            {
                RegionManager.AddRegion((string)e.NewValue, new ContentControlTarget(host));
            }
        }

        private class ContentControlTarget : IRegionTarget
        {
            private readonly ContentControl host;

            public ContentControlTarget(ContentControl host)
            {
                this.host = host;
            }

            public void Show(object view)
            {
                host.Content = view;
            }

            public object DataContextOf(object view)
            {
                FrameworkElement element = view as FrameworkElement;
                return element == null ? null : element.DataContext;
            }
        }
    }
}
