/*
 * Sets up file logging for the WPF tray import application at startup, so log calls made later go
 * through the configured writer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using LoggerProject;
using LorriTo.REST.TrayImport.Resources;

namespace LorriTo.REST.TrayImport {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application {
        internal const string LogId = "TRAYIMPORT";

        /// <summary>
        /// Wires the window's log writer before the start window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e) {
            // The log path is the machine-wide common application data folder plus the folder and
            // file resource strings joined with no separator between them, so the folder string
            // must end with its own separator; rotated files are purged after 14 days.
            LogFactory.WireUp(() => new LogFileWriter("Tray Import UI Logwriter", LogId, () => new FileInfo($"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/{logpaths.appLogFolder}{logpaths.appLogFile}"))
            {
                IsSimpleLogging = true,
                LoggingLevel = TraceEventType.Verbose,
                PurgeRotatedLogFileAfterDays = 14
            });
            base.OnStartup(e);
        }
    }
}
