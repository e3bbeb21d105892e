// Stand-in for MahApps.Metro 1.x (not served): maps the MahApps XAML namespace onto MahApps.Metro.Controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
