/*
 * Decides administrator status by whether the injected user holds the programmer-mode security
 * key; nothing is cached, so each call invokes HasKey again.
 */
using CSS_User;

namespace BEHRxGenerator.Authorization.VC
{
    internal class AuthorizationService : IAuthorizationService
    {
        /// <summary>The security key of the system's administrators (programmer mode).</summary>
        private const string ADMIN_KEY = "XUPROGMODE";

        private readonly ICSS_User _user;

        public AuthorizationService(ICSS_User user)
        {
            _user = user;
        }

        public bool IsAdministrator()
        {
            return _user.HasKey(ADMIN_KEY);
        }
    }
}
