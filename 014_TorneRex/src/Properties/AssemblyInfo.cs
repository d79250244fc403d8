using System.Runtime.CompilerServices;

// The repository's save and delete calls are internal; the tests call them as the view model does.
[assembly: InternalsVisibleTo("TorneRex.Tests")]
