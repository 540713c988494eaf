using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using DocuWare.Platform.ServerClient;

namespace LorriTo.Tests
{
    /// <summary>
    /// A fresh document-server store in a temp folder, pointed to by LORRITO_DW_STORE until Dispose (which
    /// restores the variable and deletes the folder). Values are written as the store keeps them: dates
    /// yyyy-MM-dd[THH:mm:ss], numbers with '.', keywords joined by '|'.
    /// </summary>
    public sealed class TestStore : IDisposable
    {
        private readonly string previous = Environment.GetEnvironmentVariable("LORRITO_DW_STORE");
        private readonly ServerRecord server = new ServerRecord();
        private readonly Dictionary<string, CabinetRecord> cabinets = new Dictionary<string, CabinetRecord>();

        /// <summary>The store folder.</summary>
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "dwstore-" + Guid.NewGuid().ToString("N"));

        /// <summary>Creates the empty store and points LORRITO_DW_STORE at it.</summary>
        public TestStore()
        {
            Directory.CreateDirectory(Path.Combine(Root, "cabinets"));
            Save(server, Path.Combine(Root, "server.xml"));
            Environment.SetEnvironmentVariable("LORRITO_DW_STORE", Root);
        }

        /// <summary>Adds a user with a password.</summary>
        public TestStore User(string name, string password, string email = null)
        {
            server.Users.Add(new UserRecord { Name = name, Password = password, EMail = email });
            Save(server, Path.Combine(Root, "server.xml"));
            return this;
        }

        /// <summary>Adds an organization.</summary>
        public TestStore Organization(string name, string id = "1")
        {
            server.Organizations.Add(new OrganizationRecord { Id = id, Name = name });
            Save(server, Path.Combine(Root, "server.xml"));
            return this;
        }

        /// <summary>Adds a file cabinet with fields "NAME[:Type[:Length]]" (Type a DWFieldType name, default Text); returns its id.</summary>
        public string Cabinet(string name, params string[] fields) => AddCabinet(new CabinetRecord { Name = name }, fields);

        /// <summary>Adds a tray assigned to a cabinet, with fields as for Cabinet; returns its id.</summary>
        public string Tray(string name, string assignedCabinetId, params string[] fields) => AddCabinet(new CabinetRecord { Name = name, Basket = true, AssignedCabinetId = assignedCabinetId }, fields);

        /// <summary>Adds a dialog of a cabinet showing the given fields (none: all); returns its id.</summary>
        public string Dialog(string cabinetId, DialogTypes type, params string[] fields)
        {
            var d = new DialogRecord { Id = Guid.NewGuid().ToString(), Name = type + " dialog", Type = type, Fields = fields.Select(f => new DialogFieldRecord { Name = f }).ToList() };
            return Change(cabinetId, c => c.Dialogs.Add(d)).Dialogs.Last().Id;
        }

        /// <summary>Adds a fixed select list for a field of a cabinet.</summary>
        public TestStore SelectList(string cabinetId, string field, params string[] values)
        {
            Change(cabinetId, c => c.SelectLists.Add(new SelectListRecord { Field = field, Values = values.ToList() }));
            return this;
        }

        /// <summary>Adds a document with values "FIELD=value" (no files: a database record); returns its id.</summary>
        public int Document(string cabinetId, params string[] values)
        {
            var c = cabinets[cabinetId];
            int id = Directory.GetFiles(c.Folder, "*.xml").Select(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
            var d = new DocumentRecord { Id = id, Created = DateTime.Now, Modified = DateTime.Now, StoredBy = server.Users.FirstOrDefault()?.Name };
            foreach (var v in values.Select(v => v.Split(new[] { '=' }, 2)))
                d.Fields.Add(c.Fields.First(f => f.Name == v[0]).Type == DWFieldType.Keywords ? new ValueRecord { Name = v[0], Keywords = v[1].Split('|').ToList() } : new ValueRecord { Name = v[0], Text = v[1] });
            Save(d, DocFile(cabinetId, id));
            return id;
        }

        /// <summary>Adds a file (a section) to a document, with optional full text (one string per page).</summary>
        public TestStore File(string cabinetId, int docId, string name, byte[] content, params string[] fullText)
        {
            var d = Read(cabinetId, docId);
            string file = $"{docId}.{d.Sections.Count + 1}{Path.GetExtension(name)}";
            System.IO.File.WriteAllBytes(Path.Combine(cabinets[cabinetId].Folder, file), content);
            string type = name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? "application/pdf" : name.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) ? "text/plain" : "application/octet-stream";
            d.Sections.Add(new SectionRecord { File = file, Name = name, ContentType = type, Pages = Math.Max(1, fullText.Length), Text = fullText.ToList() });
            Save(d, DocFile(cabinetId, docId));
            return this;
        }

        /// <summary>Adds a text file whose content is also its full text.</summary>
        public TestStore Text(string cabinetId, int docId, string name, string text) => File(cabinetId, docId, name, Encoding.UTF8.GetBytes(text), text);

        /// <summary>Adds an Intellix suggestion to a document (and marks its analysis finished).</summary>
        public TestStore Suggest(string cabinetId, int docId, string field, string value, IntellixFieldTrust confidence)
        {
            var d = Read(cabinetId, docId);
            d.Intellix = IntellixTrust.Finished;
            d.Suggestions.Add(new SuggestionRecord { Field = field, Text = value, Confidence = confidence });
            Save(d, DocFile(cabinetId, docId));
            return this;
        }

        /// <summary>Lets another user hold the lock of a document for a while.</summary>
        public TestStore Lock(string cabinetId, int docId, string user, TimeSpan forHowLong)
        {
            var d = Read(cabinetId, docId);
            d.LockedBy = user;
            d.LockedUntil = DateTime.Now + forHowLong;
            Save(d, DocFile(cabinetId, docId));
            return this;
        }

        /// <summary>A one-page blank PDF file.</summary>
        public static byte[] Pdf()
        {
            using (var pdf = new PdfSharp.Pdf.PdfDocument())
            {
                pdf.AddPage();
                var m = new MemoryStream();
                pdf.Save(m, false);
                return m.ToArray();
            }
        }

        /// <summary>Whether the document still exists.</summary>
        public bool Exists(string cabinetId, int docId) => System.IO.File.Exists(DocFile(cabinetId, docId));

        /// <summary>The stored text of a field of a document (null when empty; keywords joined by '|').</summary>
        public string Value(string cabinetId, int docId, string field)
        {
            var v = Read(cabinetId, docId).Fields.FirstOrDefault(f => f.Name == field);
            return v == null ? null : v.Keywords.Count > 0 ? string.Join("|", v.Keywords) : v.Text;
        }

        /// <summary>The ids of the current documents of a cabinet or tray (old versions left out).</summary>
        public List<int> Documents(string cabinetId) => Directory.GetFiles(cabinets[cabinetId].Folder, "*.xml").Where(f => !f.EndsWith("cabinet.xml"))
            .Select(f => Load<DocumentRecord>(f)).Where(d => d.NextVersion == 0).Select(d => d.Id).OrderBy(i => i).ToList();

        /// <summary>Restores LORRITO_DW_STORE and deletes the store.</summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("LORRITO_DW_STORE", previous);
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        private DocumentRecord Read(string cabinetId, int docId) => Load<DocumentRecord>(DocFile(cabinetId, docId));

        private string DocFile(string cabinetId, int docId) => Path.Combine(cabinets[cabinetId].Folder, docId + ".xml");

        private string AddCabinet(CabinetRecord c, string[] fields)
        {
            c.Id = Guid.NewGuid().ToString();
            c.Organization = server.Organizations.FirstOrDefault()?.Name;
            c.Fields = fields.Select(f => f.Split(':')).Select(p => new FieldRecord
            {
                Name = p[0], Label = p[0], Type = p.Length > 1 ? (DWFieldType)Enum.Parse(typeof(DWFieldType), p[1]) : DWFieldType.Text, Length = p.Length > 2 ? int.Parse(p[2]) : 0
            }).ToList();
            c.Folder = Path.Combine(Root, "cabinets", c.Id);
            Directory.CreateDirectory(c.Folder);
            cabinets[c.Id] = c;
            return Change(c.Id, _ => { }).Id;
        }

        private CabinetRecord Change(string cabinetId, Action<CabinetRecord> change)
        {
            var c = cabinets[cabinetId];
            change(c);
            Save(c, Path.Combine(c.Folder, "cabinet.xml"));
            return c;
        }

        private static T Load<T>(string path)
        {
            using (var s = System.IO.File.OpenRead(path)) return (T)new XmlSerializer(typeof(T)).Deserialize(s);
        }

        private static void Save<T>(T record, string path)
        {
            using (var s = System.IO.File.Create(path)) new XmlSerializer(typeof(T)).Serialize(s, record);
        }
    }
}
