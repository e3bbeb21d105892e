// Stand-in for MahApps.Metro 1.x MetroWindow (not served). The views set only plain Window
// members on it, so it is a plain Window.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
