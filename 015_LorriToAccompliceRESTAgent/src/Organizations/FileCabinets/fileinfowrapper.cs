/*
 * Adapts an open stream to the DocuWare client's upload-info interface; the caller fills in name,
 * content type and write time.
 */
using System.IO;
using DocuWare.Services.Http.Client;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets
    {
    // ReSharper disable once InconsistentNaming
    internal class fileinfowrapper : IFileUploadInfo
        {
        private Stream _filestream;
        public fileinfowrapper(Stream Contents)
            {
            this._filestream = Contents;
            // Length is read once here, so the stream must support Length, and later writes to it
            // are not reflected.
            Length = this._filestream.Length;
            }

        public string ContentType { get; set; }
        public string Name { get; set; }
        public long Length { get; private set; }
        public System.DateTime LastWriteTimeUtc { get; set; }
        public Stream CreateStream()
            {
            return this._filestream;
            }
        }
    }
