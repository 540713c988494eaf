// Stand-in for the document-management server's client library (data types), working against a file store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DocuWare.Services.Http;
using DocuWare.Services.Http.Client;

namespace DocuWare.Platform.ServerClient
{
    public enum DWProductTypes { Client = 1, Server = 2, FullVersion = 3, Product4 = 4, Product5 = 5, Product6 = 6, Product7 = 7, Product8 = 8, Product10 = 10, Product14 = 14, Product16 = 16, Product18 = 18, Product22 = 22, Product23 = 23, Product27 = 27 }
    public enum DWFieldType { Text, Numeric, Decimal, Date, DateTime, Memo, Keywords, Table, Undefined, Currency, Integer, VarBinary, Number = Numeric, CurrencyAmount = Decimal, Datetime = DateTime, Timestamp = DateTime }
    public enum ItemChoiceType { String, Int, Decimal, Date, DateTime, Memo, Keywords, Table, Numeric, Currency, Undefined, RepeatingField }
    public enum DialogTypes { Search, Store, ResultList, InfoDialog, TaskDialog, SearchDialog = Search, StoreDialog = Store, ResultDialog = ResultList }
    public enum FileDownloadType { Auto, PDF, Zip, ForEditing, Pdf = PDF }
    public enum SortDirection { Default, Asc, Desc }
    public enum DialogExpressionOperation { And, Or }
    public enum FileCabinetFieldScope { User, Global, System, CabinetIndex = User }
    public enum ContentMergeOperation { Staple, Clip }
    public enum IntellixTrust { None, InProgress, Finished }
    public enum IntellixFieldTrust { None, Unknown, Red, Yellow, Green }
    public enum CheckInReturnDocument { Off, On }

    public class ServiceDescription { public string Version { get; set; } }

    public class OrganizationAdditionalInfo
    {
        public List<string> AddressLines { get; set; } = new List<string>();
        public List<string> CompanyNames { get; set; } = new List<string>();
        public string Administrator { get; set; }
        public string EMail { get; set; }
        public string OrganizationType { get; set; }
        public string RuntimeVersion { get; set; }
        public string SystemNumber { get; set; }
    }

    public class Organization
    {
        internal DwStore FileStore;
        public string Id { get; set; }
        public string Name { get; set; }
        public OrganizationAdditionalInfo AdditionalInfo { get; set; } = new OrganizationAdditionalInfo();
        public string SelfRelationLink { get; set; }
        public string FilecabinetsRelationLink { get; set; }
        public FileCabinets GetFileCabinetsFromFilecabinetsRelation() => FileStore.Cabinets(Name);
        public Task<DeserializedHttpResponse<FileCabinets>> GetFileCabinetsFromFilecabinetsRelationAsync() => DeserializedHttpResponse<FileCabinets>.Run(GetFileCabinetsFromFilecabinetsRelation);
        public Task<DeserializedHttpResponse<Organization>> GetOrganizationFromSelfRelationAsync() => DeserializedHttpResponse<Organization>.Run(() => FileStore.Organization(Name));
        public Task<DeserializedHttpResponse<UserInfo>> GetUserInfoFromUserInfoRelationAsync() => DeserializedHttpResponse<UserInfo>.Run(() => FileStore.UserInfo());
    }

    public class FileCabinets { public List<FileCabinet> FileCabinet { get; set; } = new List<FileCabinet>(); }

    public class LoginInfo
    {
        public string PasswordExpireNotification { get; set; }
        public DWProductTypes BookedLicense { get; set; }
    }
    public class OutOfOffice { public bool IsOutOfOffice { get; set; } }
    public class User
    {
        internal DwStore FileStore;
        public string DBName { get; set; }
        public string Name { get; set; }
        public string DefaultWebBasket { get; set; }
        public string EMail { get; set; }
        public OutOfOffice OutOfOffice { get; set; } = new OutOfOffice();
        public Task<DeserializedHttpResponse<User>> GetUserFromSelfRelationAsync() => DeserializedHttpResponse<User>.Run(() => FileStore.UserInfo().User);
    }
    public class UserInfo
    {
        public User User { get; set; }
        public LoginInfo LoginInfo { get; set; } = new LoginInfo();
    }

    public class FileCabinetField
    {
        public string DBFieldName { get; set; }
        public string DisplayName { get; set; }
        public string FieldInfoText { get; set; }
        public string FixedEntry { get; set; }
        public DWFieldType DWFieldType { get; set; }
        public bool DropLeadingBlanks { get; set; }
        public bool DropLeadingZero { get; set; }
        public bool NotEmpty { get; set; }
        public bool UsedAsDocumentName { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public FileCabinetFieldScope Scope { get; set; }
    }

    public class FileCabinet
    {
        internal DwStore FileStore;
        public string Id { get; set; }
        public string Name { get; set; }
        public string Color { get; set; }
        public bool Default { get; set; }
        public bool IsBasket { get; set; }
        public bool Usable { get; set; } = true;
        public bool AddIndexEntriesInUpperCase { get; set; }
        public string AssignedCabinetId { get; set; }
        public List<FileCabinetField> Fields { get; set; } = new List<FileCabinetField>();

        public FileCabinet GetFileCabinetFromSelfRelation() => FileStore.Cabinet(Id);
        public Task<DeserializedHttpResponse<FileCabinet>> GetFileCabinetFromSelfRelationAsync() => DeserializedHttpResponse<FileCabinet>.Run(GetFileCabinetFromSelfRelation);
        public DialogInfos GetDialogInfosFromDialogsRelation() => FileStore.Dialogs(Id, null);
        public Task<DeserializedHttpResponse<DialogInfos>> GetDialogInfosFromDialogsRelationAsync() => DeserializedHttpResponse<DialogInfos>.Run(() => FileStore.Dialogs(Id, null));
        public Task<DeserializedHttpResponse<DialogInfos>> GetDialogInfosFromSearchesRelationAsync() => DeserializedHttpResponse<DialogInfos>.Run(() => FileStore.Dialogs(Id, DialogTypes.Search));
        public Task<DeserializedHttpResponse<DialogInfos>> GetDialogInfosFromStoresRelationAsync() => DeserializedHttpResponse<DialogInfos>.Run(() => FileStore.Dialogs(Id, DialogTypes.Store));
        public Task<DeserializedHttpResponse<DocumentsQueryResult>> GetDocumentsQueryResultFromDocumentsRelationAsync() => DeserializedHttpResponse<DocumentsQueryResult>.Run(() => FileStore.Query(Id, null, 0, 500));

        public Document UploadDocument(Document index, FileInfo[] files) => FileStore.Store(Id, index, files.Select(f => new StoreFile(f.Name, null, File.ReadAllBytes(f.FullName))).ToList());
        /// <summary>
        /// chunkSize is ignored in this stub, and the whole file is stored in one UploadDocument
        /// call, whereas the real client uploads the file in pieces of chunkSize.
        /// </summary>
        public Document ChunkUploadDocument(Document index, FileInfo file, int chunkSize) => UploadDocument(index, new[] { file });
        public Document PostToAdvancedDocumentUploadRelationForDocument(string contentType, Stream stream) => FileStore.StoreStream(Id, contentType, stream);

        /// <summary>
        /// FillIntellix is ignored in this stub, whereas the real client sends it to the server
        /// with the transfer.
        /// </summary>
        public DocumentsQueryResult PostToTransferRelationForDocumentsQueryResult(FileCabinetTransferInfo info) => FileStore.Transfer(Id, info.SourceFileCabinetId, info.SourceDocId.Select(i => new Document { Id = i }).ToList(), info.KeepSource, false);
        public DocumentsQueryResult PostToTransferRelationForDocumentsQueryResult(DocumentsTransferInfo info) => FileStore.Transfer(Id, info.SourceFileCabinetId, info.Documents, info.KeepSource, true);
        public Document PutToContentMergeOperationRelationForDocument(ContentMergeOperationInfo info) => FileStore.Merge(Id, info);
        public BatchUpdateIndexFieldsResult PostToBatchUpdateRelationForBatchUpdateIndexFieldsResult(BatchUpdateProcess p) => FileStore.BatchUpdate(Id, ((BatchUpdateDocumentsSource)p.Source)?.Id, p.Data);
        public Task<DeserializedHttpResponse<BatchUpdateIndexFieldsResult>> PostToBatchUpdateRelationForBatchUpdateIndexFieldsResultAsync(BatchUpdateProcess p) => DeserializedHttpResponse<BatchUpdateIndexFieldsResult>.Run(() => PostToBatchUpdateRelationForBatchUpdateIndexFieldsResult(p));
    }

    public class DialogInfos { public List<DialogInfo> Dialog { get; set; } = new List<DialogInfo>(); }

    public class DialogInfo
    {
        internal DwStore FileStore;
        public string Id { get; set; }
        public string AssignedDialogId { get; set; }
        public string Color { get; set; }
        public string DisplayName { get; set; }
        public string FileCabinetId { get; set; }
        public string FileCabinetName { get; set; }
        public string StoreDocumentRelationLink { get; set; }
        public bool IsDefault { get; set; }
        public DialogTypes Type { get; set; }
        public Dialog GetDialogFromSelfRelation() => FileStore.Dialog(FileCabinetId, Id);
        public Task<DeserializedHttpResponse<Dialog>> GetDialogFromSelfRelationAsync() => DeserializedHttpResponse<Dialog>.Run(GetDialogFromSelfRelation);
        public Task<DeserializedHttpResponse<Document>> EasyUploadDocumentAsync(IFileUploadInfo[] files, Document index) => DeserializedHttpResponse<Document>.Run(() =>
            FileStore.Store(FileCabinetId, index, files.Select(f => { var m = new MemoryStream(); var s = f.CreateStream(); s.CopyTo(m); return new StoreFile(Uri.UnescapeDataString(f.Name), f.ContentType, m.ToArray()); }).ToList()));
    }

    public class Dialog
    {
        internal DwStore FileStore;
        internal string Cab;
        public string DisplayName { get; set; }
        public List<DialogField> Fields { get; set; } = new List<DialogField>();
        public DialogQuery Query { get; set; }
        public string SelectListRelationLink { get; set; }
        public DocumentsQueryResult GetDocumentsResult(DialogExpression e) => FileStore.Query(Cab, e, 0, e?.Count ?? 0);
        public Task<DeserializedHttpResponse<SelectListResult>> PostToSelectListRelationForSelectListResultAsync(SelectListExpression e) => DeserializedHttpResponse<SelectListResult>.Run(() => FileStore.SelectList(Cab, e, e.Start));
    }

    public class DialogQuery
    {
        internal DwStore FileStore;
        internal string Cab;
        public bool ForceRefresh { get; set; }
        public DocumentsQueryResult PostToDialogExpressionRelationForDocumentsQueryResult(DialogExpression e) => FileStore.Query(Cab, e, 0, e?.Count ?? 0);
        public Task<DeserializedHttpResponse<DocumentsQueryResult>> PostToDialogExpressionRelationForDocumentsQueryResultAsync(DialogExpression e) => DeserializedHttpResponse<DocumentsQueryResult>.Run(() => PostToDialogExpressionRelationForDocumentsQueryResult(e));
    }

    public class DialogField
    {
        internal DwStore FileStore;
        internal string Cab;
        public string DBFieldName { get; set; }
        public string DlgLabel { get; set; }
        public DWFieldType DWFieldType { get; set; }
        public int Length { get; set; }
        public bool ReadOnly { get; set; }
        public bool SelectListOnly { get; set; }
        public bool Visible { get; set; } = true;
        public SelectListResult PostToSimpleSelectListRelationForSelectListResult(SelectListExpression e)
        {
            if (string.IsNullOrEmpty(e.FieldName)) e.FieldName = DBFieldName;
            return FileStore.SelectList(Cab, e, e.Start);
        }
    }

    public class DialogExpressionCondition
    {
        public string DBName { get; set; }
        public List<string> Value { get; set; } = new List<string>();
        public static DialogExpressionCondition Create(string dbName, string value) => new DialogExpressionCondition { DBName = dbName, Value = new List<string> { value } };
    }

    public class SortedField
    {
        public string Field { get; set; }
        public SortDirection Direction { get; set; }
    }

    public class DialogExpression
    {
        public List<DialogExpressionCondition> Condition { get; set; } = new List<DialogExpressionCondition>();
        public DialogExpressionOperation Operation { get; set; }
        public List<SortedField> SortOrder { get; set; } = new List<SortedField>();
        public int Count { get; set; }
    }

    public class QueryCount
    {
        public int Value { get; set; }
        public bool HasMore { get; set; }
    }

    public class DocumentsQueryResult
    {
        internal DwStore FileStore;
        internal string Cab;
        internal DialogExpression Expr;
        internal int Start, PageSize;
        public List<Document> Items { get; set; } = new List<Document>();
        public QueryCount Count { get; set; } = new QueryCount();
        public string NextRelationLink { get; set; }
        public string Title { get; set; }
        public DateTime TimeStamp { get; set; }
        DocumentsQueryResult At(int start)
        {
            if (FileStore == null || start < 0 || (start >= Count.Value && start > 0)) throw new HttpClientRequestException(System.Net.HttpStatusCode.NotFound, "No such page of results.");
            return FileStore.Query(Cab, Expr, start, PageSize);
        }
        public DocumentsQueryResult GetDocumentsQueryResultFromNextRelation() => At(Start + Items.Count);
        public Task<DeserializedHttpResponse<DocumentsQueryResult>> GetDocumentsQueryResultFromNextRelationAsync() => DeserializedHttpResponse<DocumentsQueryResult>.Run(GetDocumentsQueryResultFromNextRelation);
        public Task<DeserializedHttpResponse<DocumentsQueryResult>> GetDocumentsQueryResultFromPrevRelationAsync() => DeserializedHttpResponse<DocumentsQueryResult>.Run(() => At(Math.Max(0, Start - PageSize)));
        public Task<DeserializedHttpResponse<DocumentsQueryResult>> GetDocumentsQueryResultFromFirstRelationAsync() => DeserializedHttpResponse<DocumentsQueryResult>.Run(() => At(0));
        public Task<DeserializedHttpResponse<BatchUpdateIndexFieldsResult>> PostToBatchUpdateRelationForBatchUpdateIndexFieldsResultAsync(BatchUpdateProcessData d) => DeserializedHttpResponse<BatchUpdateIndexFieldsResult>.Run(() =>
            FileStore.BatchUpdate(Cab, FileStore.Query(Cab, Expr, 0, 0).Items.Select(x => x.Id).ToList(), d));
    }

    public class DocumentFlags
    {
        public bool IsProtected { get; set; }
        public bool IsCopyRightProtected { get; set; }
        public bool IsDBRecord { get; set; }
    }

    public class DocumentVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
    }

    public class DocumentApplicationProperty { }

    [XmlInclude(typeof(DocumentIndexFieldKeywords)), XmlInclude(typeof(DocumentIndexFieldTable))]
    public class DocumentIndexFieldValueBase
    {
        public object Item { get; set; }
        public ItemChoiceType ItemElementName { get; set; }
    }

    public class DocumentIndexField : DocumentIndexFieldValueBase
    {
        public string FieldName { get; set; }
        public string FieldLabel { get; set; }
        public bool IsNull { get; set; }
        static DocumentIndexField Make(string n, object v, ItemChoiceType t) => new DocumentIndexField { FieldName = n, Item = v, ItemElementName = t, IsNull = v == null };
        public static DocumentIndexField Create(string name, string value) => Make(name, value, ItemChoiceType.String);
        public static DocumentIndexField Create(string name, decimal value) => Make(name, value, ItemChoiceType.Decimal);
        public static DocumentIndexField Create(string name, DateTime value) => Make(name, value, ItemChoiceType.DateTime);
        public static DocumentIndexField Create(string name, DocumentIndexFieldKeywords value) => Make(name, value, ItemChoiceType.Keywords);
        public static DocumentIndexField CreateDate(string name, DateTime value) => Make(name, value.Date, ItemChoiceType.Date);
    }

    public class DocumentIndexFields { public List<DocumentIndexField> Field { get; set; } = new List<DocumentIndexField>(); }
    public class DocumentIndexFieldKeywords { public List<string> Keyword { get; set; } = new List<string>(); }
    public class DocumentIndexFieldTable { public List<DocumentIndexFieldTableRow> Row { get; set; } = new List<DocumentIndexFieldTableRow>(); }
    public class DocumentIndexFieldTableRow { public List<DocumentIndexField> ColumnValue { get; set; } = new List<DocumentIndexField>(); }

    public class SuggestionValue : DocumentIndexFieldValueBase { }
    public class SuggestionField
    {
        public string DBName { get; set; }
        public string Name { get; set; }
        public IntellixFieldTrust Confidence { get; set; }
        public List<SuggestionValue> Value { get; set; } = new List<SuggestionValue>();
    }
    public class SuggestionCellValue
    {
        public string ColumnName { get; set; }
        public string TextFallback { get; set; }
        public object Item { get; set; }
        public bool Mapped { get; set; }
        public int RowNumber { get; set; }
    }
    public class SuggestionTable
    {
        public List<SuggestionCellValue> Cell { get; set; } = new List<SuggestionCellValue>();
        public IntellixFieldTrust Trust { get; set; }
    }
    public class SuggestionTableField
    {
        public string DBName { get; set; }
        public List<SuggestionTable> Table { get; set; } = new List<SuggestionTable>();
    }

    public class Document
    {
        internal DwStore FileStore;
        internal string Cab;
        public int Id { get; set; }
        public string Title { get; set; }
        public string ContentType { get; set; }
        public DateTime CreatedAt { get; set; }
        public bool CreatedAtSpecified { get; set; }
        public DateTime LastModified { get; set; }
        public bool LastModifiedSpecified { get; set; }
        public long FileSize { get; set; }
        public int TotalPages { get; set; }
        public List<DocumentIndexField> Fields { get; set; } = new List<DocumentIndexField>();
        public List<Section> Sections { get; set; } = new List<Section>();
        public List<DocumentApplicationProperty> ApplicationProperties { get; set; } = new List<DocumentApplicationProperty>();
        public DocumentVersion Version { get; set; } = new DocumentVersion { Major = 1 };
        public DocumentFlags Flags { get; set; } = new DocumentFlags();
        public string SelfRelationLink { get; set; }
        public string FileDownloadRelationLink { get; set; }
        public List<SuggestionField> Suggestions { get; set; } = new List<SuggestionField>();
        public List<SuggestionTableField> TableFieldSuggestions { get; set; } = new List<SuggestionTableField>();
        public IntellixTrust IntellixTrust { get; set; }

        public DocumentIndexField this[string fieldName] => Fields.FirstOrDefault(f => f.FieldName == fieldName);

        public Document GetDocumentFromSelfRelation() => FileStore.Document(Cab, Id);
        public Task<DeserializedHttpResponse<Document>> GetDocumentFromSelfRelationAsync() => DeserializedHttpResponse<Document>.Run(GetDocumentFromSelfRelation);
        public Document GetDocumentFromLatestVersionRelation() => FileStore.LatestVersion(Cab, Id);
        public string DeleteSelfRelation() { FileStore.Delete(Cab, Id); return "Document deleted."; }
        public DocumentIndexFields PutToFieldsRelationForDocumentIndexFields(DocumentIndexFields f) => FileStore.UpdateFields(Cab, Id, f.Field);
        public Task<DeserializedHttpResponse<DocumentIndexFields>> PutToFieldsRelationForDocumentIndexFieldsAsync(DocumentIndexFields f) => DeserializedHttpResponse<DocumentIndexFields>.Run(() => PutToFieldsRelationForDocumentIndexFields(f));
        public Task<DeserializedHttpResponse<Stream>> PostToFileDownloadRelationForStreamAsync(FileDownload d) => FileStore.Download(Cab, Id, d);
        /// <summary>
        /// The document is read first, so a missing one fails; after that, this stub returns a
        /// blank PNG rather than a picture of the document.
        /// </summary>
        public Task<DeserializedHttpResponse<Stream>> GetStreamFromThumbnailRelationAsync() => DeserializedHttpResponse<Stream>.Run(() => { FileStore.Document(Cab, Id); return DwStore.BlankPng(); });
        public string PostToLockRelationForString(LockInfo info) => FileStore.Lock(Cab, Id, info);
        public string DeleteLockRelation() => FileStore.Unlock(Cab, Id);
    }

    public class Link
    {
        public string rel;
        public string href;
    }

    /// <summary>A block of a section's pages: a section starts with an empty block, and the next block holds all of its pages.</summary>
    public class Pages
    {
        internal Section Owner;
        public List<Page> Page { get; set; } = new List<Page>();
        public Task<DeserializedHttpResponse<Pages>> GetPagesFromNextBlockRelationAsync() => DeserializedHttpResponse<Pages>.Run(() =>
        {
            if (Owner == null || Owner.PageCount == 0) throw new HttpClientRequestException(System.Net.HttpStatusCode.NotFound, "No pages.");
            return new Pages { Owner = Owner, Page = Enumerable.Range(0, Owner.PageCount).Select(i => new Page { Owner = Owner, PageNum = i }).ToList() };
        });
    }

    public class Section
    {
        internal DwStore FileStore;
        internal string Cab;
        internal int DocId;
        public string Id { get; set; }
        public string ContentType { get; set; }
        public string OriginalFileName { get; set; }
        public DateTime ContentModified { get; set; }
        public long FileSize { get; set; }
        public int PageCount { get; set; }
        public Pages Pages { get; set; } = new Pages();
        public List<Link> Links { get; set; } = new List<Link>();
        public Section GetSectionFromSelfRelation() => FileStore.Document(Cab, DocId).Sections.FirstOrDefault(s => s.Id == Id) ?? throw new HttpClientRequestException(System.Net.HttpStatusCode.NotFound, "Section not found.");
        public Task<DeserializedHttpResponse<Section>> GetSectionFromSelfRelationAsync() => DeserializedHttpResponse<Section>.Run(GetSectionFromSelfRelation);
        public Content.DocumentContent GetDocumentContentFromTextshotRelation() => FileStore.TextShot(Cab, DocId, Id);
    }

    public class Page
    {
        internal Section Owner;
        public int PageNum { get; set; }
        /// <summary>PageNum counts from 0.</summary>
        public Task<DeserializedHttpResponse<Page>> GetPageFromSelfRelationAsync() => DeserializedHttpResponse<Page>.Run(() =>
            PageNum < Owner.GetSectionFromSelfRelation().PageCount ? new Page { Owner = Owner, PageNum = PageNum } : throw new HttpClientRequestException(System.Net.HttpStatusCode.NotFound, "Page not found."));
        /// <summary>
        /// In this stub, every page and image quality gives the same blank PNG, whereas the real
        /// server renders the page.
        /// </summary>
        public Task<DeserializedHttpResponse<Stream>> GetStreamFromThumbnailRelationAsync() => DeserializedHttpResponse<Stream>.Run(() => DwStore.BlankPng());
        public Task<DeserializedHttpResponse<Stream>> GetStreamFromLowQualityImageRelationAsync() => DeserializedHttpResponse<Stream>.Run(() => DwStore.BlankPng());
        public Task<DeserializedHttpResponse<Stream>> GetStreamFromLowQualityImageWithAnnotationRelationAsync() => DeserializedHttpResponse<Stream>.Run(() => DwStore.BlankPng());
    }

    public class FileDownload
    {
        public bool AutoPrint { get; set; }
        public bool DirectDownload { get; set; }
        public bool KeepAnnotations { get; set; }
        public List<int> Layers { get; set; } = new List<int>();
        public FileDownloadType TargetFileType { get; set; }
    }

    public class FileChunk
    {
        public bool Finished { get; set; }
        public string NextRelationLink { get; set; }
    }
    public interface IChunkable { FileChunk FileChunk { get; } }

    public class CheckInActionParameters
    {
        public CheckInReturnDocument CheckInReturnDocument { get; set; }
        public string Comments { get; set; }
        public DocumentVersion DocumentVersion { get; set; }
    }

    /// <summary>A checked-out document: its file name encodes cabinet and document for the check-in.</summary>
    public class CheckOutResult : IDisposable
    {
        public string EncodedFileName { get; set; }
        public void Dispose() { }
    }

    public class LockInfo
    {
        public string Interval { get; set; }
        public string Operation { get; set; }
    }

    public class SelectListExpression
    {
        public int Count { get; set; }
        public int Limit { get; set; }
        public int Start { get; set; }
        public string FieldName { get; set; }
        public string ValuePrefix { get; set; }
        public SortDirection SortDirection { get; set; }
        public bool Typed { get; set; }
        public bool ExcludeExternal { get; set; }
        public DialogExpression DialogExpression { get; set; }
    }

    public class SelectListResult
    {
        internal DwStore FileStore;
        internal string Cab;
        internal SelectListExpression Expr;
        internal int Next;
        public List<string> Value { get; set; } = new List<string>();
        public string NextRelationLink { get; set; }
        public SelectListResult GetSelectListResultFromNextRelation()
        {
            if (NextRelationLink == null) throw new HttpClientRequestException(System.Net.HttpStatusCode.NotFound, "No further values.");
            return FileStore.SelectList(Cab, Expr, Next);
        }
        public Task<DeserializedHttpResponse<SelectListResult>> GetSelectListResultFromNextRelationAsync() => DeserializedHttpResponse<SelectListResult>.Run(GetSelectListResultFromNextRelation);
    }

    public class FileCabinetTransferInfo
    {
        public bool FillIntellix { get; set; }
        public bool KeepSource { get; set; }
        public string SourceFileCabinetId { get; set; }
        public List<int> SourceDocId { get; set; } = new List<int>();
    }

    public class DocumentsTransferInfo
    {
        public List<Document> Documents { get; set; } = new List<Document>();
        public bool KeepSource { get; set; }
        public string SourceFileCabinetId { get; set; }
    }

    public class ContentMergeOperationInfo
    {
        public List<int> Documents { get; set; } = new List<int>();
        public ContentMergeOperation Operation { get; set; }
        public bool Force { get; set; }
    }

    public class BatchUpdateSource { }
    public class BatchUpdateDocumentsSource : BatchUpdateSource { public List<int> Id { get; set; } = new List<int>(); }
    public class BatchUpdateProcessData
    {
        public List<DocumentIndexField> Field { get; set; } = new List<DocumentIndexField>();
        public int BatchSize { get; set; }
        public bool BreakOnError { get; set; }
    }
    public class BatchUpdateProcess
    {
        public BatchUpdateProcessData Data { get; set; }
        public BatchUpdateSource Source { get; set; }
    }
    public class BatchUpdateResultItem
    {
        public Document Document { get; set; }
        public string ErrorMessage { get; set; }
    }
    public class BatchUpdateIndexFieldsResult
    {
        public int SuccessCount { get; set; }
        public List<BatchUpdateResultItem> Item { get; set; } = new List<BatchUpdateResultItem>();
    }
}
