// Test-only stand-in for WPF's PresentationFramework, which Mono lacks: the types named by the
// signatures of services the tests run. Window is the wait dialog's owner (tests pass null);
// DataGrid carries the row the user selected, which is all those services read of it.
// Copied beside the tests only; nothing of WPF runs.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Selector
    {
        public object SelectedItem { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class DataGrid : Primitives.Selector
    {
    }
}
