/*
 * One answered scoring question, with an answer and optional comments.
 */
namespace TorneRex.Model
{
    public class ScoreQuestionResponse
    {
        public ScoreQuestion Question { get; set; }
        public ScoreAnswer Answer { get; set; }
        public string AnswerComments { get; set; }

        public ScoreQuestionResponse(string questionName)
        {
            // The question is resolved from its name through ScoreQuestion.FromName, while Answer
            // and AnswerComments start unset.
            Question = ScoreQuestion.FromName(questionName);
        }
    }
}
