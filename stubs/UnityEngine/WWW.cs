// Stand-in for Unity's WWW download: a file:// URL is read at once, an http:// URL is fetched in the
// background without blocking the frame; progress follows the bytes received against the length the
// server announced.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient sClient = new HttpClient();
        CancellationTokenSource mCancel;
        Task mTask;
        volatile float mProgress;
        byte[] mBytes;
        string mError;

        public WWW(string url)
        {
            InitWWW(url, null, null);
        }

        public bool isDone { get { return mTask.IsCompleted; } }
        public float progress { get { return mProgress; } }
        /// <summary>
        /// Unity throws if this is read before the download ends; this stub gives an empty array.
        /// </summary>
        public byte[] bytes { get { return isDone ? mBytes ?? new byte[0] : new byte[0]; } }
        public string error { get { return isDone ? mError : null; } }
        public override bool keepWaiting { get { return !isDone; } }

        // Starts the request again from the beginning.
        public void InitWWW(string url, byte[] postData, string[] iHeaders)
        {
            // postData and iHeaders are ignored, so every request is a GET; Unity posts the data
            // with the headers.
            mCancel?.Cancel();
            mCancel = new CancellationTokenSource();
            mProgress = 0f;
            mBytes = null;
            mError = null;
            if (url.StartsWith("file://"))
            {
                ReadFile(url.Substring(7));
                mTask = Task.CompletedTask;
            }
            else
                mTask = Fetch(url, mCancel.Token);
        }

        void ReadFile(string path)
        {
            try
            {
                mBytes = File.ReadAllBytes(path);
                mProgress = 1f;
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
        }

        async Task Fetch(string url, CancellationToken cancel)
        {
            try
            {
                using (HttpResponseMessage response = await sClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancel))
                using (Stream stream = await response.Content.ReadAsStreamAsync(cancel))
                {
                    long length = response.Content.Headers.ContentLength ?? 0;
                    MemoryStream received = new MemoryStream();
                    byte[] buffer = new byte[8192];
                    for (int n; (n = await stream.ReadAsync(buffer, 0, buffer.Length, cancel)) > 0;)
                    {
                        received.Write(buffer, 0, n);
                        if (length > 0)
                            mProgress = Math.Min(1f, (float)received.Length / length);
                    }
                    if (!response.IsSuccessStatusCode)
                        mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    mBytes = received.ToArray();
                    mProgress = 1f;
                }
            }
            catch (Exception e) when (!cancel.IsCancellationRequested)
            {
                mError = e.Message;
            }
        }

        public void Dispose()
        {
            mCancel.Cancel();
        }
    }
}
