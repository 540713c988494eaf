// Stand-in for the document-management server's client library: the file store behind it. The store is a
// folder (environment variable LORRITO_DW_STORE, default <LocalApplicationData>/LorriTo/DWStore) holding
// server.xml (users, organizations) and cabinets/<folder>/cabinet.xml with the documents beside it
// (<id>.xml plus its files). See README.md, "Document-server stand-in".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DocuWare.Platform.ServerClient.Content;
using DocuWare.Services.Http;
using DocuWare.Services.Http.Client;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DocuWare.Platform.ServerClient
{
    internal class StoreFile
    {
        public StoreFile(string name, string contentType, byte[] bytes) { Name = name; ContentType = contentType; Bytes = bytes; }
        public string Name, ContentType;
        public byte[] Bytes;
    }

    internal class DwStore
    {
        public const string Variable = "LORRITO_DW_STORE";
        readonly string root, user;
        readonly OrganizationRecord org;
        public string Version;

        static readonly string[] SystemFields = { "DWDOCID", "DWPAGECOUNT", "DWSTOREDATETIME", "DWMODDATETIME", "DWSTOREUSER", "DWEXTENSION" };
        static HttpClientRequestException Fail(HttpStatusCode code, string message) => new HttpClientRequestException(code, message);

        public static string Root => Environment.GetEnvironmentVariable(Variable) is string s && s != ""
            ? s : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LorriTo", "DWStore");

        DwStore(string root, string user, OrganizationRecord org, string version) { this.root = root; this.user = user; this.org = org; Version = version; }

        /// <summary>Checks the user against server.xml (Windows login: no password check) and picks the organization (name or id; none: all).</summary>
        public static DwStore Login(string user, string password, string organization, bool windows)
        {
            string root = Root, file = Path.Combine(root, "server.xml");
            if (!File.Exists(file)) throw Fail(HttpStatusCode.ServiceUnavailable, "The document server store has no server.xml: " + root);
            var server = Xml.Load<ServerRecord>(file);
            var u = server.Users.FirstOrDefault(x => string.Equals(x.Name, user, StringComparison.OrdinalIgnoreCase));
            // With windows set, any user name is accepted without a check, even one that
            // server.xml does not list. The real client instead has the server authenticate a
            // Windows login with the caller's credentials.
            if (!windows && (u == null || u.Password != password)) throw Fail(HttpStatusCode.Unauthorized, "The user name or password is incorrect.");
            OrganizationRecord o = null;
            if (!string.IsNullOrEmpty(organization))
                o = server.Organizations.FirstOrDefault(x => string.Equals(x.Name, organization, StringComparison.OrdinalIgnoreCase) || x.Id == organization)
                    ?? throw Fail(HttpStatusCode.Unauthorized, $"The organization '{organization}' does not exist.");
            return new DwStore(root, u?.Name ?? user, o, server.Version);
        }

        ServerRecord Server() => Xml.Load<ServerRecord>(Path.Combine(root, "server.xml"));

        Organization ToOrganization(OrganizationRecord o) => new Organization
        {
            FileStore = this, Id = o.Id, Name = o.Name, SelfRelationLink = "/Organizations/" + o.Id, FilecabinetsRelationLink = "/FileCabinets?orgid=" + o.Id,
            AdditionalInfo = new OrganizationAdditionalInfo { Administrator = o.Administrator, EMail = o.EMail, AddressLines = o.Address, CompanyNames = new List<string> { o.Name }, SystemNumber = o.Id, RuntimeVersion = Version }
        };

        public Organization[] Organizations() => (org != null ? new List<OrganizationRecord> { org } : Server().Organizations).Select(ToOrganization).ToArray();
        public Organization Organization(string name) => Organizations().FirstOrDefault(o => o.Name == name) ?? throw Fail(HttpStatusCode.NotFound, $"Organization '{name}' not found.");

        public UserInfo UserInfo()
        {
            var u = Server().Users.FirstOrDefault(x => string.Equals(x.Name, user, StringComparison.OrdinalIgnoreCase)) ?? new UserRecord { Name = user };
            return new UserInfo
            {
                User = new User { FileStore = this, Name = u.Name, DBName = u.Name.ToUpperInvariant(), EMail = u.EMail, DefaultWebBasket = u.DefaultWebBasket },
                LoginInfo = new LoginInfo { PasswordExpireNotification = "", BookedLicense = DWProductTypes.FullVersion }
            };
        }

        // ---- cabinets and dialogs ----

        IEnumerable<CabinetRecord> CabinetRecords()
        {
            string dir = Path.Combine(root, "cabinets");
            if (!Directory.Exists(dir)) yield break;
            foreach (var d in Directory.GetDirectories(dir).OrderBy(x => x, StringComparer.Ordinal))
            {
                string f = Path.Combine(d, "cabinet.xml");
                if (!File.Exists(f)) continue;
                var c = Xml.Load<CabinetRecord>(f);
                c.Folder = d;
                if (org == null || string.IsNullOrEmpty(c.Organization) || string.Equals(c.Organization, org.Name, StringComparison.OrdinalIgnoreCase) || c.Organization == org.Id)
                    yield return c;
            }
        }

        CabinetRecord Cab(string id) => CabinetRecords().FirstOrDefault(c => string.Equals(c.Id, id, StringComparison.OrdinalIgnoreCase))
            ?? throw Fail(HttpStatusCode.NotFound, $"File cabinet '{id}' not found.");

        static DWFieldType? TypeOf(CabinetRecord c, string name)
        {
            var f = c.Fields.FirstOrDefault(x => x.Name == name);
            if (f != null) return f.Type;
            int i = Array.IndexOf(SystemFields, name);
            return i < 0 ? (DWFieldType?)null : i < 2 ? DWFieldType.Numeric : i < 4 ? DWFieldType.DateTime : DWFieldType.Text;
        }

        FileCabinet ToCabinet(CabinetRecord c)
        {
            var fc = new FileCabinet
            {
                FileStore = this, Id = c.Id, Name = c.Name, Color = c.Color ?? "", Default = c.Default, IsBasket = c.Basket, AssignedCabinetId = c.AssignedCabinetId, AddIndexEntriesInUpperCase = c.UpperCase,
                Fields = c.Fields.Select(f => new FileCabinetField
                {
                    DBFieldName = f.Name, DisplayName = f.Label ?? f.Name, DWFieldType = f.Type, Length = f.Length, Precision = f.Precision, NotEmpty = f.NotEmpty,
                    UsedAsDocumentName = f.DocumentName, FixedEntry = f.FixedEntry, FieldInfoText = f.Info, Scope = f.Global ? FileCabinetFieldScope.Global : FileCabinetFieldScope.User
                }).ToList()
            };
            fc.Fields.AddRange(SystemFields.Select(n => new FileCabinetField { DBFieldName = n, DisplayName = n, DWFieldType = TypeOf(c, n).Value, Scope = FileCabinetFieldScope.System }));
            return fc;
        }

        /// <summary>
        /// orgName is not used here. The list holds the cabinets of the organization picked at
        /// login (every organization when none was picked), plus cabinets whose cabinet.xml names
        /// no organization. The real server lists the cabinets of the organization asked for.
        /// </summary>
        public FileCabinets Cabinets(string orgName) => new FileCabinets { FileCabinet = CabinetRecords().Select(ToCabinet).ToList() };
        /// <summary>
        /// The full argument is ignored, so the cabinet always comes back with every cabinet field
        /// and the system fields appended.
        /// </summary>
        public FileCabinet Cabinet(string id, bool full = true) => ToCabinet(Cab(id));

        DialogInfo ToDialogInfo(CabinetRecord c, DialogRecord d) => new DialogInfo
        {
            FileStore = this, Id = d.Id, Type = d.Type, DisplayName = d.Name, IsDefault = d.Default, Color = d.Color ?? "", AssignedDialogId = d.AssignedDialogId,
            FileCabinetId = c.Id, FileCabinetName = c.Name, StoreDocumentRelationLink = d.Type == DialogTypes.Store ? $"/FileCabinets/{c.Id}/Documents?storeDialogId={d.Id}" : null
        };

        public DialogInfos Dialogs(string cabId, DialogTypes? type)
        {
            var c = Cab(cabId);
            return new DialogInfos { Dialog = c.Dialogs.Where(d => type == null || d.Type == type).Select(d => ToDialogInfo(c, d)).ToList() };
        }

        public Dialog Dialog(string cabId, string dialogId)
        {
            var c = Cab(cabId);
            var d = c.Dialogs.FirstOrDefault(x => x.Id == dialogId) ?? throw Fail(HttpStatusCode.NotFound, $"Dialog '{dialogId}' not found.");
            var fields = d.Fields.Count > 0 ? d.Fields : c.Fields.Select(f => new DialogFieldRecord { Name = f.Name }).ToList();
            return new Dialog
            {
                FileStore = this, Cab = c.Id, DisplayName = d.Name, SelectListRelationLink = $"/FileCabinets/{c.Id}/Dialogs/{d.Id}/SelectList",
                Query = d.Type == DialogTypes.Store ? null : new DialogQuery { FileStore = this, Cab = c.Id },
                Fields = fields.Select(f =>
                {
                    var cf = c.Fields.FirstOrDefault(x => x.Name == f.Name);
                    return new DialogField
                    {
                        FileStore = this, Cab = c.Id, DBFieldName = f.Name, DlgLabel = f.Label ?? cf?.Label ?? f.Name, DWFieldType = TypeOf(c, f.Name) ?? DWFieldType.Text,
                        Length = cf?.Length ?? 0, ReadOnly = f.ReadOnly, SelectListOnly = f.SelectListOnly, Visible = !f.Hidden
                    };
                }).ToList()
            };
        }

        // ---- documents ----

        static string DocFile(CabinetRecord c, int id) => Path.Combine(c.Folder, id + ".xml");

        DocumentRecord Load(CabinetRecord c, int id)
        {
            string f = DocFile(c, id);
            if (!File.Exists(f) || new FileInfo(f).Length == 0) throw Fail(HttpStatusCode.NotFound, $"Document {id} not found in file cabinet '{c.Name}'.");
            return Xml.Load<DocumentRecord>(f);
        }

        void Save(CabinetRecord c, DocumentRecord d) { d.Modified = DateTime.Now; Xml.Save(d, DocFile(c, d.Id)); }

        IEnumerable<DocumentRecord> Current(CabinetRecord c) => Directory.GetFiles(c.Folder, "*.xml")
            .Where(f => Regex.IsMatch(Path.GetFileName(f), @"^\d+\.xml$") && new FileInfo(f).Length > 0)
            .Select(f => { try { return Xml.Load<DocumentRecord>(f); } catch (IOException) { return null; } }).Where(d => d != null && d.NextVersion == 0);

        /// <summary>Creates an empty record with the wanted id when free, else the next free id (safe against other processes).</summary>
        DocumentRecord Create(CabinetRecord c, int wanted = 0)
        {
            int id = Directory.GetFiles(c.Folder, "*.xml").Select(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out var n) ? n : 0).DefaultIfEmpty(0).Max();
            for (int next = wanted > 0 ? wanted : ++id; ; next = ++id)
            {
                try { using (new FileStream(DocFile(c, next), FileMode.CreateNew)) { } id = next; break; }
                catch (IOException) when (File.Exists(DocFile(c, next))) { }
            }
            return new DocumentRecord { Id = id, Created = DateTime.Now, StoredBy = user };
        }

        static bool IsNumber(DWFieldType t) => t == DWFieldType.Numeric || t == DWFieldType.Integer;
        static bool IsDecimal(DWFieldType t) => t == DWFieldType.Decimal || t == DWFieldType.Currency;

        /// <summary>A stored value as the typed index field the server returns.</summary>
        static DocumentIndexField ToField(string name, string label, DWFieldType t, ValueRecord v)
        {
            var f = new DocumentIndexField { FieldName = name, FieldLabel = label };
            var ic = CultureInfo.InvariantCulture;
            string s = v?.Text;
            if (t == DWFieldType.Keywords) { f.ItemElementName = ItemChoiceType.Keywords; if (v != null && v.Keywords.Count > 0) f.Item = new DocumentIndexFieldKeywords { Keyword = v.Keywords.ToList() }; }
            else if (t == DWFieldType.Table)
            {
                f.ItemElementName = ItemChoiceType.Table;
                if (v != null && v.Rows.Count > 0) f.Item = new DocumentIndexFieldTable { Row = v.Rows.Select(r => new DocumentIndexFieldTableRow { ColumnValue = r.Columns.Select(x => ToField(x.Name, x.Name, DWFieldType.Text, x)).ToList() }).ToList() };
            }
            else if (IsNumber(t)) { f.ItemElementName = ItemChoiceType.Int; if (!string.IsNullOrEmpty(s)) { var m = decimal.Parse(s, ic); if (m == decimal.Truncate(m) && Math.Abs(m) <= int.MaxValue) f.Item = (int)m; else { f.Item = m; f.ItemElementName = ItemChoiceType.Decimal; } } }
            else if (IsDecimal(t)) { f.ItemElementName = ItemChoiceType.Decimal; if (!string.IsNullOrEmpty(s)) f.Item = decimal.Parse(s, ic); }
            else if (t == DWFieldType.Date) { f.ItemElementName = ItemChoiceType.Date; if (!string.IsNullOrEmpty(s)) f.Item = DateTime.Parse(s, ic).Date; }
            else if (t == DWFieldType.DateTime) { f.ItemElementName = ItemChoiceType.DateTime; if (!string.IsNullOrEmpty(s)) f.Item = DateTime.Parse(s, ic); }
            else { f.ItemElementName = t == DWFieldType.Memo ? ItemChoiceType.Memo : ItemChoiceType.String; if (!string.IsNullOrEmpty(s)) f.Item = s; }
            f.IsNull = f.Item == null;
            return f;
        }

        /// <summary>An index field sent by a client as the stored value of a cabinet field (400 on a value that does not fit).</summary>
        static ValueRecord ToRecord(FieldRecord cf, DocumentIndexField f, bool upper)
        {
            var v = new ValueRecord { Name = cf.Name };
            object item = f.IsNull ? null : f.Item;
            if (item == null || item as string == "") return v;
            var ic = CultureInfo.InvariantCulture;
            try
            {
                if (cf.Type == DWFieldType.Keywords) v.Keywords = item is DocumentIndexFieldKeywords k ? k.Keyword.ToList() : new List<string> { item.ToString() };
                else if (cf.Type == DWFieldType.Table)
                    v.Rows = ((DocumentIndexFieldTable)item).Row.Select(r => new RowRecord { Columns = r.ColumnValue.Select(x => new ValueRecord { Name = x.FieldName, Text = x.IsNull ? null : QueryEvaluator.Text(x.Item) }).ToList() }).ToList();
                else if (IsNumber(cf.Type) || IsDecimal(cf.Type))
                    v.Text = (item is string s ? decimal.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture) : Convert.ToDecimal(item)).ToString(ic);
                else if (cf.Type == DWFieldType.Date || cf.Type == DWFieldType.DateTime)
                {
                    var d = item is string s ? DateTime.Parse(s, CultureInfo.CurrentCulture) : Convert.ToDateTime(item);
                    v.Text = cf.Type == DWFieldType.Date ? d.ToString("yyyy-MM-dd", ic) : d.ToString("yyyy-MM-ddTHH:mm:ss", ic);
                }
                else v.Text = upper ? QueryEvaluator.Text(item).ToUpper() : QueryEvaluator.Text(item);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw Fail(HttpStatusCode.BadRequest, $"The value '{item}' is not valid for field '{cf.Name}' ({cf.Type}).");
            }
            if (cf.Length > 0 && v.Text != null && v.Text.Length > cf.Length)
                throw Fail(HttpStatusCode.BadRequest, $"The value for field '{cf.Name}' is longer than {cf.Length} characters.");
            return v;
        }

        /// <summary>Writes index fields into a record; system fields are skipped, unknown fields refused.</summary>
        static void Apply(CabinetRecord c, DocumentRecord d, IEnumerable<DocumentIndexField> fields)
        {
            foreach (var f in fields ?? new DocumentIndexField[0])
            {
                if (SystemFields.Contains(f.FieldName)) continue;
                var cf = c.Fields.FirstOrDefault(x => x.Name == f.FieldName) ?? throw Fail(HttpStatusCode.BadRequest, $"Field '{f.FieldName}' does not exist in file cabinet '{c.Name}'.");
                d.Fields.RemoveAll(x => x.Name == cf.Name);
                d.Fields.Add(ToRecord(cf, f, c.UpperCase));
            }
        }

        Document ToDocument(CabinetRecord c, DocumentRecord d)
        {
            string self = $"/FileCabinets/{c.Id}/Documents/{d.Id}";
            var doc = new Document
            {
                FileStore = this, Cab = c.Id, Id = d.Id, CreatedAt = d.Created, CreatedAtSpecified = true, LastModified = d.Modified, LastModifiedSpecified = true,
                SelfRelationLink = self, FileDownloadRelationLink = self + "/FileDownload", IntellixTrust = d.Intellix,
                Version = new DocumentVersion { Major = int.Parse((d.Version ?? "1").Split('.')[0]), Minor = (d.Version ?? "").Contains('.') ? int.Parse(d.Version.Split('.')[1]) : 0 }
            };
            doc.Fields = c.Fields.Select(f => ToField(f.Name, f.Label ?? f.Name, f.Type, d.Fields.FirstOrDefault(v => v.Name == f.Name))).ToList();
            int n = 0;
            foreach (var s in d.Sections)
            {
                string path = Path.Combine(c.Folder, s.File);
                var sec = new Section
                {
                    FileStore = this, Cab = c.Id, DocId = d.Id, Id = $"{d.Id}-{n++}", ContentType = s.ContentType ?? ContentTypeOf(s.File), OriginalFileName = s.Name ?? s.File,
                    FileSize = File.Exists(path) ? new FileInfo(path).Length : 0, ContentModified = File.Exists(path) ? File.GetLastWriteTime(path) : d.Modified, PageCount = s.Pages,
                    Links = new List<Link> { new Link { rel = "content", href = $"{self}/Sections/{d.Id}-{n - 1}/Data" } }
                };
                sec.Pages.Owner = sec;
                doc.Sections.Add(sec);
            }
            doc.ContentType = doc.Sections.FirstOrDefault()?.ContentType;
            doc.Flags.IsDBRecord = d.Sections.Count == 0;
            doc.FileSize = doc.Sections.Sum(s => s.FileSize);
            doc.TotalPages = doc.Sections.Sum(s => s.PageCount);
            var docName = c.Fields.FirstOrDefault(f => f.DocumentName);
            doc.Title = d.Title ?? (docName == null ? null : d.Fields.FirstOrDefault(v => v.Name == docName.Name)?.Text) ?? doc.Sections.Select(s => Path.GetFileNameWithoutExtension(s.OriginalFileName)).FirstOrDefault();
            object[] sys = { d.Id, doc.TotalPages, d.Created, d.Modified, d.StoredBy, Path.GetExtension(doc.Sections.FirstOrDefault()?.OriginalFileName ?? "") is string x && x != "" ? x : null };
            for (int i = 0; i < SystemFields.Length; i++)
            {
                var t = TypeOf(c, SystemFields[i]).Value;
                doc.Fields.Add(new DocumentIndexField { FieldName = SystemFields[i], FieldLabel = SystemFields[i], Item = sys[i], IsNull = sys[i] == null, ItemElementName = t == DWFieldType.Numeric ? ItemChoiceType.Int : t == DWFieldType.DateTime ? ItemChoiceType.DateTime : ItemChoiceType.String });
            }
            doc.Suggestions = d.Suggestions.Select(s =>
            {
                var f = ToField(s.Field, s.Field, TypeOf(c, s.Field) ?? DWFieldType.Text, new ValueRecord { Text = s.Text });
                return new SuggestionField
                {
                    DBName = s.Field, Name = c.Fields.FirstOrDefault(x => x.Name == s.Field)?.Label ?? s.Field, Confidence = s.Confidence,
                    Value = new List<SuggestionValue> { new SuggestionValue { Item = f.Item, ItemElementName = f.ItemElementName } }
                };
            }).ToList();
            doc.TableFieldSuggestions = d.TableSuggestions.GroupBy(t => t.Field).Select(g => new SuggestionTableField
            {
                DBName = g.Key,
                Table = g.Select(t => new SuggestionTable { Trust = t.Trust, Cell = t.Cells.Select(x => new SuggestionCellValue { RowNumber = x.Row, ColumnName = x.Column, Mapped = x.Mapped, Item = x.Text, TextFallback = x.Fallback }).ToList() }).ToList()
            }).ToList();
            return doc;
        }

        public Document Document(string cabId, int id) { var c = Cab(cabId); return ToDocument(c, Load(c, id)); }

        public DocumentsQueryResult Query(string cabId, DialogExpression e, int start, int count)
        {
            var c = Cab(cabId);
            var docs = Current(c).Select(d => ToDocument(c, d)).ToList();
            var hits = QueryEvaluator.Sort(docs.Where(d => QueryEvaluator.Matches(e, n => d[n], n => TypeOf(c, n))), e, n => TypeOf(c, n));
            var page = count > 0 ? hits.Skip(start).Take(count).ToList() : hits.Skip(start).ToList();
            bool more = start + page.Count < hits.Count;
            return new DocumentsQueryResult
            {
                FileStore = this, Cab = c.Id, Expr = e, Start = start, PageSize = count, Items = page, Title = c.Name, TimeStamp = DateTime.Now,
                Count = new QueryCount { Value = hits.Count, HasMore = more },
                NextRelationLink = more ? $"/FileCabinets/{c.Id}/Query/Results?start={start + page.Count}&count={count}" : null
            };
        }

        void DeleteRecord(CabinetRecord c, DocumentRecord d)
        {
            foreach (var s in d.Sections) File.Delete(Path.Combine(c.Folder, s.File));
            File.Delete(DocFile(c, d.Id));
        }

        public void Delete(string cabId, int id) { var c = Cab(cabId); var d = Load(c, id); CheckLock(d); DeleteRecord(c, d); }

        public DocumentIndexFields UpdateFields(string cabId, int id, List<DocumentIndexField> fields)
        {
            var c = Cab(cabId);
            var d = Load(c, id);
            CheckLock(d);
            Apply(c, d, fields);
            Save(c, d);
            return new DocumentIndexFields { Field = ToDocument(c, d).Fields };
        }

        /// <summary>Updates each document; Item lists the documents that failed, with the reason.</summary>
        public BatchUpdateIndexFieldsResult BatchUpdate(string cabId, List<int> ids, BatchUpdateProcessData data)
        {
            var c = Cab(cabId);
            var r = new BatchUpdateIndexFieldsResult();
            foreach (int id in ids ?? new List<int>())
            {
                try
                {
                    UpdateFields(cabId, id, data.Field);
                    r.SuccessCount++;
                }
                catch (HttpClientRequestException e)
                {
                    r.Item.Add(new BatchUpdateResultItem { Document = new Document { FileStore = this, Cab = c.Id, Id = id, Title = File.Exists(DocFile(c, id)) ? ToDocument(c, Load(c, id)).Title : null }, ErrorMessage = e.Message });
                    if (data.BreakOnError) break;
                }
            }
            return r;
        }

        // ---- files ----

        static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".pdf", "application/pdf" }, { ".txt", "text/plain" }, { ".xml", "text/xml" }, { ".htm", "text/html" }, { ".html", "text/html" }, { ".png", "image/png" },
            { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".tif", "image/tiff" }, { ".tiff", "image/tiff" }, { ".zip", "application/zip" },
            { ".doc", "application/msword" }, { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" }, { ".msg", "application/vnd.ms-outlook" }
        };
        static string ContentTypeOf(string name) => Types.TryGetValue(Path.GetExtension(name ?? ""), out var t) ? t : "application/octet-stream";
        static string ExtensionOf(string contentType) => Types.FirstOrDefault(t => t.Value == contentType).Key ?? ".bin";

        static int PdfPages(byte[] bytes)
        {
            try { using (var p = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import)) return Math.Max(1, p.PageCount); }
            catch { return 1; }
        }

        /// <summary>Adds files as sections of a record (text files also give their full text).</summary>
        void AddFiles(CabinetRecord c, DocumentRecord d, IEnumerable<StoreFile> files)
        {
            foreach (var f in files)
            {
                string ct = string.IsNullOrEmpty(f.ContentType) ? ContentTypeOf(f.Name) : f.ContentType;
                string ext = Path.GetExtension(f.Name ?? "");
                string file = $"{d.Id}.{d.Sections.Count + 1}{(ext == "" ? ExtensionOf(ct) : ext)}";
                File.WriteAllBytes(Path.Combine(c.Folder, file), f.Bytes);
                var s = new SectionRecord { File = file, Name = f.Name ?? file, ContentType = ct, Pages = ct == "application/pdf" ? PdfPages(f.Bytes) : 1 };
                if (ct == "text/plain") s.Text.Add(Encoding.UTF8.GetString(f.Bytes));
                d.Sections.Add(s);
            }
        }

        public Document Store(string cabId, Document index, List<StoreFile> files)
        {
            var c = Cab(cabId);
            var d = Create(c);
            try
            {
                d.Title = string.IsNullOrEmpty(index?.Title) ? null : index.Title;
                Apply(c, d, index?.Fields);
                AddFiles(c, d, files);
                Save(c, d);
            }
            catch { DeleteRecord(c, d); throw; }
            return ToDocument(c, d);
        }

        public Document StoreStream(string cabId, string contentType, Stream stream)
        {
            var m = new MemoryStream();
            stream.CopyTo(m);
            return Store(cabId, null, new List<StoreFile> { new StoreFile("document" + ExtensionOf(contentType), contentType, m.ToArray()) });
        }

        byte[] Bytes(CabinetRecord c, SectionRecord s) => File.ReadAllBytes(Path.Combine(c.Folder, s.File));

        static byte[] MergePdf(IEnumerable<byte[]> pdfs)
        {
            using (var target = new PdfDocument())
            {
                foreach (var b in pdfs)
                    using (var src = PdfReader.Open(new MemoryStream(b), PdfDocumentOpenMode.Import))
                        foreach (var p in src.Pages) target.AddPage(p);
                var m = new MemoryStream();
                target.Save(m, false);
                return m.ToArray();
            }
        }

        /// <summary>Original (one file, else zip), PDF (PDF files only, joined) or zip, with content type and file name.</summary>
        public Task<DeserializedHttpResponse<Stream>> Download(string cabId, int id, FileDownload request)
        {
            var r = new DeserializedHttpResponse<Stream>();
            try
            {
                var c = Cab(cabId);
                var d = Load(c, id);
                var doc = ToDocument(c, d);
                if (d.Sections.Count == 0) throw Fail(HttpStatusCode.NotFound, $"Document {id} has no files.");
                string name = doc.Title ?? id.ToString(), type;
                byte[] bytes;
                var kind = request?.TargetFileType ?? FileDownloadType.Auto;
                if (kind == FileDownloadType.PDF)
                {
                    // A document holding any file that is not PDF fails here with 415. The real
                    // server renders such files into the PDF it delivers.
                    if (d.Sections.Any(s => (s.ContentType ?? ContentTypeOf(s.File)) != "application/pdf"))
                        throw Fail(HttpStatusCode.UnsupportedMediaType, $"Document {id} holds files that are not PDF; this server delivers only PDF files as PDF.");
                    bytes = d.Sections.Count == 1 ? Bytes(c, d.Sections[0]) : MergePdf(d.Sections.Select(s => Bytes(c, s)));
                    type = "application/pdf"; name += ".pdf";
                }
                else if (kind != FileDownloadType.Zip && d.Sections.Count == 1)
                {
                    bytes = Bytes(c, d.Sections[0]); type = d.Sections[0].ContentType ?? ContentTypeOf(d.Sections[0].File); name = d.Sections[0].Name ?? d.Sections[0].File;
                }
                else
                {
                    var m = new MemoryStream();
                    using (var zip = new ZipArchive(m, ZipArchiveMode.Create, true))
                        foreach (var s in d.Sections)
                            using (var e = zip.CreateEntry(s.Name ?? s.File).Open()) { var b = Bytes(c, s); e.Write(b, 0, b.Length); }
                    bytes = m.ToArray(); type = "application/zip"; name += ".zip";
                }
                var content = new ByteArrayContent(bytes);
                content.Headers.ContentType = new MediaTypeHeaderValue(type);
                content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = name };
                r.ContentHeaders = content.Headers;
                r.Content = new MemoryStream(bytes);
            }
            catch (HttpClientRequestException e) { r.StatusCode = e.StatusCode; r.Exception = e; }
            return Task.FromResult(r);
        }

        // ---- transfer, merge, versions ----

        DocumentRecord Copy(CabinetRecord from, DocumentRecord src, CabinetRecord to, bool move)
        {
            var d = Create(to, move ? src.Id : 0);
            d.Title = src.Title; d.Created = src.Created; d.StoredBy = src.StoredBy; d.Intellix = src.Intellix; d.Suggestions = src.Suggestions; d.TableSuggestions = src.TableSuggestions;
            d.Fields = src.Fields.Where(v => to.Fields.Any(f => f.Name == v.Name)).ToList();
            AddFiles(to, d, src.Sections.Select(s => new StoreFile(s.Name, s.ContentType, Bytes(from, s))));
            for (int i = 0; i < src.Sections.Count; i++) d.Sections[i].Text = src.Sections[i].Text;
            return d;
        }

        /// <summary>Copies (or moves, keeping the id where it is free) documents into this cabinet or tray, with the index data they carry when given.</summary>
        public DocumentsQueryResult Transfer(string destId, string srcId, List<Document> docs, bool keepSource, bool withFields)
        {
            CabinetRecord to = Cab(destId), from = Cab(srcId);
            var items = new List<Document>();
            foreach (var doc in docs)
            {
                var src = Load(from, doc.Id);
                if (!keepSource) CheckLock(src);
                var d = Copy(from, src, to, !keepSource);
                try { if (withFields) Apply(to, d, doc.Fields); Save(to, d); }
                catch { DeleteRecord(to, d); throw; }
                if (!keepSource) DeleteRecord(from, src);
                items.Add(ToDocument(to, d));
            }
            return new DocumentsQueryResult { FileStore = this, Cab = to.Id, Items = items, Count = new QueryCount { Value = items.Count } };
        }

        /// <summary>Joins documents into the first: clip keeps each file as a section, staple joins PDF files into one (other files stay sections). The others are removed.</summary>
        public Document Merge(string cabId, ContentMergeOperationInfo info)
        {
            var c = Cab(cabId);
            var recs = info.Documents.Select(id => Load(c, id)).ToList();
            if (recs.Count == 0) throw Fail(HttpStatusCode.BadRequest, "No documents to merge.");
            if (!info.Force) recs.ForEach(CheckLock);
            var first = recs[0];
            var all = recs.SelectMany(r => r.Sections.Select(s => new { s, b = Bytes(c, s) })).ToList();
            var old = first.Sections.ToList();
            first.Sections.Clear();
            if (info.Operation == ContentMergeOperation.Staple && all.Count > 1 && all.All(x => (x.s.ContentType ?? ContentTypeOf(x.s.File)) == "application/pdf"))
                AddFiles(c, first, new[] { new StoreFile(all[0].s.Name, "application/pdf", MergePdf(all.Select(x => x.b))) });
            else
                AddFiles(c, first, all.Select(x => new StoreFile(x.s.Name, x.s.ContentType, x.b)));
            if (first.Sections.Count == all.Count) for (int i = 0; i < all.Count; i++) first.Sections[i].Text = all[i].s.Text;
            else first.Sections[0].Text = all.SelectMany(x => x.s.Text).ToList();
            foreach (var s in old) if (!first.Sections.Any(n => n.File == s.File)) File.Delete(Path.Combine(c.Folder, s.File));
            Save(c, first);
            foreach (var r in recs.Skip(1)) DeleteRecord(c, r);
            return ToDocument(c, first);
        }

        public CheckOutResult CheckOut(string cabId, int id)
        {
            var c = Cab(cabId);
            var d = Load(c, id);
            if (d.NextVersion != 0) throw Fail(HttpStatusCode.BadRequest, $"Document {id} is not the latest version.");
            CheckLock(d);
            if (!string.IsNullOrEmpty(d.CheckedOutBy) && d.CheckedOutBy != user) throw Fail(HttpStatusCode.Conflict, $"Document {id} is checked out by {d.CheckedOutBy}.");
            d.CheckedOutBy = user;
            Save(c, d);
            return new CheckOutResult { EncodedFileName = $"{c.Id}_{id}{Path.GetExtension(d.Sections.FirstOrDefault()?.Name ?? "")}" };
        }

        /// <summary>Checks in a file named as check-out named it: a new version (new id) with the old index data; the old one points to it.</summary>
        public Document CheckIn(FileInfo file, CheckInActionParameters p)
        {
            var m = Regex.Match(file.Name, @"^([0-9a-fA-F-]{36})_(\d+)");
            if (!m.Success) throw Fail(HttpStatusCode.BadRequest, $"'{file.Name}' is not the name of a checked-out document.");
            var c = Cab(m.Groups[1].Value);
            var old = Load(c, int.Parse(m.Groups[2].Value));
            if (old.CheckedOutBy != user) throw Fail(HttpStatusCode.Conflict, $"Document {old.Id} is not checked out by {user}.");
            var d = Create(c);
            d.Title = old.Title; d.Created = old.Created; d.StoredBy = old.StoredBy; d.Fields = old.Fields;
            var v = p?.DocumentVersion;
            d.Version = v != null ? $"{v.Major}.{v.Minor}" : $"{ToDocument(c, old).Version.Major + 1}.0";
            AddFiles(c, d, new[] { new StoreFile(old.Sections.FirstOrDefault()?.Name ?? file.Name, null, File.ReadAllBytes(file.FullName)) });
            Save(c, d);
            old.NextVersion = d.Id; old.CheckedOutBy = null;
            Save(c, old);
            return ToDocument(c, d);
        }

        public Document LatestVersion(string cabId, int id)
        {
            var c = Cab(cabId);
            var d = Load(c, id);
            while (d.NextVersion != 0) d = Load(c, d.NextVersion);
            return ToDocument(c, d);
        }

        // ---- locks, text shot, select lists ----

        bool HeldByOther(DocumentRecord d) => !string.IsNullOrEmpty(d.LockedBy) && d.LockedBy != user && d.LockedUntil > DateTime.Now;

        /// <summary>403 when another user holds the document's lock; the message ends with the holder and a 14-character tail.</summary>
        void CheckLock(DocumentRecord d)
        {
            if (HeldByOther(d)) throw Fail(HttpStatusCode.Forbidden, $"Document {d.Id} is locked by user: {d.LockedBy} (lock active)");
        }

        public string Lock(string cabId, int id, LockInfo info)
        {
            var c = Cab(cabId);
            var d = Load(c, id);
            CheckLock(d);
            d.LockedBy = user;
            d.LockedUntil = DateTime.Now + (TimeSpan.TryParse(info?.Interval, CultureInfo.InvariantCulture, out var t) ? t : TimeSpan.FromMinutes(5));
            Xml.Save(d, DocFile(c, id));
            return "Locked";
        }

        public string Unlock(string cabId, int id)
        {
            var c = Cab(cabId);
            var d = Load(c, id);
            CheckLock(d);
            d.LockedBy = null; d.LockedUntil = default(DateTime);
            Xml.Save(d, DocFile(c, id));
            return "Unlocked";
        }

        /// <summary>The section's stored full text: per page one text zone, lines of words and spaces.</summary>
        public DocumentContent TextShot(string cabId, int docId, string sectionId)
        {
            var c = Cab(cabId);
            var d = Load(c, docId);
            int n = int.Parse(sectionId.Substring(sectionId.IndexOf('-') + 1));
            if (n >= d.Sections.Count) throw Fail(HttpStatusCode.NotFound, $"Section {sectionId} not found.");
            // Words come without any position or size on the page. This differs from the real
            // server's text shot, which places each zone, line and word on the page.
            var content = new DocumentContent();
            foreach (var text in d.Sections[n].Text)
            {
                var zone = new TextZone();
                foreach (var line in text.Replace("\r", "").Split('\n'))
                {
                    var ln = new Content.Line();
                    foreach (var w in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (ln.Items.Count > 0) ln.Items.Add(new Space());
                        ln.Items.Add(new Word { Value = w });
                    }
                    zone.Ln.Add(ln);
                }
                content.Pages.Add(new PageContent { Items = new List<RectangleBase> { zone } });
            }
            return content;
        }

        /// <summary>A fixed list of the cabinet, else the distinct values of the field (in documents matching the expression's filter); prefix, sort, limit, pages of Count.</summary>
        public SelectListResult SelectList(string cabId, SelectListExpression e, int start)
        {
            var c = Cab(cabId);
            var t = TypeOf(c, e.FieldName) ?? throw Fail(HttpStatusCode.BadRequest, $"Field '{e.FieldName}' does not exist in file cabinet '{c.Name}'.");
            var fixedList = c.SelectLists.FirstOrDefault(l => l.Field == e.FieldName);
            IEnumerable<string> values = fixedList != null ? fixedList.Values : Current(c).Select(d => ToDocument(c, d))
                .Where(d => QueryEvaluator.Matches(e.DialogExpression, n => d[n], n => TypeOf(c, n))).Select(d => d[e.FieldName]).Where(f => f != null && !f.IsNull)
                .SelectMany(f => f.Item is DocumentIndexFieldKeywords k ? k.Keyword : new List<string> { QueryEvaluator.Text(f.Item) });
            values = values.Where(v => !string.IsNullOrEmpty(v)).Distinct(StringComparer.CurrentCultureIgnoreCase);
            if (!string.IsNullOrEmpty(e.ValuePrefix)) values = values.Where(v => v.StartsWith(e.ValuePrefix, StringComparison.CurrentCultureIgnoreCase));
            var list = (e.SortDirection == SortDirection.Desc ? values.OrderByDescending(v => v, StringComparer.CurrentCultureIgnoreCase) : values.OrderBy(v => v, StringComparer.CurrentCultureIgnoreCase)).ToList();
            if (e.Limit > 0) list = list.Take(e.Limit).ToList();
            var page = e.Count > 0 ? list.Skip(start).Take(e.Count).ToList() : list.Skip(start).ToList();
            bool more = start + page.Count < list.Count;
            return new SelectListResult { FileStore = this, Cab = c.Id, Expr = e, Next = start + page.Count, Value = page, NextRelationLink = more ? $"/FileCabinets/{c.Id}/SelectList?start={start + page.Count}" : null };
        }

        public static Stream BlankPng() => new MemoryStream(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
    }
}
