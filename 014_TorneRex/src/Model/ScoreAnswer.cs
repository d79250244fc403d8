/*
 * Pairs a score value with its descriptive text, both as strings.
 */
namespace TorneRex.Model
{
    public class ScoreAnswer
    {
        public string Score { get; set; }
        public string Description { get; set; }
    }
}
