// Test-only stand-in for WPF's PresentationCore (System.Windows.Visibility), which Mono lacks.
// DTOs of the product carry Visibility values set by their services; Mono must resolve the type
// to run those services in tests. Copied beside the tests only; nothing of WPF runs.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
