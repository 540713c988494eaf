// Stand-in for the document-management server's client library: the file store's record formats (XML files
// a person can write; see README.md, "Document-server stand-in").
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DocuWare.Platform.ServerClient
{
    /// <summary>server.xml: version, users with passwords, organizations.</summary>
    [XmlRoot("Server")]
    public class ServerRecord
    {
        /// <summary>
        /// If server.xml has no Version attribute, the stub reports 7.0 as the runtime version. A
        /// real DocuWare server reports the version it actually runs.
        /// </summary>
        [XmlAttribute] public string Version { get; set; } = "7.0";
        [XmlElement("User")] public List<UserRecord> Users { get; set; } = new List<UserRecord>();
        [XmlElement("Organization")] public List<OrganizationRecord> Organizations { get; set; } = new List<OrganizationRecord>();
    }

    public class UserRecord
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Password { get; set; }
        [XmlAttribute] public string EMail { get; set; }
        [XmlAttribute] public string DefaultWebBasket { get; set; }
    }

    public class OrganizationRecord
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Administrator { get; set; }
        [XmlAttribute] public string EMail { get; set; }
        [XmlElement("Address")] public List<string> Address { get; set; } = new List<string>();
    }

    /// <summary>cabinets/&lt;folder&gt;/cabinet.xml: a file cabinet or tray (Basket="true"), its fields, dialogs and fixed select lists.</summary>
    [XmlRoot("Cabinet")]
    public class CabinetRecord
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Organization { get; set; }
        [XmlAttribute] public string Color { get; set; }
        [XmlAttribute] public bool Default { get; set; }
        [XmlAttribute] public bool Basket { get; set; }
        [XmlAttribute] public string AssignedCabinetId { get; set; }
        [XmlAttribute] public bool UpperCase { get; set; }
        [XmlElement("Field")] public List<FieldRecord> Fields { get; set; } = new List<FieldRecord>();
        [XmlElement("Dialog")] public List<DialogRecord> Dialogs { get; set; } = new List<DialogRecord>();
        [XmlElement("SelectList")] public List<SelectListRecord> SelectLists { get; set; } = new List<SelectListRecord>();
        [XmlIgnore] public string Folder;
    }

    public class FieldRecord
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Label { get; set; }
        [XmlAttribute] public DWFieldType Type { get; set; }
        [XmlAttribute] public int Length { get; set; }
        [XmlAttribute] public int Precision { get; set; }
        [XmlAttribute] public bool NotEmpty { get; set; }
        [XmlAttribute] public bool Global { get; set; }
        [XmlAttribute] public bool DocumentName { get; set; }
        [XmlAttribute] public string FixedEntry { get; set; }
        [XmlAttribute] public string Info { get; set; }
    }

    public class DialogRecord
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public DialogTypes Type { get; set; }
        [XmlAttribute] public bool Default { get; set; }
        [XmlAttribute] public string Color { get; set; }
        [XmlAttribute] public string AssignedDialogId { get; set; }
        [XmlElement("Field")] public List<DialogFieldRecord> Fields { get; set; } = new List<DialogFieldRecord>();
    }

    public class DialogFieldRecord
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Label { get; set; }
        [XmlAttribute] public bool ReadOnly { get; set; }
        [XmlAttribute] public bool SelectListOnly { get; set; }
        [XmlAttribute] public bool Hidden { get; set; }
    }

    public class SelectListRecord
    {
        [XmlAttribute] public string Field { get; set; }
        [XmlElement("Value")] public List<string> Values { get; set; } = new List<string>();
    }

    /// <summary>cabinets/&lt;folder&gt;/&lt;id&gt;.xml: a document: index values, files (sections) beside it, full text, suggestions, version, lock.</summary>
    [XmlRoot("Document")]
    public class DocumentRecord
    {
        [XmlAttribute] public int Id { get; set; }
        [XmlAttribute] public string Title { get; set; }
        [XmlAttribute] public string Version { get; set; } = "1.0";
        [XmlAttribute] public int NextVersion { get; set; }
        [XmlAttribute] public string CheckedOutBy { get; set; }
        [XmlAttribute] public string LockedBy { get; set; }
        [XmlAttribute] public DateTime LockedUntil { get; set; }
        [XmlAttribute] public DateTime Created { get; set; }
        [XmlAttribute] public DateTime Modified { get; set; }
        [XmlAttribute] public string StoredBy { get; set; }
        [XmlAttribute] public IntellixTrust Intellix { get; set; }
        [XmlElement("Field")] public List<ValueRecord> Fields { get; set; } = new List<ValueRecord>();
        [XmlElement("Section")] public List<SectionRecord> Sections { get; set; } = new List<SectionRecord>();
        [XmlElement("Suggestion")] public List<SuggestionRecord> Suggestions { get; set; } = new List<SuggestionRecord>();
        [XmlElement("TableSuggestion")] public List<TableSuggestionRecord> TableSuggestions { get; set; } = new List<TableSuggestionRecord>();
    }

    /// <summary>A field value as text (dates yyyy-MM-dd[THH:mm:ss], numbers with '.'), keywords, or table rows.</summary>
    public class ValueRecord
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlText] public string Text { get; set; }
        [XmlElement("Keyword")] public List<string> Keywords { get; set; } = new List<string>();
        [XmlElement("Row")] public List<RowRecord> Rows { get; set; } = new List<RowRecord>();
    }

    public class RowRecord { [XmlElement("Field")] public List<ValueRecord> Columns { get; set; } = new List<ValueRecord>(); }

    /// <summary>A stored file (File = name beside the document record), with optional full text, one Page element per page.</summary>
    public class SectionRecord
    {
        [XmlAttribute] public string File { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string ContentType { get; set; }
        [XmlAttribute] public int Pages { get; set; } = 1;
        [XmlElement("Page")] public List<string> Text { get; set; } = new List<string>();
    }

    public class SuggestionRecord
    {
        [XmlAttribute] public string Field { get; set; }
        [XmlAttribute] public IntellixFieldTrust Confidence { get; set; }
        [XmlText] public string Text { get; set; }
    }

    /// <summary>One suggested table of a table field (several per field allowed), its cells by row and column.</summary>
    public class TableSuggestionRecord
    {
        [XmlAttribute] public string Field { get; set; }
        [XmlAttribute] public IntellixFieldTrust Trust { get; set; }
        [XmlElement("Cell")] public List<CellRecord> Cells { get; set; } = new List<CellRecord>();
    }

    public class CellRecord
    {
        [XmlAttribute] public int Row { get; set; }
        [XmlAttribute] public string Column { get; set; }
        [XmlAttribute] public bool Mapped { get; set; }
        [XmlAttribute] public string Fallback { get; set; }
        [XmlText] public string Text { get; set; }
    }

    internal static class Xml
    {
        public static T Load<T>(string path)
        {
            using (var s = File.OpenRead(path)) return (T)new XmlSerializer(typeof(T)).Deserialize(s);
        }
        /// <summary>Writes through a temporary file, so other processes never read half a record.</summary>
        public static void Save<T>(T obj, string path)
        {
            string tmp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            var ns = new XmlSerializerNamespaces(); ns.Add("", "");
            using (var s = File.Create(tmp)) new XmlSerializer(typeof(T)).Serialize(s, obj, ns);
            if (File.Exists(path)) File.Replace(tmp, path, null); else File.Move(tmp, path);
        }
    }
}
