// Stand-in for the document-management server's client library (HTTP layer), working against a file store.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DocuWare.Services.Http.Client;

namespace DocuWare.Services.Http
{
    /// <summary>Result of a relation call: status, content and headers; converts to its content (throwing the error when it failed).</summary>
    public class DeserializedHttpResponse<T> : IDisposable
    {
        public T Content { get; set; }
        public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.OK;
        public bool IsSuccessStatusCode => (int)StatusCode >= 200 && (int)StatusCode < 300;
        public Exception Exception { get; set; }
        public HttpContentHeaders ContentHeaders { get; set; } = new ByteArrayContent(new byte[0]).Headers;

        public static implicit operator T(DeserializedHttpResponse<T> r)
        {
            if (r.Exception != null) throw r.Exception;
            return r.Content;
        }

        public void Dispose() { (Content as IDisposable)?.Dispose(); }

        internal static Task<DeserializedHttpResponse<T>> Run(Func<T> f)
        {
            var r = new DeserializedHttpResponse<T>();
            try { r.Content = f(); }
            catch (HttpClientRequestException e) { r.StatusCode = e.StatusCode; r.Exception = e; }
            return Task.FromResult(r);
        }
    }

    /// <summary>Holds the connection's HttpClient.</summary>
    public class HttpClientProxy
    {
        public HttpClient HttpClient { get; protected set; }
    }

    public static class HttpResponseExtensions
    {
        /// <summary>File name from the Content-Disposition header, or null.</summary>
        public static string GetFileNameSafe(this DeserializedHttpResponse<Stream> response)
        {
            return response?.ContentHeaders?.ContentDisposition?.FileName?.Trim('"');
        }

        /// <summary>Reads a raw response body as XML of T (null when empty).</summary>
        public static async Task<T> CreateDeserializedResponse<T>(this Task<HttpResponseMessage> response, HttpClientProxy proxy)
        {
            var m = await response.ConfigureAwait(false);
            if (!m.IsSuccessStatusCode)
                throw new HttpClientRequestException(m.StatusCode, m.ReasonPhrase);
            var s = await m.Content.ReadAsStreamAsync().ConfigureAwait(false);
            if (s.Length == 0) return default(T);
            return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(s);
        }
    }
}

namespace DocuWare.Services.Http.Client
{
    /// <summary>Error body of a failed request.</summary>
    public class Error
    {
        public string Message { get; set; }
        public int? StatusCode { get; set; }
    }

    /// <summary>A request the server refused (401 login, 403 lock held, 404 missing, ...).</summary>
    public class HttpClientRequestException : Exception
    {
        public HttpClientRequestException(HttpStatusCode status, string message) : base(message)
        {
            StatusCode = status;
            Error = new Error { Message = message, StatusCode = (int)status };
        }
        public HttpStatusCode StatusCode { get; }
        public Error Error { get; }
    }

    /// <summary>A file to upload.</summary>
    public interface IFileUploadInfo
    {
        string ContentType { get; }
        string Name { get; }
        long Length { get; }
        DateTime LastWriteTimeUtc { get; }
        Stream CreateStream();
    }
}
