// Stand-in for Prism 6 (Prism.Wpf), not served by NuGet here.
using System;
using System.Windows;
using CommonServiceLocator;

namespace Prism.Mvvm
{
    /// <summary>
    /// prism:ViewModelLocator.AutoWireViewModel="True" on a view sets its DataContext to the view
    /// model resolved from the container: X.Views.Sub.Name -> X.ViewModels.Sub.NameViewModel
    /// (NameView -> NameViewModel).
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty =
            DependencyProperty.RegisterAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator),
                new PropertyMetadata(false, AutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoWireViewModelProperty, value);
        }

        private static void AutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Unlike Prism, this stub has no design-mode check and no ViewModelLocationProvider,
            // so registered view model types or factories are never consulted; only the naming
            // convention in FindViewModelType applies.
            FrameworkElement view = d as FrameworkElement;
            if (view == null || !(bool)e.NewValue)
            {
                return;
            }
            Type viewModelType = FindViewModelType(view.GetType());
            if (viewModelType != null)
            {
                view.DataContext = ServiceLocator.Current.GetInstance(viewModelType);
            }
        }

        private static Type FindViewModelType(Type viewType)
        {
            string suffix = viewType.Name.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(viewType.FullName.Replace(".Views.", ".ViewModels.") + suffix);
        }
    }
}
