/*
 * Resolves the task's search dialog through the agent, pages through every result and checks each
 * document against the task's rules, listing one row per document. btnRun_Click validates the
 * task, connects if needed, then walks organization, file cabinet and search dialog, loading each
 * one that is not yet loaded. EvaluateAsync picks the text sources and FirstMatch applies the
 * wildcard patterns. The documents list is kept index-aligned with the grid rows, and the
 * selection handler relies on that to show the chosen document's pages.
 */
using LorriTo.Accomplice;
using LorriTo.Accomplice.Organizations.FileCabinets.Dialogs;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.RESTAgent.Extensions;
using LorriTo.Workflows.Classification.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management
{
    /// <summary>
    /// Runs the task's search and matches its rules against each document the way the classifier
    /// does, without writing anything back. A selected row shows the document's pages. Rules added
    /// here go straight into the task.
    /// </summary>
    public partial class frmClassificationTest : Form
    {
        /// <summary>
        /// Row i of dgvResults shows documents[i]; both are cleared together at the start of a run
        /// and appended together in AddRow.
        /// </summary>
        private readonly List<IDocument> documents = new List<IDocument>();

        public frmClassificationTest(ClassificationSettings settings, ClassificationTask task, IAgent agent)
        {
            InitializeComponent();
            Settings = settings;
            Task = task;
            Agent = agent;
            Text = $"Test evaluations: {task.Name}";
        }

        private ClassificationSettings Settings { get; }

        private ClassificationTask Task { get; }

        private IAgent Agent { get; }

        private async System.Threading.Tasks.Task ConnectAsync()
        {
            // The connection is looked up by the task's ConnectionId; a task without a matching
            // connection stops the run with a message.
            var connection = Settings.Connections.FirstOrDefault(m => m.ConnectionId == Task.ConnectionId)
                ?? throw new Exception("The task has no connection assigned.");
            // Proxy settings are copied only when the connection has a proxy; otherwise the
            // agent's current proxy settings stay as they are.
            if (connection.Proxy is object)
            {
                Agent.Proxy.IsEnabled = connection.Proxy.IsEnabled;
                Agent.Proxy.UseDefaultProxy = connection.Proxy.UseDefaultProxy;
                Agent.Proxy.UseDefaultCredentials = connection.Proxy.UseDefaultCredentials;
                // A blank proxy address becomes null instead of an invalid Uri.
                Agent.Proxy.ProxyUri = string.IsNullOrWhiteSpace(connection.Proxy.ProxyUri) ? null : new Uri(connection.Proxy.ProxyUri);
                Agent.Proxy.Credentials = new Accomplice.Security.ProxyCredential(connection.Proxy.UserName, connection.Proxy.Password?.GetDecryptedValue(), connection.Proxy.Domain);
            }
            var result = await Agent.ConnectAsync(new Accomplice.Security.ServiceHost(new Uri(connection.Uri), "docuware-connector"),
                new Accomplice.Security.Credential(connection.UserName, connection.Password?.GetDecryptedValue(), Accomplice.Security.AuthenticationType.DocuWare));
            // A failed login becomes an exception carrying the service's text, which btnRun_Click
            // shows in a message box.
            if (!result.IsAuthenticated)
            {
                throw new Exception(result.ResultText);
            }
        }

        private async void btnRun_Click(object sender, EventArgs e)
        {
            // Disabling Run keeps a second run from appending to the same grid and list while this
            // one awaits.
            btnRun.Enabled = false;
            dgvResults.Rows.Clear();
            documents.Clear();
            pagerControl1.Reset();
            sharpViewer1.ViewImage = null;
            try
            {
                if (Task.Cabinet is null || string.IsNullOrWhiteSpace(Task.SearchDialogId) || Task.QueryExpression is null)
                {
                    throw new Exception("The task needs a file cabinet, a search dialog and a query.");
                }
                // Connects only when the agent is not already connected; an open connection is
                // reused without reapplying the connection settings.
                if (!Agent.IsConnected)
                {
                    lblStatus.Text = "Connecting...";
                    await ConnectAsync();
                }

                lblStatus.Text = "Searching...";
                var organization = await Agent.GetOrganizationAsync(Task.OrganizationId)
                    ?? throw new Exception("Unable to access organization " + Task.OrganizationId);
                if (!organization.IsLoaded) await organization.LoadSelfAsync();
                var cabinet = await organization.GetFileCabinetAsync(Task.Cabinet.Id)
                    ?? throw new Exception("Unable to get file cabinet...");
                if (!cabinet.IsLoaded) await cabinet.LoadSelfAsync();
                var searchDialog = await cabinet.GetSearchDialogAsync(Task.SearchDialogId)
                    ?? throw new Exception("Unable to get search dialog...");
                if (!searchDialog.IsLoaded) await searchDialog.LoadSelfAsync();

                // The rules are tried in the classifier's order: PassPriority, then Value.
                var rules = (Task.Classifications ?? new List<Models.Classification>())
                    .OrderBy(m => m.PassPriority).ThenBy(m => m.Value).ToList();
                var result = await searchDialog.GetQueryResultsAsync(Task.QueryExpression);
                int matches = 0;
                // Each pass handles one page; the loop ends when the count reports no more items
                // or GetNextAsync returns null.
                while (result is object)
                {
                    foreach (var doc in result.Items)
                    {
                        // Database records still get a row and a list entry, which keeps the row
                        // indexes aligned, but are not matched or counted.
                        if (doc.IsDbRecord)
                        {
                            AddRow(doc, null, "database record: skipped");
                            continue;
                        }
                        if (!doc.IsLoaded) await doc.LoadSelfAsync();
                        var (match, source) = await EvaluateAsync(searchDialog, doc, rules);
                        if (match is object) matches++;
                        AddRow(doc, match, match is null ? "no match" : source);
                    }
                    if (!result.Count.HasMore) break;
                    result = await result.GetNextAsync();
                }
                // The total includes skipped records: 10 results with 2 records and 5 matches show
                // "10 documents, 5 matched".
                lblStatus.Text = $"{documents.Count} documents, {matches} matched";
            }
            catch (Exception ex)
            {
                lblStatus.Text = "";
                MessageBox.Show(this, ex.Message);
            }
            finally
            {
                btnRun.Enabled = true;
            }
        }

        /// <summary>
        /// The text shot is read unless the memo field alone is the source; the memo field is read
        /// when it is the source and the text shot gave no match.
        /// </summary>
        private async System.Threading.Tasks.Task<(Models.Classification, string)> EvaluateAsync(IDialog searchDialog, IDocument doc, List<Models.Classification> rules)
        {
            // Memo source off gives text shot only; memo source on with a field gives memo only,
            // or text shot then memo when IsTextShotFirstAlways is set; memo source on without a
            // field gives text shot only.
            if (!Task.IsFullTextSourceMemoField || Task.FullTextMemoField is null || Task.IsTextShotFirstAlways)
            {
                var shot = await searchDialog.GetDocumentFullTextShotAsync(doc.Id);
                var match = FirstMatch(shot?.FullTextContents, rules);
                if (match is object) return (match, "text shot");
            }
            if (Task.IsFullTextSourceMemoField && Task.FullTextMemoField is object)
            {
                // A missing field or a non-string value gives null text, which FirstMatch treats
                // as no match.
                var text = doc.Fields.FirstOrDefault(m => m.DbName == Task.FullTextMemoField.DbName)?.Value as string;
                var match = FirstMatch(text, rules);
                if (match is object) return (match, "memo field");
            }
            return (null, null);
        }

        private static Models.Classification FirstMatch(string text, List<Models.Classification> rules)
        {
            // Blank text matches no rule, so an empty text shot falls through to the memo field
            // when that is enabled.
            if (string.IsNullOrWhiteSpace(text)) return null;
            // A non-exact pattern is wrapped in "*", so "INV" becomes "*INV*" and matches
            // anywhere; the first rule in the given order wins, and the second argument is the
            // negation of IsCaseSensitive.
            return rules.FirstOrDefault(c => text.Like(c.IsExactMatch ? c.Pattern : "*" + c.Pattern + "*", !c.IsCaseSensitive));
        }

        private void AddRow(IDocument doc, Models.Classification match, string source)
        {
            // The document is added before the row, so a selection change fired while the row is
            // added already finds its document.
            documents.Add(doc);
            dgvResults.Rows.Add(doc.Id, match?.Value, match?.Pattern, match?.PassPriority, source);
        }

        private void dgvResults_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The index check skips rows that have no document entry.
                if (dgvResults.SelectedRows.Count > 0 && dgvResults.SelectedRows[0].Index < documents.Count)
                {
                    pagerControl1.LoadDocument(documents[dgvResults.SelectedRows[0].Index], sharpViewer1, cbAnnotations);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }

        private void btnAddRule_Click(object sender, EventArgs e)
        {
            // The new rule starts with the value "NEW ENTRY" and is added only when the editor
            // closes with OK.
            using (var frm = new frmEditClassification(new Models.Classification { Value = "NEW ENTRY" }))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Adding to the task takes effect on the next run, because a run orders its
                    // rules into its own list at the start.
                    if (Task.Classifications is null) Task.Classifications = new List<Models.Classification>();
                    Task.Classifications.Add(frm.Item);
                }
            }
        }
    }
}
