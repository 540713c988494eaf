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
