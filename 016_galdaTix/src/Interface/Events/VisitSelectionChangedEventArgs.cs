/*
 * Carries the visit that was selected before a selection change and the one selected after it,
 * both fixed at construction.
 */
using System;
using galdaTix.Model;

namespace galdaTix.Interface.Events
{
    public class VisitSelectionChangedEventArgs : EventArgs
    {
        public Visit OriginalSelection {get; private set;}
        public Visit NewSelection {get; private set;}

        public VisitSelectionChangedEventArgs(Visit originalSelection, Visit newSelection)
        {
            OriginalSelection = originalSelection;
            NewSelection = newSelection;
        }
    }
}
