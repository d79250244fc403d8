using System.Runtime.CompilerServices;

// The pick list dialogs' view models are internal; the tests use them as their openers do.
[assembly: InternalsVisibleTo("NORVOTRO.Tests")]
