/*
 * A bindable job entry with a path, ID and name, plus status fields for the UI. Each status setter
 * raises PropertyChanged, so bound controls refresh when a job updates them. The status fields are
 * XmlIgnore, so XML serialization skips them, and both constructors reset them to the stopped
 * text.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Xml.Serialization;
using LorriTo.REST.RC.Resources;
using System.Threading;
using System.Windows;

namespace LorriTo.REST.RC.Models.App
{
    public class StoredObject : INotifyPropertyChanged
    {

        private String _JobStatus = "";
        private String _UploadingFile = "";
        private Brush _StatusColor = Brushes.OrangeRed;
        /// <summary>
        /// No initializer, so this starts as Visibility.Visible (enum value 0), while Stop starts
        /// Collapsed.
        /// </summary>
        private Visibility _RunVisible;
        private Visibility _StopVisible = Visibility.Collapsed;

        [XmlIgnore]
        public String JobStatus
        {
            get { return this._JobStatus; }
            set
            {
                this._JobStatus = value;
                this.OnPropertyChanged("JobStatus");
            }
        }

        [XmlIgnore]
        public String UploadingFile
        {
            get { return this._UploadingFile; }
            set
            {
                this._UploadingFile = value;
                this.OnPropertyChanged("UploadingFile");
            }
        }

        [XmlIgnore]
        public System.Windows.Media.Brush StatusColor
        {
            get { return this._StatusColor; }
            set
            {
                this._StatusColor = value;
                this.OnPropertyChanged("StatusColor");
            }
        }

        [XmlIgnore]
        public Visibility RunVisible
        {
            get { return this._RunVisible; }
            set
            {
                this._RunVisible = value;
                this.OnPropertyChanged("RunVisible");
            }
        }

        [XmlIgnore]
        public Visibility StopVisible
        {
            get { return this._StopVisible; }
            set
            {
                this._StopVisible = value;
                this.OnPropertyChanged("StopVisible");
            }
        }

        /// <summary>
        /// A cancelled source stays cancelled, so a new one must be assigned before the job can run
        /// again.
        /// </summary>
        public CancellationTokenSource cancelSource { get; set; } = new CancellationTokenSource();

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; ID -1 and empty strings are the
        /// defaults.
        /// </summary>
        public StoredObject()
        {
            this.Path = "";
            this.ID = -1;
            this.Name = "";

            // Setting these through the properties raises PropertyChanged, but no handler is
            // attached during construction.
            this.JobStatus = main.stopped;
            this.UploadingFile = main.clickToStart;
        }
        public StoredObject(String in_Path, Int32 in_ID, String in_Name)
        {
            this.Path = in_Path;
            this.ID = in_ID;
            this.Name = in_Name;

            this.JobStatus = main.stopped;
            this.UploadingFile = main.clickToStart;
        }

        public String Path { get; set; }
        public Int32 ID { get; set; }
        public String Name { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Shows the path with forward slashes, e.g. "C:\in\a.pdf" becomes "C:/in/a.pdf"; a null
        /// text throws NullReferenceException.
        /// </summary>
        public void UpdateText(String text)
        {
            this.UploadingFile = text.Replace(@"\", "/");
        }

        /// <summary>
        /// Gives, e.g., "Name: Invoices , ID: 3".
        /// </summary>
        public override string ToString()
        {
            return $"Name: {this.Name} , ID: {this.ID}";
        }
    }
}
