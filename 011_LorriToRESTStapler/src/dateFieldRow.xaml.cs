/*
 * Provides one filter row for a date field in a search dialog. The user picks a filter type in a
 * combo box, which shows or hides the single-date, X-days and two-date inputs through bindable
 * visibility and height properties. GetQueryParams turns the choice into a list of one, two or
 * three strings. SetValue reads such a list back into the controls, so the two methods must keep
 * the same encoding. GenerateSearchCondition wraps the list for the field's database name, but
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
    /// Interaction logic for dateFieldRow.xaml
    /// </summary>
    public partial class dateFieldRow : UserControl, IFieldRow, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the row height. It is 30 for one line of inputs and 60 when the two range
        /// pickers are shown.
        /// </summary>
        private double _wrapperHeight = 30;
        public double WrapperHeight
        { get { return _wrapperHeight; } set { this.SetField(ref _wrapperHeight, value, "WrapperHeight"); } }

        private Visibility _SingleVisible;
        public Visibility SingleVisible
        { get { return _SingleVisible; } set { this.SetField(ref _SingleVisible, value, "SingleVisible"); } }

        private Visibility _XDayVisible = Visibility.Collapsed;
        public Visibility XDayVisible
        { get { return _XDayVisible; } set { this.SetField(ref _XDayVisible, value, "XDayVisible"); } }

        private Visibility _BetweenVisible = Visibility.Collapsed;
        public Visibility BetweenVisible
        { get { return _BetweenVisible; } set { this.SetField(ref _BetweenVisible, value, "BetweenVisible"); } }

        public dateFieldRow(string fieldname, string fieldlabel)
        {
            InitializeComponent();
            // Bindings on this control read the properties below, which raise PropertyChanged
            // through SetField.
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
            // The row's background is darker while the field is included in the search.
            contentStack.Background = (new BrushConverter().ConvertFrom(useFieldCheckbox.IsChecked.Value ? "#404040" : "#505050")) as SolidColorBrush;
        }

        /// <summary>
        /// This routes on the combo index, not the enum. Indices 0, 1, 4 and 5 show the single date
        /// picker, 2 and 3 need no input, and 6 shows the range. Every index above 6 shows the
        /// X-days input, which SetValue relies on for indices 7 to 12.
        /// </summary>
        private void filterType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (new List<int>() { 0, 1, 4, 5 }.Contains(filterType.SelectedIndex))
            {
                ShowSingle();
            }
            else if (filterType.SelectedIndex == 2 || filterType.SelectedIndex == 3)
            {
                HideAll();
            }
            else if (filterType.SelectedIndex == 6)
            {
                ShowBetween();
            }
            else
            {
                ShowX();
            }
        }

        private void HideAll()
        {
            SingleVisible = Visibility.Collapsed;
            XDayVisible = Visibility.Collapsed;
            BetweenVisible = Visibility.Collapsed;
            WrapperHeight = 30;
        }

        private void ShowSingle()
        {
            SingleVisible = Visibility.Visible;
            XDayVisible = Visibility.Collapsed;
            BetweenVisible = Visibility.Collapsed;
            WrapperHeight = 30;
        }

        private void ShowX()
        {
            SingleVisible = Visibility.Collapsed;
            XDayVisible = Visibility.Visible;
            BetweenVisible = Visibility.Collapsed;
            WrapperHeight = 30;
        }

        private void ShowBetween()
        {
            SingleVisible = Visibility.Collapsed;
            XDayVisible = Visibility.Collapsed;
            BetweenVisible = Visibility.Visible;
            WrapperHeight = 60;
        }

        /// <summary>
        /// This packs which of the first three entries are non-null into bits 1, 2 and 4. For
        /// example, { "5", null, "5" } gives 1 + 4 = 5. The list must hold at least three entries.
        /// </summary>
        private int getMask(List<string> arr)
        {
            int mask = 0;
            if (arr[0] != null) { mask++; }
            if (arr[1] != null) { mask += 2; }
            if (arr[2] != null) { mask += 4; }
            return mask;
        }

        /// <summary>
        /// The list shape encodes the filter. A single string means an exact value, "NOT " plus a
        /// value, or an EMPTY/NOTEMPTY marker. Two strings are a lower and upper bound, with null
        /// meaning open. Three strings are an X-days filter whose null pattern picks the kind.
        /// </summary>
        public List<string> GetQueryParams()
        {
            // If SelectedItem is not a DateFilterType, the cast yields null and the default
            // NOTEMPTY() branch runs.
            switch (filterType.SelectedItem as DateFilterType?)
            {
                case DateFilterType.equal:
                    // An unset nullable date's ToString gives "", which ParseDate turns back into
                    // null.
                    return new List<string>() { single.SelectedDate.ToString() }; 
                case DateFilterType.notequal:
                    return new List<string>() { "NOT " + single.SelectedDate.ToString() };
                case DateFilterType.empty:
                    return new List<string>() { "EMPTY()" };
                case DateFilterType.notempty:
                    return new List<string>() { "NOTEMPTY()" };
                case DateFilterType.between:
                    return new List<string>() { rangeOne.SelectedDate.ToString(), rangeTwo.SelectedDate.ToString() };
                case DateFilterType.after:
                    return new List<string>() { single.SelectedDate.ToString(), null };
                case DateFilterType.before:
                    return new List<string>() { null, single.SelectedDate.ToString() };
                case DateFilterType.withinpast:
                    // The six X-days cases differ only in which slots are null. Tracing them
                    // through getMask gives 1, 2, 3, 4, 5 and 6, in the order withinpast,
                    // withinnext, afterpast, afternext, beforepast, beforenext.
                    return new List<string>() { xDays.Value.ToString(), null, null };
                case DateFilterType.withinnext:
                    return new List<string>() { null, xDays.Value.ToString(), null };
                case DateFilterType.afterpast:
                    return new List<string>() { xDays.Value.ToString(), xDays.Value.ToString(), null };
                case DateFilterType.afternext: 
                    return new List<string>() { null, null, xDays.Value.ToString() };
                case DateFilterType.beforepast:
                    return new List<string>() { xDays.Value.ToString(), null, xDays.Value.ToString() };
                case DateFilterType.beforenext:
                    return new List<string>() { null, xDays.Value.ToString(), xDays.Value.ToString() };
                default:
                    return new List<string>() { "NOTEMPTY()" };
            }
        }

        /// <summary>
        /// This returns null for an unchecked row, so that row adds no condition.
        /// </summary>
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
        /// This decodes a list produced by GetQueryParams back into the controls, then marks the
        /// row as used.
        /// </summary>
        public void SetValue(List<string> value)
        {
            if(value.Count == 1)
            {
                if (value[0] == "EMPTY()")
                {
                    filterType.SelectedItem = DateFilterType.empty;
                }
                else if (value[0] == "NOTEMPTY()")
                {
                    filterType.SelectedItem = DateFilterType.notempty;
                }
                else if (value[0].Length >= 4 && value[0].Substring(0, 4) == "NOT ")
                {
                    filterType.SelectedItem = DateFilterType.notequal;
                    single.SelectedDate = ParseDate(value[0].Substring(4));
                }
                else
                {
                    filterType.SelectedItem = DateFilterType.equal;
                    single.SelectedDate = ParseDate(value[0]);
                }
            }
            else if(value.Count == 2)
            {
                // For two entries, a null upper bound means after, a null lower bound means
                // before, and otherwise the filter is between.
                if(value[1] == null)
                {
                    filterType.SelectedItem = DateFilterType.after;
                    single.SelectedDate = ParseDate(value[0]);
                }
                else if (value[0] == null)
                {
                    filterType.SelectedItem = DateFilterType.before;
                    single.SelectedDate = ParseDate(value[1]);
                }
                else
                {
                    filterType.SelectedItem = DateFilterType.between;
                    rangeOne.SelectedDate = ParseDate(value[0]);
                    rangeTwo.SelectedDate = ParseDate(value[1]);
                }
            }
            else
            {
                // The X-days count is read from the first non-null slot for each pattern. For mask
                // 3 ({ n, n, null }) both slots hold the same value, so value[1] gives the same
                // number as value[0].
                int mask = getMask(value);

                int num = 0;

                switch (mask)
                {
                    case 1:
                        num = Convert.ToInt32(value[0]);
                        break;
                    case 2:
                        num = Convert.ToInt32(value[1]);
                        break;
                    case 3:
                        num = Convert.ToInt32(value[1]);
                        break;
                    case 4:
                        num = Convert.ToInt32(value[2]);
                        break;
                    case 5:
                        num = Convert.ToInt32(value[2]);
                        break;
                    case 6:
                        num = Convert.ToInt32(value[2]);
                        break;
                }

                xDays.Value = num.ToString();
                // This selects combo item mask + 6: withinpast (mask 1) lands on index 7 and
                // beforenext (mask 6) on index 12. The combo items from 7 on must follow the mask
                // order.
                filterType.SelectedIndex = mask + 6;
            }
            IsChecked = true;
        }

        private static DateTime? ParseDate(string s)
        {
            // Null or empty gives no date. Any other text goes through Convert.ToDateTime with the
            // current culture and throws FormatException if it is not a date.
            return string.IsNullOrEmpty(s) ? (DateTime?)null : Convert.ToDateTime(s);
        }

        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Assigning an equal value returns false and raises no PropertyChanged, so bindings
            // are not refreshed needlessly.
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
