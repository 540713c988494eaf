/*
 * Keeps a list of Classification models as the working data and mirrors it into a DataTable that
 * the grid shows through a filterable DataView. Insert, delete and import change the list and then
 * rebuild the table by passing GetOrderedList into SetOrderedList, while cell edits are copied
 * back to the matching model by its Id. The Id column therefore links grid rows to models, and
 * GetOrderedList makes sure every model has one. Filtering turns the two combo boxes and the
 * search text into a DataView RowFilter expression. Export writes the list with Serializer, and
 * import first tries that format, then falls back to pattern=value text lines.
 */
using LorriTo.Accomplice.Serialization.Xml;
using LorriTo.Workflows.Classification.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management.Lists
{
    public partial class ClassificationListGrid : UserControl
    {
        /// <summary>
        /// InitializeComponent must run first, because InitiateBindingTable assigns the grid's
        /// DataSource and the combo box indices, and those controls only exist afterwards.
        /// </summary>
        public ClassificationListGrid()
        {
            InitializeComponent();

            InitiateBindingTable();

        }

        /// <summary>
        /// Holds one row per classification and is rebuilt from scratch by SetOrderedList. It is
        /// never the source of truth.
        /// </summary>
        private DataTable bindingTable;
        /// <summary>
        /// Wraps bindingTable as the grid's data source, so RowFilter hides rows without removing
        /// them from the table.
        /// </summary>
        private DataView dataView;

        public bool HasEntries => Classifications != null && Classifications.Count > 0;
        /// <summary>
        /// Returns 0 rather than throwing when the list is null.
        /// </summary>
        public int Count
        {
            get
            {
                if (Classifications != null)
                {
                    return Classifications.Count;
                }
                return 0;
            }
        }

        // An empty list until a task's rules are set, so insert and delete work on a new task.
        private List<LorriTo.Workflows.Classification.Models.Classification> Classifications { get; set; } = new List<Models.Classification>();

        #region methods


        /// <summary>
        /// Column names double as grid column names and filter keys: CellEndEdit switches on them,
        /// and the cmbFilter items are pasted straight into the RowFilter expression. Renaming a
        /// column here means changing both places. Priority and IsDuplicate are marked Hidden, so
        /// the DataView exposes no property for them and the grid generates no column.
        /// </summary>
        private void InitiateBindingTable()
        {
            bindingTable = new DataTable();
            bindingTable.Columns.Add("PassPriority", typeof(int));
            bindingTable.Columns.Add("Priority", typeof(int)).ColumnMapping = MappingType.Hidden;
            bindingTable.Columns.Add("Value", typeof(string));
            bindingTable.Columns.Add("Pattern", typeof(string));
            bindingTable.Columns.Add("IsCaseSensitive", typeof(bool));
            bindingTable.Columns.Add("IsExactMatch", typeof(bool));
            bindingTable.Columns.Add("IsDuplicate", typeof(bool)).ColumnMapping = MappingType.Hidden;
            bindingTable.Columns.Add("Id", typeof(string));

            dataView = new DataView(bindingTable);

            dataGridView1.DataSource = dataView;

            // Setting SelectedIndex raises cmbFilter_SelectedIndexChanged, which calls
            // ApplyRowFilters. With an empty search box, that only clears the filter.
            cmbFilter.SelectedIndex = 0;
            cmbFilterStyle.SelectedIndex = 0;
        }

        #endregion

        #region Busy Indicator Methods

        /// <summary>
        /// The Busy window currently shown while work runs, or the last one disposed.
        /// </summary>
        private Busy _busy;
        /// <summary>
        /// On true, disables the whole control and replaces any earlier Busy window with a new one
        /// owned by this control. On false, hides and disposes it and takes focus back.
        /// </summary>
        private bool IsBusy
        {
            set
            {
                this.Enabled = !value;
                if (value)
                {
                    if (_busy != null)
                    {
                        if (_busy.Visible)
                        {
                            _busy.Hide();
                        }

                        _busy.Dispose();
                    }

                    _busy = new Busy();

                    _busy.Show(this);
                }
                else
                {
                    if (_busy != null)
                    {
                        if (_busy.Visible)
                        {
                            _busy.Hide();
                        }

                        _busy.Dispose();
                    }

                    this.Focus();
                }
                // Blocks the calling (UI) thread for 200 ms on every set, so one busy/idle pair
                // costs about 400 ms.
                Task.Delay(200).GetAwaiter().GetResult();
            }
        }

        #endregion

        /// <summary>
        /// Sorts by PassPriority. OrderBy is stable, so equal priorities keep their list order.
        /// Items with a blank Id get a new GUID. Select returns the same object references, so this
        /// mutates the models themselves. The returned list is new, but its items are shared with
        /// Classifications.
        /// </summary>
        public List<Models.Classification> GetOrderedList()
        {
            return Classifications.OrderBy(o => o.PassPriority).Select(m =>
                {
                    if(string.IsNullOrWhiteSpace(m.Id))
                    {
                        m.Id = Guid.NewGuid().ToString();
                    }

                    return m;
                })
                .ToList();
        }

        /// <summary>
        /// Adopts the passed list as Classifications by reference, then rebuilds every row in
        /// PassPriority order. Priority is renumbered from 0 along the way. Example: PassPriority
        /// values 5, 1, 5 get Priority 1, 0 and 2. The active filter is then reapplied from the
        /// current search text.
        /// </summary>
        public void SetOrderedList(List<Models.Classification> orderedlist)
        {
            IsBusy = true;

            try
            {
                // Cleared first; ApplyRowFilters rebuilds it from the controls once the new rows
                // are in.
                this.dataView.RowFilter = string.Empty;
                this.bindingTable.Rows.Clear();

                this.Classifications = orderedlist;

                var listToBind = orderedlist.OrderBy(m => m.PassPriority);
                var rowIdx = 0;

                foreach (var item in listToBind)
                {
                    // Priority is overwritten on every rebuild, so values set during import or
                    // elsewhere are only provisional.
                    item.Priority = rowIdx++;

                    var dr = bindingTable.NewRow();

                    dr["Id"] = item.Id;
                    dr["Priority"] = item.Priority;
                    dr["PassPriority"] = item.PassPriority;
                    dr["Value"] = item.Value;
                    dr["Pattern"] = item.Pattern;
                    dr["IsCaseSensitive"] = item.IsCaseSensitive;
                    dr["IsExactMatch"] = item.IsExactMatch;
                    // UiIsDuplicate is set by the text import and kept here in the hidden
                    // IsDuplicate column.
                    dr["IsDuplicate"] = item.UiIsDuplicate;

                    bindingTable.Rows.Add(dr);
                }

                this.ApplyRowFilters();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the edit dialog on a default item whose Value is "NEW ENTRY". On OK, the dialog's
        /// Item replaces it. The item is added whatever the dialog result.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            try
            {
                var newItem = new Models.Classification
                {
                    Value = "NEW ENTRY"
                };

                using (var frm = new frmEditClassification(newItem))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        newItem = frm.Item;
                    }
                }

                this.Classifications.Add(newItem);
                // Going through GetOrderedList gives the new item an Id before its row is created,
                // so later edits and deletes can find it.
                this.SetOrderedList(GetOrderedList());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the model behind the row of the first selected cell, matched through the row's
        /// Id column, after a Yes/No confirmation. The table is rebuilt even when nothing is
        /// selected or the user answers No.
        /// </summary>
        private void btnDeleteEntry_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.dataGridView1.SelectedCells.Count > 0)
                {
                    var rowView = this.dataGridView1.Rows[dataGridView1.SelectedCells[0].RowIndex].DataBoundItem as DataRowView;
                    var dr = rowView?.Row;

                    if (dr != null)
                    {
                        var item = Classifications.FirstOrDefault(m => m.Id == dr["Id"].ToString());

                        if (item != null)
                        {
                            // The message uses the model's own ToString text.
                            if (MessageBox.Show("Are you sure you want to delete \n" + item + "?", "Confirm Deletion", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                this.Classifications.Remove(item);
                            }
                        }
                    }
                }

                this.SetOrderedList(GetOrderedList());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The replace question is only asked when the list already has entries. If the file dialog
        /// is cancelled, nothing is imported, but the table is still rebuilt.
        /// </summary>
        private void btnImportFile_Click(object sender, EventArgs e)
        {
            try
            {
                var replaceList = false;
                if (Classifications != null
                    && Classifications.Count > 0
                    && MessageBox.Show(this, "Replace entire list with import?", "Overwrite list?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    replaceList = true;
                }

                var itemsToImport = new List<LorriTo.Workflows.Classification.Models.Classification>();

                using (var openDlg = new OpenFileDialog())
                {
                    if (openDlg.ShowDialog() == DialogResult.OK)
                    {
                        IsBusy = true;

                        // StringDictionary keys are case-insensitive, so patterns that differ only
                        // in case count as duplicates.
                        var uniqueCheckContainer = new StringDictionary();
                        var rowCount = 0;

                        if (System.IO.File.Exists(openDlg.FileName))
                        {
                            var isOldFile = false;

                            using (var sr = new StreamReader(openDlg.FileName))
                            {
                                var contents = sr.ReadToEnd();

                                try
                                {
                                    // Tries the format written by btnExportFile_Click first. If
                                    // the whole file deserializes to a list, isOldFile is set and
                                    // the text parser is skipped.
                                    var list = Serializer.DeSerialize<List<LorriTo.Workflows.Classification.Models.Classification>>(contents);

                                    if (list != null)
                                    {
                                        isOldFile = true;

                                        foreach (var item in list)
                                        {
                                            if (cbImportUpperCase.Checked)
                                            {
                                                item.Value = item.Value.ToUpper();
                                            }

                                            itemsToImport.Add(item);
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                    // Any deserialization failure sends the file through the
                                    // line-based parser below.
                                    isOldFile = false;
                                }
                            }

                            if (!isOldFile)
                            {
                                using (var sr = new StreamReader(openDlg.FileName))
                                {
                                    // The first line is always skipped. Each remaining line is
                                    // split on '='.
                                    sr.ReadLine();
                                    while (sr.Peek() > -1)
                                    {
                                        var currentLine = sr.ReadLine();

                                        var values = currentLine.Split(char.Parse("="));

                                        // Lines with no '=' are ignored. Only the first two parts
                                        // are used. Example: "AB*=Widget" gives Pattern "AB*" and
                                        // Value "Widget", or "WIDGET" with the uppercase box
                                        // checked.
                                        if (values.Length > 1)
                                        {
                                            try
                                            {
                                                if (cbImportUpperCase.Checked)
                                                {
                                                    values[1] = values[1].ToUpper();
                                                }

                                                var isDup = false;

                                                try
                                                {
                                                    // Add throws on a key already present. That marks
                                                    // the line as a duplicate, but it is still imported,
                                                    // with UiIsDuplicate set.
                                                    uniqueCheckContainer.Add(values[0], values[1]);
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Duplicate entry found
                                                    isDup = true;
                                                }

                                                itemsToImport.Add
                                                (
                                                    new LorriTo.Workflows.Classification.Models.Classification()
                                                    {
                                                        Pattern = values[0],
                                                        Value = values[1],
                                                        Priority = rowCount++,
                                                        UiIsDuplicate = isDup
                                                    }
                                                );
                                            }
                                            catch (Exception ex2)
                                            {
                                                Trace.TraceError(ex2.Message);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (itemsToImport != null)
                {
                    // The existing list is only replaced when the user chose replace and the
                    // import produced at least one item, so an empty or unreadable file keeps the
                    // current entries.
                    if (this.Classifications == null || (replaceList && itemsToImport.Count > 0))
                    {
                        this.Classifications = new List<Models.Classification>();
                    }

                    foreach (var item in itemsToImport)
                    {
                        // An imported Id already present, either in the existing list or earlier
                        // in the same import, gets a fresh GUID. This keeps the Id lookups in
                        // delete and CellEndEdit unambiguous. Blank Ids are filled later by
                        // GetOrderedList.
                        if (!string.IsNullOrWhiteSpace(item.Id) && this.Classifications.Any(m => m.Id == item.Id))
                        {
                            item.Id = Guid.NewGuid().ToString();
                        }

                        this.Classifications.Add(item);
                    }
                }

                this.SetOrderedList(GetOrderedList());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }



        /// <summary>
        /// Serializes Classifications in its stored order, not sorted by PassPriority. This is the
        /// same format the import tries first.
        /// </summary>
        private void btnExportFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (var saveDlg = new SaveFileDialog())
                {
                    if (saveDlg.ShowDialog() == DialogResult.OK)
                    {
                        using (var sw = new StreamWriter(saveDlg.FileName))
                        {
                            sw.Write(Serializer.Serialize(Classifications));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds "&lt;column&gt; &lt;condition&gt;" from cmbFilter's item text and
        /// cmbFilterStyle's index. An empty or whitespace search clears the filter. Errors from an
        /// invalid expression are shown in a message box.
        /// </summary>
        private void ApplyRowFilters()
        {
            try
            {
                // Setting the index raises cmbFilter_SelectedIndexChanged, which re-enters this
                // method once with "Value" selected.
                if(cmbFilter.SelectedItem == null)
                {
                    cmbFilter.SelectedIndex = 0;
                }

                if (!string.IsNullOrWhiteSpace(tbSearchFilter.Text))
                {
                    var rowFilter = "";
                    // Single quotes are doubled so the text stays inside the expression's string
                    // literal.
                    var searchText = tbSearchFilter.Text.Replace("'", "''");

                    switch (cmbFilterStyle.SelectedIndex)
                    {
                        case 0:
                            // In a DataView LIKE pattern, '*' is a wildcard like '%'. Wrapping it
                            // in brackets matches a literal asterisk. Example: Value, Contains,
                            // text "A*" gives "Value LIKE '%A[*]%'".
                            rowFilter = "LIKE '%" + searchText.Replace("*", "[*]") + "%'";
                            break;
                        case 1:
                            rowFilter = "LIKE '" + searchText.Replace("*", "[*]") + "%'";
                            break;
                        case 2:
                            rowFilter = "LIKE '%" + searchText.Replace("*", "[*]") + "'";
                            break;
                        case 3:
                            // Equals has no wildcards, so '*' is left as typed.
                            rowFilter = " = '" + searchText + "'";
                            break;

                        default:
                            rowFilter = "'%" + searchText.Replace("*", "[*]") + "%'";
                            break;
                    }

                    dataView.RowFilter = string.Format("{0} {1}", cmbFilter.SelectedItem, rowFilter);
                }
                else
                {
                    dataView.RowFilter = string.Empty;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnApplyListFilter_Click(object sender, EventArgs e)
        {
            this.ApplyRowFilters();
        }

        /// <summary>
        /// When this runs, the edited cell's value is already in the table row. It is copied to the
        /// model found by the row's Id. Only these five columns are copied back. Changing
        /// PassPriority does not reorder rows or renumber Priority until the next SetOrderedList.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    var row = this.dataGridView1.Rows[e.RowIndex];

                    if (row != null)
                    {
                        var rowView = row.DataBoundItem as DataRowView;

                        var dr = rowView?.Row;

                        if (dr != null)
                        {
                            var item = Classifications.FirstOrDefault(m => m.Id == dr["Id"].ToString());

                            if (item != null)
                            {
                                switch (row.Cells[e.ColumnIndex].OwningColumn.Name)
                                {
                                    case "PassPriority":
                                        // Goes through ParseIntegerOrDefault with 0 as the
                                        // default.
                                        item.PassPriority = dr["PassPriority"].ToString().ParseIntegerOrDefault(0);
                                        break;
                                    case "Value":
                                        item.Value = dr["Value"].ToString();
                                        break;
                                    case "Pattern":
                                        item.Pattern = dr["Pattern"].ToString();
                                        break;
                                    case "IsCaseSensitive":
                                        item.IsCaseSensitive = (bool)dr["IsCaseSensitive"];
                                        break;
                                    case "IsExactMatch":
                                        item.IsExactMatch = (bool)dr["IsExactMatch"];
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A right-click selects only the cell under the pointer and makes it current, so
        /// btnDeleteEntry_Click, which reads the first selected cell, acts on that row. A
        /// right-click outside any cell just clears the selection.
        /// </summary>
        private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    var test = dataGridView1.HitTest(e.X, e.Y);
                    dataGridView1.ClearSelection();

                    if ((test.ColumnIndex >= 0 && test.RowIndex >= 0))
                    {
                        var dataGridViewCell = dataGridView1[test.ColumnIndex, test.RowIndex];

                        dataGridViewCell.Selected = true;

                        dataGridView1.CurrentCell = dataGridViewCell;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The filter is reapplied on every keystroke.
        /// </summary>
        private void tbSearchFilter_TextChanged(object sender, EventArgs e)
        {
            this.ApplyRowFilters();
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on user changes, not when code sets SelectedIndex.
        /// That is why cmbFilter_SelectedIndexChanged calls ApplyRowFilters itself after forcing a
        /// style.
        /// </summary>
        private void cmbFilterStyle_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.ApplyRowFilters();
        }

        /// <summary>
        /// Indices 2 and 3 are PassPriority and Id, which are forced to Equals (index 3). Switching
        /// back to another column keeps whatever style is set.
        /// </summary>
        private void cmbFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbFilter.SelectedIndex == 2)
                cmbFilterStyle.SelectedIndex = 3;
            if (cmbFilter.SelectedIndex == 3)
                cmbFilterStyle.SelectedIndex = 3;
            this.ApplyRowFilters();
        }
    }
}
