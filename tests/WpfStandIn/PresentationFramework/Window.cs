// Test-only stand-in for WPF's PresentationFramework (System.Windows.Window), which Mono lacks.
// Services of the product take a Window (the wait dialog's owner) that the tests pass as null;
// Mono must still resolve that type to run them. Copied beside the tests only; nothing of WPF runs.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window
    {
    }
}
