/*
 * Builds a dependency container from UnityConfig, resolves an IAgent held open while the
 * management form runs, and sends any startup or run-time exception to the trace log and a message
 * box.
 */
using LorriTo.Accomplice;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must be called before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                using (AgentResolver container = new AgentResolver())
                {
                    container.Register(UnityConfig.Create());
                    // The agent is disposed only after Application.Run returns, when the form
                    // closes.
                    using (IAgent ops = container.Resolve<IAgent>())
                    {
                        if (ops == null)
                            throw new AgentException("Agent service was not initialized");
                        Application.Run(container.Resolve<frmManagement>());
                    }
                }
            }
            catch (Exception ex)
            {
                // The stack trace goes only to the trace log; the user sees just the message.
                Trace.TraceError($"{ex.Message}\n{ex.StackTrace}");
                MessageBox.Show(ex.Message);
            }
        }
    }
}
