// Stand-in for Unity's UnityEngine.Networking: real HTTP through HttpClient (which honours
// http_proxy and HttpClient.DefaultProxy), done inside SendWebRequest.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string url;
        public string method = "GET";
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;

        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Head(string url)
        {
            return new UnityWebRequest(url, "HEAD");
        }

        public static UnityWebRequest Post(string url, string form)
        {
            UnityWebRequest request = new UnityWebRequest(url, "POST") { uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(form)), downloadHandler = new DownloadHandlerBuffer() };
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        public string GetResponseHeader(string name)
        {
            return responseHeaders.TryGetValue(name, out string value) ? value : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.data);
            }
            foreach (KeyValuePair<string, string> header in requestHeaders)
            {
                if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
                {
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                }
                else
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            try
            {
                // Blocks until the whole answer is read, so result, error and headers are set
                // before SendWebRequest returns. In Unity they arrive only once the returned
                // operation is done.
                using (HttpResponseMessage response = client.Send(request))
                {
                    responseCode = (int)response.StatusCode;
                    foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers.Concat(response.Content.Headers))
                    {
                        responseHeaders[header.Key] = string.Join(", ", header.Value);
                    }
                    downloadHandler?.Receive(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                    result = responseCode >= 400 ? Result.ProtocolError : Result.Success;
                    error = responseCode >= 400 ? "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase : null;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host";
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        internal virtual void Receive(byte[] bytes)
        {
            data = bytes;
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    // Decodes the answer into a Texture2D.
    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D texture;

        internal override void Receive(byte[] bytes)
        {
            base.Receive(bytes);
            texture = new Texture2D(2, 2);
            texture = texture.LoadImage(bytes) ? texture : null;
        }

        public static Texture2D GetContent(UnityWebRequest request)
        {
            return ((DownloadHandlerTexture)request.downloadHandler).texture;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() };
        }
    }
}
