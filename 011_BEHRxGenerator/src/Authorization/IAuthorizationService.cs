/*
 * Answers whether the current user counts as an administrator.
 */
namespace BEHRxGenerator.Authorization
{
    public interface IAuthorizationService
    {
        bool IsAdministrator();
    }
}
