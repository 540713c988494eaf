/*
 * A WPF row control that shows one field by label and name and lets the user rate it with an
 * IntellixFieldTrust level, plus a CheckSLField flag and an AllowNull flag. The control is its own
 * data context, and its combo box offers every trust level. Setting Trust recolours the trust
 * brush and shows or hides the allow-null checkbox. Each property raises PropertyChanged, so bound
 * XAML elements update.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using DocuWare.Platform;
using DocuWare.Platform.ServerClient;
using System.Net.Http;

namespace LorriTo.REST.TrayImport {
    /// <summary>
    /// Interaction logic for FieldRatingRow.xaml
    /// </summary>
    public partial class fieldRatingRow : UserControl, INotifyPropertyChanged {
        private IntellixFieldTrust _Trust;

        private bool _IsSLField;
        private bool _AllowNull;

        private string _FieldName = "";
        private string _FieldLabel = "";
        private Brush _TrustColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF505050"));

        public string FieldName {
            get { return _FieldName; }
            set { _FieldName = value; OnPropertyChanged("FieldName"); }
        }

        public string FieldLabel {
            get { return _FieldLabel; }
            set { _FieldLabel = value; OnPropertyChanged("FieldLabel"); }
        }

        public IntellixFieldTrust Trust {
            get { return _Trust; }
            set {
                _Trust = value; OnPropertyChanged("Trust");

                // Dark grey is the default colour and stays in place for None and Unknown.
                string cbColor = "#FF505050";

                // Green becomes "LimeGreen" because "Lime" is prefixed to the enum name. Every
                // other level except None and Unknown is passed by its own enum name to the colour
                // converter.
                if (value == IntellixFieldTrust.Green) {
                    cbColor = "Lime" + value;
                } else if (value != IntellixFieldTrust.None && value != IntellixFieldTrust.Unknown) {
                    cbColor = value.ToString();
                }

                TrustColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(cbColor));

                // Hidden, not Collapsed, so the checkbox keeps its layout space; it is hidden only
                // for None.
                allowNull.Visibility = (value == IntellixFieldTrust.None) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        public Brush TrustColor {
            get { return _TrustColor; }
            set { _TrustColor = value; OnPropertyChanged("TrustColor"); }
        }

        public bool CheckSLField {
            get { return _IsSLField; }
            set { _IsSLField = value; OnPropertyChanged("CheckSLField"); }
        }

        public bool AllowNull {
            get { return _AllowNull; }
            set { _AllowNull = value; OnPropertyChanged("AllowNull"); }
        }

        public fieldRatingRow(string in_name, string in_label) {
            InitializeComponent();

            // Bindings in the XAML then resolve against this control's own properties.
            this.DataContext = this;
            // The combo box lists the enum values in declaration order, and index 0 preselects the
            // first of them.
            trustBox.ItemsSource = Enum.GetValues(typeof(IntellixFieldTrust)).Cast<IntellixFieldTrust>();
            trustBox.SelectedIndex = 0;

            FieldLabel = in_label;
            FieldName = in_name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
