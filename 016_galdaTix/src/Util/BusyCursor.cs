/*
 * Overrides the mouse cursor for the lifetime of a using block. A static stack shared by all
 * instances supports nesting: each new instance pushes its cursor, and disposing pops it and
 * restores the one beneath, or clears the override when the stack is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace galdaTix.Util
{
    public class BusyCursor : IDisposable
    {
        static readonly Stack<Cursor> SStack = new Stack<Cursor>();

        public BusyCursor(Cursor changeToCursor)
        {
            SStack.Push(changeToCursor);
            Mouse.OverrideCursor = changeToCursor;
        }

        public void Dispose()
        {
            SStack.Pop();

            Cursor cursor = SStack.Count > 0 ? SStack.Peek() : null;
            Mouse.OverrideCursor = cursor;
        }
    }
}
