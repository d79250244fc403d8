/*
 * Reports an error message to the user; implementations decide how.
 */
namespace BEHRxGenerator.Messages
{
    public interface IMessageService
    {
        void ShowError(string message);
    }
}
