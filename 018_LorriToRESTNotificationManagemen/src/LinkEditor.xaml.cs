/*
 * Dialog that inserts a hyperlink into an HTML text range. The constructor stores the range and
 * fills the scheme list. Changing the scheme swaps the old prefix in the URL text for the new one.
 * Add pastes an anchor over the range and closes.
 */
using System;
using System.Collections.Generic;
using mshtml;
using System.Windows;
using System.Windows.Controls;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for LinkEditor.xaml
    /// </summary>
    public partial class LinkEditor : Window
    {
        private IHTMLTxtRange range { get; set; }
        /// <summary>
        /// Prefix currently at the front of the URL text, empty after "&lt;other&gt;".
        /// </summary>
        private string lastpicked = "http://";

        private List<string> types = new List<string>
        {
            "<other>", "file://", "ftp://", "http://", "https://", "mailto:", "news:", "telnet:"
        };

        public LinkEditor(IHTMLTxtRange in_range)
        {
            range = in_range;

            InitializeComponent();

            foreach (string entry in types)
            {
                typeCombobox.Items.Add(entry);
            }

            typeCombobox.SelectedIndex = 3;
        }

        private void typeCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lastpicked.Equals(""))
            {
                urlBox.Text = urlBox.Text.Insert(0, typeCombobox.SelectedItem.ToString());
            }
            else
            {
                // Replace swaps every occurrence of the old prefix, not only the leading one.
                urlBox.Text = urlBox.Text.Replace(lastpicked, typeCombobox.SelectedItem.ToString() == "<other>" ? "" : typeCombobox.SelectedItem.ToString());
            }

            lastpicked = typeCombobox.SelectedItem.ToString() == "<other>" ? "" : typeCombobox.SelectedItem.ToString();
        }

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty display text falls back to the URL itself.
            string display = displayBox.Text == "" ? urlBox.Text : displayBox.Text;

            range.pasteHTML("<a href='" + urlBox.Text + "'>" + display);

            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
