// Test-only stand-ins for the WPF types (PresentationFramework/PresentationCore, not in Mono) that 017's MainViewModel file names.
using System.Collections;
using System.Collections.ObjectModel;

namespace System.Windows.Data
{
    /// <summary>
    /// Keeps nothing of the list. Only GroupDescriptions exists, a plain collection whose entries
    /// have no effect.
    /// </summary>
    public class ListCollectionView
    {
        public ListCollectionView(IList list) { }

        public ObservableCollection<object> GroupDescriptions { get; } = new ObservableCollection<object>();
    }

    public class PropertyGroupDescription
    {
        public PropertyGroupDescription(string propertyName) { }
    }
}

namespace System.Windows.Input
{
    public class Cursor { }

    public static class Cursors
    {
        /// <summary>
        /// Stays null, which is all that BusyCursor receives.
        /// </summary>
        public static Cursor Wait;
    }
}

namespace System.Windows
{
    public class Application
    {
        /// <summary>
        /// Null unless assigned, so Shutdown is reached only through an instance.
        /// </summary>
        public static Application Current;

        public void Shutdown() { }
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// Empty types give these namespaces an existence, so using directives that name them compile.
    /// </summary>
    internal class NoWpfControls { }
}

namespace System.Printing
{
    internal class NoWpfPrinting { }
}

namespace NORVOTRO.Util
{
    /// <summary>
    /// Neither the constructor nor Dispose changes any cursor.
    /// </summary>
    public class BusyCursor : System.IDisposable
    {
        public BusyCursor(System.Windows.Input.Cursor cursor) { }

        public void Dispose() { }
    }
}

namespace FENLEVEL.Views
{
    public class AboutView
    {
        public object Context { get; set; }

        public void Close() { }

        /// <summary>
        /// Shows nothing and returns null.
        /// </summary>
        public bool? ShowDialog() { return null; }
    }
}
