/*
 * A dialog that copies one classification rule's fields into its controls and, in btnOk_Click,
 * writes them back into that same rule object and closes with DialogResult.OK, so the caller's
 * instance (also returned by Item) holds the edits.
 */
using System;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management
{
    /// <summary>
    /// Edits one classification rule. OK writes the controls into the rule it was given, which
    /// Item then returns.
    /// </summary>
    public partial class frmEditClassification : Form
    {
        public frmEditClassification(Models.Classification item)
        {
            InitializeComponent();
            Item = item;
            tbValue.Text = item.Value;
            tbPattern.Text = item.Pattern;
            // NumericUpDown throws when Value is set outside Minimum..Maximum, so the stored
            // priority is clamped first. For example, with a Maximum of 100, a PassPriority of 250
            // shows as 100, and OK then saves 100.
            numPassPriority.Value = Math.Max(numPassPriority.Minimum, Math.Min(numPassPriority.Maximum, item.PassPriority));
            cbCaseSensitive.Checked = item.IsCaseSensitive;
            cbExactMatch.Checked = item.IsExactMatch;
        }

        public Models.Classification Item { get; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The rule passed to the constructor is changed in place; this handler is the only
            // code here that writes to it.
            Item.Value = tbValue.Text;
            Item.Pattern = tbPattern.Text;
            // NumericUpDown.Value is a decimal; the cast drops any fractional part.
            Item.PassPriority = (int)numPassPriority.Value;
            Item.IsCaseSensitive = cbCaseSensitive.Checked;
            Item.IsExactMatch = cbExactMatch.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
