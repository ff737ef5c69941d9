/*
 * Static checks for an HTTP status in response headers, matched as a substring of the STATUS
 * entry, such as the status line "HTTP/1.1 401 Unauthorized".
 */
using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils.ErrorHandling;

namespace Fenralor.Utils
{
	public static class HTTPResponseHelper
	{
		public static bool CheckErrorForHTTPStatus(RequestError requestError, string httpStatusCode)
		{
            return CheckHeadersForHTTPStatus(requestError.ResponseHeaders, httpStatusCode);
		}

        public static bool CheckHeadersForHTTPStatus(Dictionary<string, string> responseHeaders, string httpStatusCode)
        {
            // Returns false when headers are null or lack STATUS. Otherwise any occurrence of the
            // code in the status text counts.
            return responseHeaders != null && responseHeaders.ContainsKey("STATUS") && responseHeaders["STATUS"].Contains(httpStatusCode);
        }

	    public static bool CheckHeadersForHTTPStatusRange(Dictionary<string, string> responseHeaders, string httpStatusCodeStartDigits)
	    {
	        // Prefixing the protocol text turns leading digits into a class check: "4" matches
	        // "HTTP/1.1 404 Not Found", but only for HTTP/1.1 status lines.
	        return responseHeaders != null && responseHeaders.ContainsKey("STATUS") && responseHeaders["STATUS"].Contains("HTTP/1.1 " + httpStatusCodeStartDigits);
	    }

	    public static bool CheckRequestErrorFor401(RequestError requestError)
	    {
	        return CheckHeadersForHTTPStatus(requestError.ResponseHeaders, "401");
	    }

        public static bool CheckHeadersHave401Error(Dictionary<string, string> responseHeaders)
        {
            return CheckHeadersForHTTPStatus(responseHeaders, "401");
        }
	}
}
