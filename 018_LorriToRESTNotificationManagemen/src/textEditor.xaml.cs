using Microsoft.Win32;
using mshtml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for textEditor.xaml
    /// </summary>
    public partial class textEditor : UserControl
    {
        public IHTMLDocument2 doc { get; set; }
        public List<string> fields { get; set; }
        string allowedField { get; set; }
        /// <summary>
        /// Editing of the document is attempted only when the control, the browser, its document
        /// and the body all exist.
        /// </summary>
        bool IsDocumentWritable => IsLoaded && browser is object && browser.IsLoaded && browser.Document is object && doc is object && doc.body is object;

        /// <summary>
        /// Creates an HTML Editor.
        /// </summary>
        public textEditor()
        {
            InitializeComponent();
            browser.NavigateToString(Properties.Resources.NewPage);
            setup();
        }

        /// <summary>
        /// Creates an HTML Editor with a saved document shown in the editor.
        /// </summary>
        /// <param name="savedText">The HTML to put into editor.</param>
        public textEditor(string savedText)
        {
            InitializeComponent();
            // The saved HTML is spliced into the page template just after its "<body>" tag, so the
            // template must contain that tag. The offset of 7 is one more than the tag's length,
            // so the first character after "<body>" in the template is kept ahead of the inserted
            // text.
            browser.NavigateToString(Properties.Resources.NewPage.Insert(Properties.Resources.NewPage.IndexOf("<body>") + 7, savedText));
            setup();
        }

        /// <summary>
        /// Runs every time an HTML editor is created to populate font selectoin boxes and set the HTML editor to be editable.
        /// </summary>
        void setup()
        {
            // NavigateToString loads the page asynchronously, so the document is taken and made
            // editable once it has loaded.
            browser.LoadCompleted += (s, e) =>
            {
                doc = browser.Document as IHTMLDocument2;
                if (doc.designMode != "On")
                    doc.designMode = "On";
            };

            var fonts = Fonts.SystemFontFamilies.ToList();

            sort(fonts);

            TextBlock time = null;

            foreach (FontFamily fnt in fonts)
            {
                // The culture-specific name is used only when the family provides a name for the
                // current UI culture. Otherwise the "en-us" name is looked up instead.
                string name = (fnt.FamilyNames.Keys.Contains(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name))) ? System.Globalization.CultureInfo.CurrentUICulture.Name : "en-us";
                TextBlock curr = new TextBlock();
                curr.FontFamily = fnt;
                curr.FontSize = 14;
                curr.Text = fnt.FamilyNames[XmlLanguage.GetLanguage(name)];
                curr.VerticalAlignment = VerticalAlignment.Center;

                // The entry whose name is "Times New Roman" becomes the initial selection. If no
                // font has that name, time stays null and nothing is selected.
                if (curr.Text == "Times New Roman")
                {
                    time = curr;
                }

                fontFamilyDropdown.Items.Add(curr);
            }

            fontSizeDropdown.ItemsSource = new List<string>() { "8.5", "10.5", "12", "14", "18", "24", "36" };

            fontFamilyDropdown.SelectedItem = time;
            fontSizeDropdown.SelectedItem = "12";

            fields = new List<string>();
            // The editor starts hidden. Whatever hosts it has to make it visible.
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// A simple bubble sort to organize the available fonts alphabetically.
        /// </summary>
        /// <param name="fonts">List of font families to sort.</param>
        void sort(List<FontFamily> fonts)
        {
            bool swap = false;

            // Each pass swaps neighbouring out-of-order pairs, and the method repeats through
            // recursion until a pass makes no swap. Recursion depth can grow with the number of
            // fonts.
            for (int i = 0; i < fonts.Count - 1; i++)
            {
                // Only two fonts that both have a name for the current culture are compared.
                if (fonts[i].FamilyNames.Keys.Contains(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)) && fonts[i + 1].FamilyNames.Keys.Contains(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)) && fonts[i].FamilyNames[XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)].CompareTo(fonts[i + 1].FamilyNames[XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)]) > 0)
                {
                    FontFamily temp = fonts[i + 1];
                    fonts[i + 1] = fonts[i];
                    fonts[i] = temp;
                    swap = true;
                }
            }

            if (swap)
            {
                sort(fonts);
            }
        }

        private void openFile_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.openHtmlFileTip);
        }

        private void saveFile_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.saveHtmlFileTip);
        }

        private void boldButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.boldButtonTip);
        }

        private void italicButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.italicButtonTip);
        }

        private void underButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.underlineButton);
        }

        private void fontFamilyDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.fontFamilyTip);
        }

        private void fontSizeDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.fontSizeTip);
        }

        private void leftAlign_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.leftAlignTip);
        }

        private void centerAlign_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.centerAlignTip);
        }

        private void rightAlign_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.rightAlignTip);
        }

        private void lineSeparator_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.lineSeparatorTip);
        }

        private void colorPicker_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.changeTextColorTip);
        }

        private void hyperLink_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.insertHyperlinkTip);
        }

        private void insertIntegration_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.insertIntegrationTip);
        }

        private void fileCabinet_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.insertFileCabinetFieldTip);
        }

        private void missingDoc_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.insertMissingDocsTip);
        }

        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }

        /// <summary>
        /// Controls whether the file cabinet field insertion button is available.
        /// </summary>
        /// <param name="on">True for available, false for unavailable.</param>
        public void fileButtonVisibility(bool on)
        {
            fileCabinet.Visibility = (on) ? Visibility.Visible : Visibility.Collapsed;

            if (on == false)
            {
                foreach (string field in fields)
                {
                    doc.body.innerHTML = doc.body.innerHTML.Replace("&nbsp;&lt;DWFIELD&gt;" + field + "&lt;/DWFIELD&gt;&nbsp", "");
                }
            }
        }

        /// <summary>
        /// Sometimes a field can only be used once, so this function has taken the restrictions and applied them to the visual part.
        /// </summary>
        /// <param name="field">Field to restrict editor to, null to remove restrictions.</param>
        public void limitFieldsToSingleField(string field)
        {
            allowedField = field;

            // Without a restriction (null) every field stays.
            if (IsDocumentWritable && field is object)
            {
                foreach (string field2 in fields)
                {
                    if (field2 != field)
                    {
                        doc.body.innerHTML = doc.body.innerHTML.Replace("&nbsp;&lt;DWFIELD&gt;" + field2 + "&lt;/DWFIELD&gt;&nbsp", "");
                    }
                }
            }
        }

        /// <summary>
        /// Controls whether the web integration insertion button is available.
        /// </summary>
        /// <param name="on">True for available, false for unavailable.</param>
        public void webIntegrationVisibility(bool on)
        {
            insertIntegration.Visibility = (on) ? Visibility.Visible : Visibility.Collapsed;

            if (IsDocumentWritable && on == false)
            {
                // The placeholder is matched in its entity-escaped form, because pasted
                // "&lt;...&gt;" text is read back from innerHTML as escaped markup.
                doc.body.innerHTML = doc.body.innerHTML.Replace("&lt;WEBINTEGRATION/&gt;", "");
            }
        }

        /// <summary>
        /// Controls whether the missing documents insertion button is available.
        /// </summary>
        /// <param name="on">True for available, false for unavailable.</param>
        public void missingDocsVisibility(bool on)
        {
            try
            {
                missingDoc.Visibility = (on) ? Visibility.Visible : Visibility.Collapsed;

                if (IsDocumentWritable && on == false)
                {
                    //Remove that field.
                    doc.body.innerHTML = doc.body.innerHTML.Replace("&lt;MISSINGDOCUMENT/&gt;", "");
                }
            }
            catch (Exception ex2)
            {
                Logger.writeLog(ex2.ToString(), "Updating html editor");
            }
        }

        /// <summary>
        /// Opens and loads an HTML file into the editor.
        /// </summary>
        private void openFile_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This local variable shadows the browser field within this method.
            Microsoft.Win32.OpenFileDialog browser = new Microsoft.Win32.OpenFileDialog();

            browser.DefaultExt = ".html";
            browser.Filter = "HTML Files (*.html)|*.html";

            if (browser.ShowDialog() == true)
            {
                string file = File.ReadAllText(browser.FileName);

                // A saved template holds three sections, each wrapped in a pair of identical
                // marker comments, in the fixed order header, body, footer. Each group is greedy,
                // so if a section's own HTML contained one of the marker comments the split would
                // shift.
                Regex headerFooterBody = new Regex(@"<!--HEADER-->([\W\w]*)<!--HEADER--><!--BODY-->([\W\w]*)<!--BODY--><!--FOOTER-->([\W\w]*)<!--FOOTER-->");

                Match match = (headerFooterBody.IsMatch(file)) ? headerFooterBody.Match(file) : null;

                if (match is object)
                {
                    if (IsDocumentWritable)
                    {
                        // Loading and saving assume this editor sits in a StackPanel whose first
                        // three children are the header, body and footer editors, in that order.
                        // Any other parent or child order makes the cast or indexing throw.
                        StackPanel parent = (StackPanel)Parent;

                        ((textEditor)parent.Children[0]).doc.body.innerHTML = match.Groups[1].Value;
                        ((textEditor)parent.Children[1]).doc.body.innerHTML = match.Groups[2].Value;
                        ((textEditor)parent.Children[2]).doc.body.innerHTML = match.Groups[3].Value;
                    }
                }
                else if (IsDocumentWritable)
                {
                    // A file without the three-section markers is loaded into this editor alone,
                    // as plain body HTML.
                    doc.body.innerHTML = file;
                }
            }
        }

        /// <summary>
        /// Saves a file to disk from the HTML editor.
        /// </summary>
        private void saveFile_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // As in open, the local name shadows the browser field.
            Microsoft.Win32.SaveFileDialog browser = new Microsoft.Win32.SaveFileDialog();

            browser.DefaultExt = ".html";
            browser.Filter = "HTML Files (*.html)|*.html";
            browser.FileName = "NewTemplate.html";
            // The default folder is built as the common application data path, followed by the app
            // store folder with its slashes turned into backslashes, then the organization name.
            browser.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + NM.Resources.logPaths.appStoreFolder.Replace("/", "\\") + Shared.organizationName + "\\";

            if (browser.ShowDialog() == true)
            {
                StackPanel parent = (StackPanel)Parent;
                // The markers written here must match the pattern used when opening, or a saved
                // file will later load as one unsplit section.
                string saveText = @"<!--HEADER-->" + ((textEditor)parent.Children[0]).doc.body.innerHTML + "<!--HEADER--><!--BODY-->" + ((textEditor)parent.Children[1]).doc.body.innerHTML + "<!--BODY--><!--FOOTER-->" + ((textEditor)parent.Children[2]).doc.body.innerHTML + "<!--FOOTER-->";
                File.WriteAllText(browser.FileName, saveText);
            }
        }

        /// <summary>
        /// Command to bold text.
        /// </summary>
        private void boldButton_Click(object sender, RoutedEventArgs e)
        {
            doc.execCommand("Bold", true, null);
        }

        /// <summary>
        /// Command to italicize text.
        /// </summary>
        private void italicButton_Click(object sender, RoutedEventArgs e)
        {
            doc.execCommand("Italic", false, null);
        }

        /// <summary>
        /// Command to underline text.
        /// </summary>
        private void underButton_Click(object sender, RoutedEventArgs e)
        {
            doc.execCommand("Underline", false, null);
        }

        /// <summary>
        /// Runs whenever the font family is changed, executes relevant font command along with an update to display the change.
        /// </summary>
        private void fontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (fontFamilyDropdown.SelectedIndex > -1)
            {
                // The handler is detached while the selection is cleared and the shown text is
                // set, so that setting SelectedItem to null does not re-enter this method.
                fontFamilyDropdown.SelectionChanged -= fontFamily_SelectionChanged;

                string newValue = ((TextBlock)fontFamilyDropdown.SelectedItem).Text;
                doc.execCommand("FontName", false, newValue);
                // Clearing the selection means choosing the same font again still raises
                // SelectionChanged. The name stays visible through Text.
                fontFamilyDropdown.SelectedItem = null;
                fontFamilyDropdown.Text = newValue;

                fontFamilyDropdown.SelectionChanged += fontFamily_SelectionChanged;
            }
        }

        /// <summary>
        /// Runs whenever the font size is changed, executes relevant font command along with an update to display the change.
        /// </summary>
        private void fontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The execCommand FontSize takes a size step from 1 to 7 rather than a point size. The
            // dropdown index plus one maps the seven entries onto those steps, so "8.5" becomes 1
            // and "36" becomes 7. Deselecting (index -1) yields "0".
            doc.execCommand("FontSize", false, (fontSizeDropdown.SelectedIndex + 1).ToString());
        }

        /// <summary>
        /// Command to justify text to the left.
        /// </summary>
        private void leftAlign_MouseDown(object sender, MouseButtonEventArgs e)
        {
            doc.execCommand("JustifyLeft", false, null);
        }

        /// <summary>
        /// Command to justify text to the center.
        /// </summary>
        private void centerAlign_MouseDown(object sender, MouseButtonEventArgs e)
        {
            doc.execCommand("JustifyCenter", false, null);
        }

        /// <summary>
        /// Command to justify text to the right.
        /// </summary>
        private void rightAlign_MouseDown(object sender, MouseButtonEventArgs e)
        {
            doc.execCommand("JustifyRight", false, null);
        }

        /// <summary>
        /// Inserts a line.
        /// </summary>
        private void lineSeparator_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((IHTMLTxtRange)doc.selection.createRange()).pasteHTML("<hr/>");
        }

        /// <summary>
        /// Command to change the color of highlighted text.
        /// </summary>
        private void colorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            if (doc != null)
            {
                // The cast assumes a colour is selected. A change to a null colour would throw
                // here.
                Color fontColor = (Color)colorPicker.SelectedColor;
                // The colour is formatted as a hex colour, for example R=255, G=128, B=0 gives
                // "#FF8000". The alpha channel is dropped.
                string html = string.Format("#{0:X2}{1:X2}{2:X2}", fontColor.R, fontColor.G, fontColor.B);
                doc.execCommand("ForeColor", false, html);
            }
        }

        /// <summary>
        /// Inserts the text for the Web Integration.
        /// </summary>
        private void insertIntegration_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((IHTMLTxtRange)doc.selection.createRange()).pasteHTML("&nbsp&ltWEBINTEGRATION/&gt&nbsp");
        }

        /// <summary>
        /// Inserts a hyper link.
        /// </summary>
        private void hyperLink_MouseDown(object sender, MouseButtonEventArgs e)
        {
            LinkEditor linkEditor = new LinkEditor(doc.selection.createRange());
            linkEditor.ShowDialog();
        }

        /// <summary>
        /// Opens the field menu.
        /// </summary>
        private void fileCabinet_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // An empty allowedField blocks field insertion completely. A null value allows every
            // field in the list, and any other value allows only that one field.
            if (allowedField != "")
            {
                FieldPicker picker = new FieldPicker(doc, (allowedField is null) ? fields : new List<string>() { allowedField });
                picker.ShowDialog();
            }
        }

        /// <summary>
        /// Inserts a missing documents keyword.
        /// </summary>
        private void missingDocs_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((IHTMLTxtRange)doc.selection.createRange()).pasteHTML("&nbsp&ltMISSINGDOCUMENT/&gt&nbsp");
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Background = Brushes.LightGray;
        }

        private void grid_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Background = Brushes.Transparent;
        }
    }
}
