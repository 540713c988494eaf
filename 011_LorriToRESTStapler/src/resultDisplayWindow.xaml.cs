/*
 * Displays a list of DocuWare documents in a modal window as a read-only grid with one row per
 * document. The constructor wraps the control in a new centered window and shows it as a dialog.
 * When the control loads, it builds a document ID column and one column for each field of the
 * first document. Each document becomes a dictionary keyed by field name, and the column bindings
 * index into it. Failures while building the grid are logged and shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DocuWare.Platform.ServerClient;
using LoggerProject;
using System.Windows.Controls;
using System.Windows;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Interaction logic for resultDisplayWindow.xaml
    /// </summary>
    public partial class resultDisplayWindow : UserControl
    {
        public Window window { get; set; }
        private List<Document> docs { get; set; }

        public resultDisplayWindow(List<Document> in_docs)
        {
            InitializeComponent();
            this.DataContext = this;
            docs = in_docs;
            this.window = new Window
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Height = 600,
                Width = 900,
                Content = this
            };
            // ShowDialog blocks, so the constructor returns only after the user closes the window;
            // Loaded fires during this call, which is why docs is assigned beforehand.
            window.ShowDialog();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var t_grid = new DataGrid
                {
                    IsReadOnly = true,
                    CanUserAddRows = false,
                    CanUserResizeColumns = true,
                    CanUserReorderColumns = true,
                    AutoGenerateColumns = false,
                    Style = (Style)FindResource("dataGridBase"),
                    ColumnHeaderStyle = (Style)FindResource("columnHeaderContainerBackground")
                };

                t_grid.Columns.Clear();

                string t_column_headerText = "DWDOCID";
                t_grid.Columns.Add(new DataGridTextColumn
                {
                    Header = t_column_headerText,
                    Binding = new System.Windows.Data.Binding(string.Format("[{0}]", t_column_headerText)),
                    HeaderStyle = (Style)FindResource("columnHeaderCell")
                });
                // Columns come from the first document only; with an empty list, docs[0] throws
                // and the catch below reports it.
                foreach (var field in docs[0].Fields)
                {
                    t_grid.Columns.Add(new DataGridTextColumn
                    {
                        Header = field.FieldLabel,
                        Binding = new System.Windows.Data.Binding(string.Format("[{0}]", field.FieldName)),
                        HeaderStyle = (Style)FindResource("columnHeaderCell")
                    });
                }

                var collection = new ObservableCollection<Dictionary<string, string>>();
                foreach (var doc in docs)
                {
                    var vals = new Dictionary<string, string>();
                    vals.Add(t_column_headerText, doc.Id.ToString());
                    doc.Fields.ForEach(f =>
                    {
                        // A repeated field name keeps its first value, because later entries with
                        // the same key are skipped.
                        if (!vals.ContainsKey(f.FieldName))
                        {
                            // Null fields display as empty cells.
                            vals.Add(f.FieldName, f.IsNull == true ? "" : f.Item.ToString());
                        }
                    });
                    collection.Add(vals);
                }
                t_grid.ItemsSource = collection;


                resultGrid.Children.Add(t_grid);
            }
            catch (Exception ee)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(System.Diagnostics.TraceEventType.Verbose, 
                    string.Format("{0}: {1}\n{2}", 
                    LorriTo.REST.Stapler.Resources.stapleobjUserControl.error, 
                    LorriTo.REST.Stapler.Resources.stapleobjUserControl.failPopulateResults, 
                    ee), true, false);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failPopulateResults + ". "
                    + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ee.Message);
            }
        }
    }
}
