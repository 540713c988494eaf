/*
 * Holds a downloaded file's bytes with its content type, name and length, and works out a file
 * extension from the name or, when the name is blank, from the content type. Both extension
 * methods trace their input and result at Verbose level through one shared TraceSource.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    [Serializable]
    [DataContract]
    public class FileDownloadResult
    {
        private static readonly TraceSource _source = new TraceSource("LorriTo.Accomplice");

        public FileDownloadResult() { }
        /// <summary>
        /// ContentLength is stored as given and not compared with Contents.Length; FileName stays
        /// null.
        /// </summary>
        public FileDownloadResult(string contenttype, byte[] contents, long? contentlength)
        {
            ContentType = contenttype;
            Contents = contents;
            ContentLength = contentlength;
        }

        [DataMember]
        public string ContentType { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public long? ContentLength { get; set; }

        [DataMember]
        public byte[] Contents { get; set; }

        [IgnoreDataMember]
        [XmlIgnore]
        public bool HasContent
        {
            // False for both a null and an empty array; kept out of data-contract and XML output
            // because it is derived from Contents.
            get { return Contents != null && Contents.Length > 0; }
        }

        public string GetFileExtensionFromContentType()
        {
            _source.TraceEvent(TraceEventType.Verbose, 0, "GetFileExtensionFromContentType() - Verifying ContentType [" + ContentType + "]");

            string extension = string.Empty;

            if(!string.IsNullOrWhiteSpace(ContentType))
            {
                try
                {
                    // Takes the part after the first slash and lowercases it, e.g. application/PDF
                    // gives pdf; a type with no slash has no second part, the index throws, and
                    // the catch leaves the result empty.
                    extension = ContentType.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries)[1].ToLower();
                }
                catch
                { }
            }

            _source.TraceEvent(TraceEventType.Verbose, 0, "GetFileExtensionFromContentType() - Returning extension value [" + extension + "]");
            return extension;
        }
        public string GetFileExtensionFromFileName()
        {
            _source.TraceEvent(TraceEventType.Verbose, 0, "GetFileExtensionFromFileName() - Verifying FileName [" + FileName + "]");

            string extension = string.Empty;

            // Falls back only when the name is null or whitespace; a name without an extension
            // returns empty without consulting the content type.
            if(string.IsNullOrWhiteSpace(FileName))
            {
                _source.TraceEvent(TraceEventType.Verbose, 0, "GetFileExtensionFromFileName() - Failed!! Falling back to GetFileExtensionFromContentType()");
                extension = GetFileExtensionFromContentType();
            }
            else
            {
                // Keeps the name's case, unlike the content-type path, e.g. report.PDF gives PDF.
                extension = Path.GetExtension(FileName).Replace(".", "");
            }
            _source.TraceEvent(TraceEventType.Verbose, 0, "GetFileExtensionFromFileName() - Returning extension value [" + extension + "]");
            return extension;
        }
    }
}
