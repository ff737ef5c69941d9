// Stand-in for UnityEngine's WWW: the engine can't run here; a real HTTP GET through System.Net.Http.HttpClient, waited on by yielding it from a coroutine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Starts a GET of the URL when created. Yielding it from a coroutine waits (frame by frame) until
    /// the download has finished; then error is null on success, or the failure (e.g. "404 Not Found").
    /// </summary>
    public sealed class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task task;
        private byte[] data;
        private string failure;
        private Texture2D decoded;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url)
        {
            task = Fetch(url);
        }

        public bool isDone => task.IsCompleted;

        public override bool keepWaiting => !isDone;

        /// <summary>Null until done, and on success.</summary>
        public string error => isDone ? failure : null;

        /// <summary>
        /// The response's headers, names in upper case, and its status line under "STATUS" (e.g.
        /// "HTTP/1.1 204 No Content"); empty until done, and when no answer came.
        /// </summary>
        public Dictionary<string, string> responseHeaders => isDone ? headers : new Dictionary<string, string>();

        public byte[] bytes => isDone && data != null ? data : new byte[0];

        /// <summary>The downloaded image as a texture of its size (pixels are not kept).</summary>
        public Texture2D texture => decoded ??= Texture2D.FromImage(bytes);

        private async Task Fetch(string address)
        {
            try
            {
                using HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false);
                data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                foreach (var header in System.Linq.Enumerable.Concat(response.Headers, response.Content.Headers))
                    headers[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                headers["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.InnerException?.Message ?? e.Message;
            }
        }
    }
}
