using System.Runtime.CompilerServices;

// The tests (tests/SolnoLor.Tests) call the internal services and view models directly.
[assembly: InternalsVisibleTo("SolnoLor.Tests")]
