using System.Runtime.CompilerServices;

// Several dialogs' view models are internal; the tests use them as their openers do.
[assembly: InternalsVisibleTo("cyveLix.Tests")]
