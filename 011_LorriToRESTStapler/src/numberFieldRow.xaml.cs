/*
 * Provides one filter row for a numeric field in a search dialog. The combo choice toggles a
 * single-value input or a two-value range through bindable visibility and height properties.
 * GetQueryParams encodes the choice as a one- or two-string list and SetValue decodes that list
 * back, so both must agree. GenerateSearchCondition wraps the list with the field's database name
 * only while the row is checked.
 */
using DocuWare.Platform.ServerClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Interaction logic for numberFieldRow.xaml
    /// </summary>
    public partial class numberFieldRow : UserControl, IFieldRow, INotifyPropertyChanged
    {
        /// <summary>
        /// The height is 30 for one line of inputs and 60 while the range inputs are visible.
        /// </summary>
        private double _wrapperHeight = 30;
        public double WrapperHeight
        { get { return _wrapperHeight; } set { this.SetField(ref _wrapperHeight, value, "WrapperHeight"); } }

        private Visibility _SingleTextVisible;
        public Visibility SingleVisible
        { get { return _SingleTextVisible; } set { this.SetField(ref _SingleTextVisible, value, "SingleVisible"); } }

        private Visibility _BetweenVisible = Visibility.Collapsed;
        public Visibility BetweenVisible
        { get { return _BetweenVisible; } set { this.SetField(ref _BetweenVisible, value, "BetweenVisible"); } }

        public numberFieldRow(string fieldname, string fieldlabel, bool isCurrency)
        {
            InitializeComponent();
            // Bindings on this control resolve against its own properties, which notify through
            // SetField.
            this.DataContext = this;
            this.FieldName = fieldname;
            this.FieldLabel = fieldlabel;
        }

        private bool ischecked;

        public bool IsChecked
        {
            get { return ischecked; }
            set { this.SetField(ref ischecked, value, "IsChecked"); }
        }
        public string FieldName { get; set; }
        public string FieldLabel { get; set; }

        private void useFieldCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // The row's background turns darker while the field is included in the search.
            contentStack.Background = (new BrushConverter().ConvertFrom(useFieldCheckbox.IsChecked.Value ? "#404040" : "#505050")) as SolidColorBrush;
        }

        private void filterType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This compares the combo index with the enum's numeric values, so the combo items
            // must be listed in enum order. Any index that is not equal, notequal, empty or
            // notempty shows the range inputs.
            if (filterType.SelectedIndex == (int)FilterType.equal || filterType.SelectedIndex == (int)FilterType.notequal)
            {
                ShowSingle();
            }
            else if (filterType.SelectedIndex == (int)FilterType.empty || filterType.SelectedIndex == (int)FilterType.notempty)
            {
                HideAll();
            }
            else
            {
                ShowBetween();
            }
        }

        private void HideAll()
        {
            SingleVisible = Visibility.Collapsed;
            BetweenVisible = Visibility.Collapsed;
            WrapperHeight = 30;
        }

        private void ShowSingle()
        {
            SingleVisible = Visibility.Visible;
            BetweenVisible = Visibility.Collapsed;
            WrapperHeight = 30;
        }

        private void ShowBetween()
        {
            SingleVisible = Visibility.Collapsed;
            BetweenVisible = Visibility.Visible;
            WrapperHeight = 60;
        }

        /// <summary>
        /// One string is an exact value, a "NOT " prefixed value, or an EMPTY/NOTEMPTY marker. Two
        /// strings are the range bounds.
        /// </summary>
        public List<string> GetQueryParams()
        {
            // A SelectedItem that is not a FilterType casts to null and falls to the default
            // NOTEMPTY() branch.
            switch (filterType.SelectedItem as FilterType?)
            {
                case FilterType.equal:
                    return new List<string>() { single.Value.ToString() };
                case FilterType.notequal:
                    return new List<string>() { "NOT " + single.Value.ToString() };
                case FilterType.empty:
                    return new List<string>() { "EMPTY()" };
                case FilterType.notempty:
                    return new List<string>() { "NOTEMPTY()" };
                case FilterType.between:
                    return new List<string>() { rangeOne.Value.ToString(), rangeTwo.Value.ToString() };
                default:
                    return new List<string>() { "NOTEMPTY()" };
            }
        }

        public DialogExpressionCondition GenerateSearchCondition()
        {
            if (IsChecked)
            {
                return new DialogExpressionCondition()
                {
                    DBName = FieldName,
                    Value = GetQueryParams()
                };
            }
            else { return null; }
        }

        /// <summary>
        /// This decodes the list GetQueryParams produces and marks the row as used. Any list of
        /// length two is read as a range, because this row has no open-ended filters. A list of any
        /// other length changes only IsChecked.
        /// </summary>
        public void SetValue(List<string> value)
        {
            if (value.Count == 1)
            {
                if (value[0] == "EMPTY()")
                {
                    filterType.SelectedItem = FilterType.empty;
                }
                else if (value[0] == "NOTEMPTY()")
                {
                    filterType.SelectedItem = FilterType.notempty;
                }
                else if (value[0].Length >= 4 && value[0].Substring(0, 4) == "NOT ")
                {
                    filterType.SelectedItem = FilterType.notequal;
                    single.Value = ParseNumber(value[0].Substring(4));
                }
                else
                {
                    filterType.SelectedItem = FilterType.equal;
                    single.Value = ParseNumber(value[0]);
                }
            }
            else if (value.Count == 2)
            {
                filterType.SelectedItem = FilterType.between;
                rangeOne.Value = ParseNumber(value[0]);
                rangeTwo.Value = ParseNumber(value[1]);
            }
            IsChecked = true;
        }

        /// <summary>
        /// Null or empty gives "". Any other text is parsed as a double in the current culture and
        /// printed back, so "5.50" becomes "5.5". Non-numeric text throws FormatException.
        /// </summary>
        private static string ParseNumber(string s)
        {
            return string.IsNullOrEmpty(s) ? "" : Convert.ToDouble(s).ToString();
        }

        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // An unchanged value returns false without raising PropertyChanged.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.Notify(propertyName);
            return true;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void Notify(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
