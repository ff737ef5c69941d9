// Stand-in for UnityEngine's WWW: the engine can't run here; a real HTTP GET through System.Net.Http.HttpClient, waited on by yielding it from a coroutine.
using System;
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

        public WWW(string url)
        {
            task = Fetch(url);
        }

        public bool isDone => task.IsCompleted;

        public override bool keepWaiting => !isDone;

        /// <summary>Null until done, and on success.</summary>
        public string error => isDone ? failure : null;

        public byte[] bytes => isDone && data != null ? data : new byte[0];

        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        /// <summary>The downloaded image as a texture of its size (pixels are not kept).</summary>
        public Texture2D texture => decoded ??= Texture2D.FromImage(bytes);

        private async Task Fetch(string address)
        {
            try
            {
                using HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false);
                data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.InnerException?.Message ?? e.Message;
            }
        }
    }
}
