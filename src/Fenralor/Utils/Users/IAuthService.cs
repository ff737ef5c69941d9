/*
 * A login service. Auto login, login and logout each report through a callback, and matching
 * logged-in and logged-out events exist. Flags tell whether a login, logout or auto login is
 * underway. LoginCallback also says whether the login was silent.
 */
using Fenralor.Utils.ErrorHandling;
using Fenralor.Utils.Services;
namespace Fenralor.Utils.Users
{
    public delegate void LoginCallback(bool success, bool wasSilentLogin, RequestError error, IAuthenticationData authenticationData);
    public delegate void LogoutCallback(bool success, RequestError error = null);

    public interface ILoginService : IService
    {
        event LoginCallback LoggedInEvent;
        event LogoutCallback LoggedOutEvent;

        bool IsLoggedIn { get; }
        bool IsLoggingIn { get; }
        bool IsLoggingOut { get; }
        bool IsAttemptingAutoLogin { get; }
        IAuthenticationData AuthData { get; }

        void AutoLogin(LoginCallback callback);
        void Login(LoginCallback callback);
        void Logout(LogoutCallback callback);
    }
}
