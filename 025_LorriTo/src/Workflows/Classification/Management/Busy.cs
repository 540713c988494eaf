using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management
{
    /// <summary>
    /// The "working" notice the editors show over themselves while they wait for the server.
    /// </summary>
    public partial class Busy : Form
    {
        public Busy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows and hides the notice on the thread of its owner, the main window. Under Mono an editor's Load,
        /// which may start a connect on a worker, runs before the editor's window counts as the UI thread's, so the
        /// busy setter shows the notice from the worker; a window made there gets its events there, and hiding it
        /// on the UI thread would wait for them forever.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (Owner != null && Owner.InvokeRequired)
            {
                Owner.Invoke(new Action(() => base.SetVisibleCore(value)));
            }
            else
            {
                base.SetVisibleCore(value);
            }
        }

        /// <summary>
        /// Centres the notice on the window it was shown for; without one it stays centred on the
        /// screen.
        /// </summary>
        private void Busy_Shown(object sender, EventArgs e)
        {
            var owner = Owner as Control;
            if (owner != null)
            {
                var bounds = owner.RectangleToScreen(owner.ClientRectangle);
                Location = new Point(bounds.Left + (bounds.Width - Width) / 2, bounds.Top + (bounds.Height - Height) / 2);
            }
        }
    }
}
