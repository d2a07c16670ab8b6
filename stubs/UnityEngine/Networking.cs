// Stand-in for UnityWebRequest: real HTTP through HttpClient, finished on a worker thread and read by
// the coroutine that yields on it. A status of 400 or more sets error, as Unity does.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Task task;
        public bool isDone { get { return task.IsCompleted; } }
        internal void Wait() { task.Wait(TimeSpan.FromSeconds(30)); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>A blank texture of the PNG's size, read from its IHDR chunk.</summary>
        public Texture2D texture
        {
            get
            {
                int Read(int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }
                return data == null || data.Length < 24 ? null : new Texture2D(Read(16), Read(20));
            }
        }
    }

    public class UnityWebRequest
    {
        /// <summary>
        /// Every request in this stub gives up after 20 seconds. A UnityWebRequest has no timeout
        /// by default.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly HttpRequestMessage message;
        readonly System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            message = new HttpRequestMessage(new HttpMethod(method), url);
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { task = Task.Run(Send) };
        }

        async Task Send()
        {
            try
            {
                if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
                foreach (var h in headers)
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value))
                        message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await client.SendAsync(message))
                {
                    responseCode = (long)response.StatusCode;
                    if (downloadHandler != null) downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                    if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = "Cannot connect to destination host: " + (e.InnerException ?? e).Message;
            }
            isDone = true;
        }
    }
}
