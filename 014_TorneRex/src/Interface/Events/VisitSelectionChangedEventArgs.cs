/*
 * Carries the visit selection before and after a change as event data, with both values fixed when
 * the object is built.
 */
using System;
using TorneRex.Model;

namespace TorneRex.Interface.Events
{
    public class VisitSelectionChangedEventArgs : EventArgs
    {
        public Visit OriginalSelection { get; private set; }

        public Visit NewSelection { get; private set; }

        public VisitSelectionChangedEventArgs(Visit originalSelection, Visit newSelection)
        {
            OriginalSelection = originalSelection;
            NewSelection = newSelection;
        }
    }
}
