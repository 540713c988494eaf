/*
 * Starts the WPF application inside a bootstrapper call labelled with the app name and version.
 * Before the message loop starts it builds the App, sets up a verbose file logger, and turns off
 * XML namespace stripping.
 */
using CGLibs.Serialization;
using LoggerProject;
using LorriTo.REST.Stapler.Resources;
using System;
using System.IO;

namespace LorriTo.REST.Stapler
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            KCLibs.Applications.BootStrapper.Run(() =>
            {
                // Environment.GetCommandLineArgs is passed instead of Main's args, so the first
                // element is the executable path.
                RunApp(Environment.GetCommandLineArgs());
            }, ApplicationData.ApplicationData.AppName + " " + ApplicationData.ApplicationData.Version);
        }

        [STAThread]
        static void RunApp(string[] args)
        {
            var app = new App();
            app.InitializeComponent();

            LogFactory.WireUp(() =>
            {
                // The file name is built from the common application data folder,
                // logpaths.appLogFile and an unpadded month-day-year suffix ending in ".txt".
                return new LogFileWriter("Stapler UI Logwriter", "STAPLER", () => new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + logpaths.appLogFile + $"{DateTime.Now.Month}-{DateTime.Now.Day}-{DateTime.Now.Year}.txt"))
                {
                    IsSimpleLogging = true,
                    LoggingLevel = System.Diagnostics.TraceEventType.Verbose,
                    MaximumSizeKB = 0,
                    PurgeRotatedLogFileAfterDays = 14
                };
            });

            // This global serializer setting is assigned before app.Run, ahead of any window code.
            CGLibs.Serialization.Convertor.Settings.StripXmlNameSpaces = false;

            app.Run();
        }
    }
}
