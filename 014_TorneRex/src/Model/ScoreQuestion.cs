using System.Collections.Generic;
using System.Linq;

namespace TorneRex.Model
{
    /// <summary>
    /// One item of the NIH stroke scale (Resources/Data/questions.xml) with its answers. Each
    /// question is known by its name: the one created last under a name is what FromName returns.
    /// </summary>
    public class ScoreQuestion
    {
        private static readonly Dictionary<string, ScoreQuestion> _byName = new Dictionary<string, ScoreQuestion>();

        public ScoreQuestion(string name)
        {
            Name = name;
            Answers = new List<ScoreAnswer>();
            lock (_byName) _byName[name] = this;
        }

        public string Name { get; private set; }
        public string Number { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public IList<ScoreAnswer> Answers { get; private set; }

        /// <summary>A name not read from the questions yet gets a question without answers.</summary>
        public static ScoreQuestion FromName(string name)
        {
            lock (_byName)
                if (_byName.ContainsKey(name)) return _byName[name];
            return new ScoreQuestion(name);
        }

        /// <summary>
        /// The answer with that score, or null. An empty score is how "UN" (untestable) is stored,
        /// so it gives the question's "UN" answer.
        /// </summary>
        public ScoreAnswer GetAnswerFromScore(string score)
        {
            string wanted = string.IsNullOrEmpty(score) ? "UN" : score;
            return Answers.FirstOrDefault(a => a.Score == wanted);
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
