using System;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management
{
    /// <summary>
    /// Asks for the name of a new entry. The main window uses it for connections and for tasks;
    /// each new entry gets a fresh GUID as its id.
    /// </summary>
    public partial class frmAddConnection : Form
    {
        public frmAddConnection()
        {
            InitializeComponent();
            ConnectionId = Guid.NewGuid().ToString();
        }

        public string ConnectionId { get; }

        public string ConnectionName => tbName.Text.Trim();

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = !string.IsNullOrWhiteSpace(tbName.Text);
        }
    }
}
