/*
 * Overrides the mouse cursor for the lifetime of each instance. A static stack shared by all
 * instances lets a nested use restore the previous cursor on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace NORVOTRO.Util
{
    public class BusyCursor : IDisposable
    {
        public BusyCursor(Cursor changeToCursor)
        {
            SStack.Push(changeToCursor);
            Mouse.OverrideCursor = changeToCursor;
        }

        public void Dispose()
        {
            SStack.Pop();
            Mouse.OverrideCursor = SStack.Count > 0 ? SStack.Peek() : null;
        }

        static readonly Stack<Cursor> SStack = new Stack<Cursor>();
    }
}
