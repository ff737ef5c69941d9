using System.Collections.Generic;
using Fenralor.Utils.Server;
using Fenralor.Utils.Users;

namespace Fenralor.Utils.ErrorHandling
{
    /// <summary>
    /// A failure handed to a caller's callback: a code the caller can test (e.g.
    /// ConnectionChecker.ERROR_NO_INTERNET_CONNECTION) and a message, empty when there is none.
    /// </summary>
    public class Error
    {
        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }

        public Error(string errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage ?? string.Empty;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(ErrorMessage) ? ErrorCode : ErrorCode + ": " + ErrorMessage;
        }
    }

    /// <summary>
    /// A failed server request, with the response headers (the status line under "STATUS") when the
    /// server answered at all.
    /// </summary>
    public class RequestError : Error
    {
        public Dictionary<string, string> ResponseHeaders { get; private set; }

        public RequestError(string errorCode, string errorMessage, Dictionary<string, string> responseHeaders = null) : base(errorCode, errorMessage)
        {
            ResponseHeaders = responseHeaders ?? new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// The user must be logged in with the login service for what was asked.
    /// </summary>
    public class LoginError : Error
    {

        public LoginError(ILoginService loginService) : base(ConnectionChecker.ERROR_NOT_LOGGED_IN, string.Empty)
        {
        }
    }
}
