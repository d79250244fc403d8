using System;

namespace TorneRex.Model
{
    /// <summary>
    /// A symptom on a stroke record ("SS" row) with its witness, baseline state and comments
    /// ("ST" rows). Index is its place among the record's symptoms as read (-1 for a new one).
    /// </summary>
    public class StrokeSymptom
    {
        public StrokeSymptom()
        {
            Index = -1;
            SymtomsComments = new WordProcessingField();
        }

        public int Index { get; set; }
        public string Ien { get; set; }
        public Symptom Symptom { get; set; }
        public bool Witnessed { get; set; }
        public string WitnessedBy { get; set; }
        public DateTime? WitnessedDateTime { get; set; }
        public string BaselineState { get; set; }
        public DateTime? BaselineStateDateTime { get; set; }
        public WordProcessingField SymtomsComments { get; private set; }

        public StrokeSymptom Clone()
        {
            var clone = new StrokeSymptom
            {
                Index = Index,
                Ien = Ien,
                Symptom = Symptom,
                Witnessed = Witnessed,
                WitnessedBy = WitnessedBy,
                WitnessedDateTime = WitnessedDateTime,
                BaselineState = BaselineState,
                BaselineStateDateTime = BaselineStateDateTime
            };
            clone.SymtomsComments.Value = SymtomsComments.Value;
            clone.SymtomsComments.Ien = SymtomsComments.Ien;
            return clone;
        }

        public override string ToString()
        {
            return Symptom.ToString();
        }
    }
}
