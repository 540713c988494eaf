/*
 * Dialog that edits a mail job's subject as a sequence of parts, each either literal text or a
 * field chosen from a list. The constructor lays out one TextBox or ComboBox per existing part,
 * and the add buttons append new ones. Save rebuilds job.MailSubject from the controls in their
 * on-screen order and then closes the dialog. Only save changes the job, so cancelling or closing
 * leaves it as it was.
 */
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Models.App;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for subjectbuilder.xaml
    /// </summary>
    public partial class SubjectBuilder : Window
    {
        private List<string> fields { get; set; }
        private MailJob job { get; set; }

        public SubjectBuilder(List<string> in_fields, MailJob in_job, bool useFields)
        {
            InitializeComponent();

            DataContext = this;
            fields = in_fields;
            job = in_job;

            foreach(TwoTuple t in job.MailSubject)
            {
                // When useFields is false, field parts get no control at all, so saving in that
                // mode writes back only the text parts.
                if(useFields && t.IsDropdown)
                {
                    ComboBox cb = new ComboBox();
                    cb.Height = 22;
                    cb.Background = Brushes.White;
                    cb.Margin = new Thickness(2, 0, 2, 0);
                    foreach(string s in fields)
                    {
                        cb.Items.Add(s);
                    }
                    cb.SelectedItem = t.Value;

                    subjectStack.Children.Add(cb);
                }
                else if(!t.IsDropdown)
                {
                    TextBox tb = new TextBox();
                    tb.Height = 22;
                    tb.Text = t.Value;
                    tb.Margin = new Thickness(2, 0, 2, 0);

                    subjectStack.Children.Add(tb);
                }
            }

            addFieldButton.Visibility = (useFields) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void addTextButton_Click(object sender, RoutedEventArgs e)
        { //Adds a fresh text box
            TextBox newBox = new TextBox();
            newBox.Height = 22;
            newBox.Text = "Subject Text ";
            newBox.Margin = new Thickness(2, 0, 2, 0);
            subjectStack.Children.Add(newBox);
        }

        private void addFieldButton_Click(object sender, RoutedEventArgs e)
        { //Adds a fresh combo box
            ComboBox newBox = new ComboBox();
            newBox.Height = 22;
            newBox.Background = Brushes.White;
            newBox.Margin = new Thickness(2, 0, 2, 0);
            foreach (string s in fields)
            {
                newBox.Items.Add(s);
            }

            // Pre-selects the first field name.
            newBox.SelectedIndex = 0;

            subjectStack.Children.Add(newBox);
        }

        private void resetButton_Click(object sender, RoutedEventArgs e)
        { //Removes all elements added
            // Only the on-screen parts are cleared; the job keeps its subject until save.
            subjectStack.Children.Clear();
        }

        private void saveButton_Click(object sender, RoutedEventArgs e)
        { //Saves and closes
            List<TwoTuple> l = new List<TwoTuple>();
            foreach (UIElement u in subjectStack.Children)
            {
                // Anything that is not a TextBox is treated as a field ComboBox, and its Text is
                // the chosen field name.
                if (u.GetType() == typeof(TextBox))
                {
                    l.Add(new TwoTuple(false, ((TextBox)u).Text));
                }
                else
                {
                    l.Add(new TwoTuple(true, ((ComboBox)u).Text));
                }
            }

            job.MailSubject = l;

            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
