/*
 * Turns the fields of a search dialog into an editable grid, prefilled from an optional earlier
 * expression, and turns the grid back into a QueryExpression when the user confirms. Both buttons
 * go through BuildExpression, which reads the rows and reuses the sorting list taken in the
 * constructor, so the given sort conditions are carried into the new expression. Callers read
 * Expression, and after a search ResultIfSearch, once the form closes with OK.
 */
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets.Dialogs;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management
{
    /// <summary>
    /// Builds the task's query from the fields of a search dialog: one value per field, or a
    /// from/to pair for a range. OK keeps the expression; Search also runs it, and
    /// ResultIfSearch then holds the first page of results.
    /// </summary>
    public partial class SearchDialog : Form
    {
        /// <summary>
        /// Set once from the incoming expression, or empty, and put into every built expression as
        /// the same list instance.
        /// </summary>
        private readonly List<SortCondition> sorting;

        public SearchDialog(IDialog dialog) : this(dialog, null)
        {
        }

        public SearchDialog(IDialog dialog, QueryExpression expression)
        {
            InitializeComponent();
            Dialog = dialog;
            Text = dialog.DisplayName;
            sorting = expression?.Sorting ?? new List<SortCondition>();
            // Index 1 means Or and any other index means And, matching BuildExpression; a null
            // expression selects And.
            cmbOperation.SelectedIndex = expression?.QueryOperation == QueryExpressionOperation.Or ? 1 : 0;
            foreach (var field in dialog.Fields)
            {
                var condition = expression?.Conditions.FirstOrDefault(c => c.DbName == field.DbName);
                // A hidden field still gets a row when the old expression has a condition for it,
                // so reopening a query keeps that condition; fields that are neither visible nor
                // used get no row and can't become conditions.
                if (field.Visible || condition is object)
                {
                    // Columns are DbName, display name, from, to; a condition with one value fills
                    // only "from", because ElementAtOrDefault(1) is then null.
                    dgvConditions.Rows.Add(field.DbName, field.DisplayName,
                        condition?.Value.ElementAtOrDefault(0), condition?.Value.ElementAtOrDefault(1));
                }
            }
        }

        private IDialog Dialog { get; }

        public QueryExpression Expression { get; private set; }

        public IQueryResult ResultIfSearch { get; private set; }

        private QueryExpression BuildExpression()
        {
            // Commits the cell still being edited; without it the last typed value would not be
            // read.
            dgvConditions.EndEdit();
            var expression = new QueryExpression
            {
                QueryOperation = cmbOperation.SelectedIndex == 1 ? QueryExpressionOperation.Or : QueryExpressionOperation.And,
                Sorting = sorting
            };
            foreach (DataGridViewRow row in dgvConditions.Rows)
            {
                var dbName = row.Cells[colDbName.Index].Value as string;
                var from = row.Cells[colValue.Index].Value as string;
                var to = row.Cells[colTo.Index].Value as string;
                // A row with a blank "from" is dropped even if "to" is filled: from "" and to
                // "100" give no condition.
                if (string.IsNullOrWhiteSpace(from)) continue;
                // from "1" with a blank "to" gives a single-value condition; from "1" and "9" give
                // a range.
                expression.Conditions.Add(string.IsNullOrWhiteSpace(to)
                    ? QueryCondition.Create(dbName, from)
                    : QueryCondition.Create(dbName, from, to));
            }
            return expression;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Expression = BuildExpression();
            DialogResult = DialogResult.OK;
            Close();
        }

        private async void btnSearch_Click(object sender, EventArgs e)
        {
            // Disables the whole form while the query runs, so neither button can be pressed again
            // during the await.
            Enabled = false;
            try
            {
                Expression = BuildExpression();
                // If the query throws, Expression is already set but the form stays open with
                // DialogResult unchanged, and the message is shown.
                ResultIfSearch = await Dialog.GetQueryResultsAsync(Expression);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
            finally
            {
                Enabled = true;
            }
        }
    }
}
