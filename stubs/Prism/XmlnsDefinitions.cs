// Stand-in for Prism 6 (Prism.Wpf), not served by NuGet here: the XAML namespace
// xmlns:prism="http://prismlibrary.com/" for RegionManager.RegionName and
// ViewModelLocator.AutoWireViewModel.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
