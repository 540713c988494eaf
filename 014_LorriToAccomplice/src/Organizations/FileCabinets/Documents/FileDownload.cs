/*
 * Options for downloading a document file, serializable both by data contract and as XML
 * attributes and elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    [Serializable]
    [DataContract]
    public class FileDownload
    {
        [DataMember]
        [XmlAttribute]
        [DefaultValue(false)]
        public bool AutoPrint { get; set; }

        [DataMember]
        [XmlAttribute]
        [DefaultValue(false)]
        public bool DirectDownload { get; set; }

        /// <summary>
        /// XmlSerializer skips writing an attribute that equals its DefaultValue, so a true value
        /// is omitted and is restored on reading only by this initializer.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        [DefaultValue(true)]
        public bool KeepAnnotations { get; set; } = true;

        [DataMember]
        [XmlAttribute]
        public FileDownLoadType TargetFileType { get; set; }

        /// <summary>
        /// XmlElement on a list writes each layer number as its own Layers element, with no
        /// wrapping element.
        /// </summary>
        [DataMember]
        [XmlElement("Layers")]
        public List<int> Layers { get; set; }
    }
}
