/*
 * Holds one protocol standing-order record with an optional event time and a word-processing
 * comment, and can copy itself for editing.
 */
using System;

namespace TorneRex.Model
{
    public class ProtocolRecord
    {
        #region Auto-Implementable Properties
        public string Ien { get; set; }    
        public int Index { get; set; }
        public string ProtocolStandingOrders { get; set; }
        public DateTime? EventDateTime { get; set; }
        #endregion // Auto-Implementable Properties

        #region Custom Properties
        public  WordProcessingField StandingOrderComment { get; private set; }
        #endregion // Custom Properties

        #region Constructors
        public ProtocolRecord()
        {
            Index = -1;
            // Created here and never replaced, since the setter is private.
            StandingOrderComment = new WordProcessingField();
        }

        public override string ToString()
        {
            return ProtocolStandingOrders;
        }

        internal ProtocolRecord Clone()
        {
            var clone = new ProtocolRecord
                            {
                                Index = Index,
                                Ien = Ien,
                                ProtocolStandingOrders = ProtocolStandingOrders,
                                EventDateTime = EventDateTime
                            };
            // The clone gets its own comment field, copied by text and ien, so edits to the
            // clone's comment leave the original unchanged; the copied text passes through the
            // Value setter again.
            clone.StandingOrderComment.Value = StandingOrderComment.Value;
            clone.StandingOrderComment.Ien = StandingOrderComment.Ien;
            return clone;
        }

        #endregion // Constructors
    }
}
