/*
 * Holds one fixed-value mapping for a document field: the field's name, label and DWFieldType, the
 * entry text to apply and whether the mapping is in use. Use and Entry raise change notifications
 * so bound views follow edits.
 */
using System;
using System.ComponentModel;

using DocuWare.Platform;
using DocuWare.Platform.ServerClient;
using System.Net.Http;

namespace LorriTo.REST.TrayImport {
    public class FixedMappingObject : INotifyPropertyChanged {
        private bool _Use;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string _Entry = "";

        public FixedMappingObject(string in_FieldName, string in_FieldLabel, DWFieldType in_Type) {
            FieldName = in_FieldName;
            FieldLabel = in_FieldLabel;
            Type = in_Type;
        }

        public bool Use {
            get { return _Use; }
            set { _Use = value; OnPropertyChanged("Use"); }
        }

        public string FieldName { get; set; }
        public string FieldLabel { get; set; }
        public DWFieldType Type { get; set; }

        public string Entry {
            get { return _Entry; }
            set {
                _Entry = value;
                OnPropertyChanged("Entry");

                // Any assignment to Entry, even an empty string, switches Use on, so typing a
                // value enables the mapping; Use can still be cleared afterwards.
                Use = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string name) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
