/*
 * Pairs a Symptom with an IEN string; its text form is the symptom's own text.
 */
using System;
using Symptom = TorneRex.Model.Symptom;

namespace galdaTix.Model
{
    public class AMISymptom
    {
        public Symptom Symptom { get; set; }
        public String IEN { get; set; }

        public override string ToString()
        {
            return this.Symptom.ToString();
        }
    }
}
