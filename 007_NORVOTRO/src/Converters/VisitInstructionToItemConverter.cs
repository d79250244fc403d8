using System;
using System.Windows.Data;
using NORVOTRO.Model;

namespace NORVOTRO.Converters
{

    /// <summary>
    /// Converter of a visit instruction used to pass the TreeView's SelectedItem to
    /// the CommandParameter of certain controls.  This is used to pass the selected item in the 
    /// context menus.  The context menu is attached to the title text block for the tree view or
    /// to cells in the table view.  However, the context menu is not in the Visual, Logical or 
    /// DataBinding trees where most users would expect.  This converter allows the view model to pass
    /// the selected item with the command thus making access in the CanAppend CanExecute a more
    /// straight forward thing to do.  Item is cast to a visit instruction.
    /// </summary>
    /// <since>0.2</since>
    /// <remarks>Changes to be cast are made here</remarks>
    public class VisitInstructionToItemConverter : IValueConverter 
    {

        #region IValueConverter Members
        /// <summary>
        /// Converts to visit instruction.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>The value as a VisitInstruction, or null</returns>
        /// <since>2.0</since>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The "as" cast gives null for null or any other type instead of throwing, so a
            // command bound through this converter gets a null parameter when nothing suitable is
            // selected.
            return value as VisitInstruction;
           
        }

        /// <summary>
        /// Casts the value back to a visit instruction; any other value gives a placeholder instruction.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>VisitInstruction</returns>
        /// <since>2.0</since>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack never returns null. Null or any other type yields a new VisitInstruction
            // with IEN -88888, so the receiving code sees that IEN rather than a null.
            var vi = value as VisitInstruction;;
            if (!(value is VisitInstruction))
            {
                vi = new VisitInstruction() { IEN = -88888 };

            }

            return vi;
        }
        #endregion
    }

}
