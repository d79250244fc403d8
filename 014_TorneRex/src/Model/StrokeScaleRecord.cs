/*
 * Holds one assessment's identifying values, its total score and one response per question. The
 * responses are created once, in QuestionNames order, and are looked up by name. Clone copies them
 * into a new record.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorneRex.Model
{
    /// <summary>
    /// One NIH stroke scale assessment: a response for each question, in the order of the "N" row.
    /// </summary>
    public class StrokeScaleRecord
    {
        /// <summary>
        /// This order fixes each response's position in Responses.
        /// </summary>
        private static readonly string[] QuestionNames =
        {
            "LOC", "LOCquestions", "LOCcommands", "StrokeScale2BestGaze", "Visual", "StrokeScaleFacialPalsy",
            "MotorArmLeft", "MotorArmRight", "MotorLegRight", "MotorLegLeft", "LimbAtaxia", "Sensory",
            "BestLanguage", "Dysarthria", "ExtinctionInattention"
        };

        private readonly List<ScoreQuestionResponse> _responses;

        public StrokeScaleRecord()
        {
            _responses = QuestionNames.Select(n => new ScoreQuestionResponse(n)).ToList();
        }

        public string Ien { get; set; }
        public string NihStrokeScale { get; set; }
        public DateTime? EventDateTime { get; set; }
        public int TotalStrokeScore { get; set; }

        public IList<ScoreQuestionResponse> Responses
        {
            get { return _responses; }
        }

        public ScoreQuestionResponse this[string questionName]
        {
            // Names must match exactly; an unknown name gives index -1, and the list indexer then
            // throws ArgumentOutOfRangeException.
            get { return _responses[Array.IndexOf(QuestionNames, questionName)]; }
        }

        public StrokeScaleRecord Clone()
        {
            var clone = new StrokeScaleRecord
            {
                Ien = Ien,
                NihStrokeScale = NihStrokeScale,
                EventDateTime = EventDateTime,
                TotalStrokeScore = TotalStrokeScore
            };
            // Only Answer and AnswerComments are copied, into the clone's own response objects,
            // which are distinct from this record's.
            for (int i = 0; i < _responses.Count; i++)
            {
                clone._responses[i].Answer = _responses[i].Answer;
                clone._responses[i].AnswerComments = _responses[i].AnswerComments;
            }
            return clone;
        }
    }
}
