/*
 * Login state comes from SocialService. AutoLogin and Login both go through Authenticate and
 * differ only in the silent flag and in setting IsAttemptingAutoLogin. When authentication reports
 * back, the busy flags are cleared and a LOGIN_FAILED error is built on failure. The outcome goes
 * first to the caller's callback and then to LoggedInEvent. Logout answers immediately with a
 * failure on both paths.
 */
using System;
using Fenralor.Utils.ErrorHandling;
using Fenralor.Utils.Social;

namespace Fenralor.Utils.Users
{
    /// <summary>
    /// Logs the user in with the platform's social sign-in. The platform hands out no access token,
    /// so AuthData stays null; signing out is not offered by it, so Logout fails.
    /// </summary>
    public class SocialLoginService : ILoginService
    {
        public const string ERROR_LOGIN_FAILED = "LOGIN_FAILED";
        public const string ERROR_LOGOUT_NOT_SUPPORTED = "LOGOUT_NOT_SUPPORTED";

        /// <summary>
        /// Starting both events with empty delegates lets them be invoked without null checks.
        /// </summary>
        public event LoginCallback LoggedInEvent = delegate { };
        public event LogoutCallback LoggedOutEvent = delegate { };

        private readonly SocialService socialService;

        public SocialLoginService(SocialService socialService)
        {
            this.socialService = socialService;
        }

        /// <summary>
        /// Read live from the platform's local user rather than tracked here.
        /// </summary>
        public bool IsLoggedIn { get { return socialService.LocalUser.authenticated; } }
        public bool IsLoggingIn { get; private set; }
        public bool IsLoggingOut { get { return false; } }
        public bool IsAttemptingAutoLogin { get; private set; }
        public IAuthenticationData AuthData { get { return null; } }

        public void AutoLogin(LoginCallback callback)
        {
            // Cleared only inside the authentication callback, so it stays true while that request
            // is pending.
            IsAttemptingAutoLogin = true;
            Authenticate(callback, true);
        }

        public void Login(LoginCallback callback)
        {
            Authenticate(callback, false);
        }

        public void Logout(LogoutCallback callback)
        {
            var error = new RequestError(ERROR_LOGOUT_NOT_SUPPORTED, string.Empty);
            if (callback != null) callback(false, error);
            LoggedOutEvent(false, error);
        }

        private void Authenticate(LoginCallback callback, bool silent)
        {
            IsLoggingIn = true;
            socialService.Authenticate(success =>
            {
                IsLoggingIn = false;
                IsAttemptingAutoLogin = false;
                // Failure errors carry only the code, with an empty message.
                RequestError error = success ? null : new RequestError(ERROR_LOGIN_FAILED, string.Empty);
                if (callback != null) callback(success, silent, error, AuthData);
                LoggedInEvent(success, silent, error, AuthData);
            });
        }
    }
}
