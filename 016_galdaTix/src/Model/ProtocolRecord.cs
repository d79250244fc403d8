namespace galdaTix.Model {
    using System;
    using WordProcessingField = TorneRex.Model.WordProcessingField;
    
    
    public class ProtocolRecord
    {

        private string protocolStandingOrders;

        private DateTime? eventDateTime;

        private WordProcessingField standingOrderComment;

        private string ien;

        public ProtocolRecord()
        {
            // The comment is created here so StandingOrderComment is never null after
            // construction, and Clone can assign into it through its private setter.
            this.StandingOrderComment = new WordProcessingField();
        }

        /// <summary>
        /// Gets or sets the protocol standing orders.
        /// </summary>
        /// <value>
        /// The protocol standing orders.
        /// </value>
        public string ProtocolStandingOrders
        {
            get
            {
                return this.protocolStandingOrders;
            }
            set
            {
                this.protocolStandingOrders = value;
            }
        }

        /// <summary>
        /// Gets or sets the event date time.
        /// </summary>
        /// <value>
        /// The event date time.
        /// </value>
        public DateTime? EventDateTime
        {
            get
            {
                return this.eventDateTime;
            }
            set
            {
                this.eventDateTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the std order comment.
        /// </summary>
        /// <value>
        /// The std order comment.
        /// </value>
        public WordProcessingField StandingOrderComment
        {
            get
            {
                return this.standingOrderComment;
            }
            // Private so callers edit the comment's Value rather than replacing the field, which
            // keeps it non-null.
            private set
            {
                this.standingOrderComment = value;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Returns null when no standing orders are set, so any display bound to ToString shows
            // nothing.
            return this.ProtocolStandingOrders;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// A duplicate of the current object.
        /// </returns>
        internal ProtocolRecord Clone()
        {
            // The clone copies the comment's Value and Ien into the new record's own field, so
            // editing the clone's comment leaves the source unchanged; the record's Ien is copied
            // too, so the edit is saved on the same entries.
            var clone = new ProtocolRecord
                {
                        Ien = this.Ien,
                        ProtocolStandingOrders = this.ProtocolStandingOrders,
                        EventDateTime = this.EventDateTime,
                        StandingOrderComment = { Value = this.StandingOrderComment.Value, Ien = this.StandingOrderComment.Ien }
                };

            return clone;
        }

        /// <summary>
        /// Gets or sets the ien.
        /// </summary>
        /// <value>
        /// The ien.
        /// </value>
        public string Ien
        {
            get { return this.ien; }
            set { this.ien = value; }
        }
    }
}
