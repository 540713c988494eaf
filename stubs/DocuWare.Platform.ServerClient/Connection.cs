// Stand-in for the document-management server's client library (connection), working against a file store:
// the store folder is named by LORRITO_DW_STORE, read each time a connection is created.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DocuWare.Services.Http;
using DocuWare.Services.Http.Client;

namespace DocuWare.Platform.ServerClient
{
    public class ServiceConnection : HttpClientProxy
    {
        internal DwStore FileStore;

        ServiceConnection(Uri uri, string user, string password, string organization, bool windows, HttpMessageHandler handler)
        {
            FileStore = DwStore.Login(user, password, organization, windows);
            HttpClient = handler == null ? new HttpClient() : new HttpClient(handler);
            HttpClient.BaseAddress = uri;
        }

        /// <summary>
        /// licenseType and userAgent are ignored in this stub, whereas the real client sends them
        /// with the login request.
        /// </summary>
        public static ServiceConnection Create(Uri uri, string user, string password, string organization = null, DWProductTypes? licenseType = null, HttpMessageHandler httpClientHandler = null, ProductInfoHeaderValue[] userAgent = null)
            => new ServiceConnection(uri, user, password, organization, false, httpClientHandler);
        public static Task<ServiceConnection> CreateAsync(Uri uri, string user, string password, string organization = null, DWProductTypes? licenseType = null, HttpMessageHandler httpClientHandler = null, ProductInfoHeaderValue[] userAgent = null)
            => Task.Run(() => Create(uri, user, password, organization, licenseType, httpClientHandler, userAgent));
        /// <summary>Windows login: the account is the process's user name (or the NetworkCredential's), no password check.</summary>
        public static ServiceConnection CreateWithWindowsAuthentication(Uri uri, ICredentials credentials, string organization = null, DWProductTypes? licenseType = null, HttpClientHandler httpClientHandler = null, ProductInfoHeaderValue[] userAgent = null)
            => new ServiceConnection(uri, (credentials as NetworkCredential)?.UserName is string n && n != "" ? n : Environment.UserName, null, organization, true, httpClientHandler);
        public static Task<ServiceConnection> CreateWithWindowsAuthenticationAsync(Uri uri, ICredentials credentials, string organization = null, DWProductTypes? licenseType = null, HttpClientHandler httpClientHandler = null, ProductInfoHeaderValue[] userAgent = null)
            => Task.Run(() => CreateWithWindowsAuthentication(uri, credentials, organization, licenseType, httpClientHandler, userAgent));

        public Organization[] Organizations => FileStore.Organizations();
        public ServiceDescription ServiceDescription => new ServiceDescription { Version = FileStore.Version };
        public HttpClientProxy Proxy => this;
        /// <summary>
        /// In this stub, Disconnect only disposes the HttpClient, whereas the real client also logs
        /// the session off the server.
        /// </summary>
        public void Disconnect() { HttpClient.Dispose(); }
        public Task DisconnectAsync() { Disconnect(); return Task.FromResult(0); }
    }

    public static class ServiceConnectionExtensions
    {
        public static FileCabinet GetFileCabinet(this ServiceConnection conn, string fileCabinetId) => conn.FileStore.Cabinet(fileCabinetId, false);
        public static Task<DeserializedHttpResponse<Document>> GetFromDocumentForDocumentAsync(this ServiceConnection conn, int documentId, string fileCabinetId)
            => DeserializedHttpResponse<Document>.Run(() => conn.FileStore.Document(fileCabinetId, documentId));
        /// <summary>
        /// q, sortOrder and includefileinfo are ignored in this stub, whereas the real call sends
        /// them to the server as query parameters.
        /// </summary>
        public static Task<DeserializedHttpResponse<DocumentsQueryResult>> GetFromDocumentsForDocumentsQueryResultAsync(this ServiceConnection conn, string fileCabinetId, string q = null, string sortOrder = null, bool? includefileinfo = null, int? count = null, int? startPosition = null)
            => DeserializedHttpResponse<DocumentsQueryResult>.Run(() => conn.FileStore.Query(fileCabinetId, null, startPosition ?? 0, count ?? 0));
        public static Task<CheckOutResult> EasyCheckOutToFileSystemAsync(this ServiceConnection conn, string fileCabinetId, int documentId)
            => Task.Run(() => conn.FileStore.CheckOut(fileCabinetId, documentId));
        public static Task<DeserializedHttpResponse<Document>> EasyCheckInFromFileSystemAsync(this ServiceConnection conn, FileInfo file, CheckInActionParameters parameters)
            => DeserializedHttpResponse<Document>.Run(() => conn.FileStore.CheckIn(file, parameters));
    }

    public static class DocumentExtensions
    {
        public static DocumentIndexFields PutToFieldsRelationForDocumentIndexFields(Document document, DocumentIndexFields fields) => document.PutToFieldsRelationForDocumentIndexFields(fields);
    }
}
