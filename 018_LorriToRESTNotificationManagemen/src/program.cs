/*
 * Entry point that wraps the WPF application start in a licensing step. Main describes the module
 * by its ID and by the executing assembly's file version, then hands BootStrapper.Run an action
 * that builds and runs the App.
 */
using DocuWare.WebIntegration.Api.Logging;
using System;
using System.Windows;
using KCLibs.Licensing.Models;
using KCLibs.Applications;
using KCLibs.DocuWare.Api;
using CGLibs.Serialization.Convertor;
using Convertor = CGLibs.Serialization.Convertor;
using LorriTo.REST.NM.DWMethods;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Resources;
using LorriTo.REST.NM.Models.App;
using DocuWare.Platform.ServerClient;
using System.Windows.Controls;
using DocuWare.Services.CommonOutputModel;
using System.Diagnostics;
using System.Reflection;

namespace LorriTo.REST.NotificationManagement
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            // RunApp reads the process arguments itself through Environment.GetCommandLineArgs, so
            // Main's args are not passed on.
            Action appAction = (() => RunApp(Environment.GetCommandLineArgs()));
            LicensedModule toolsLicModule = new LicensedModule();
            toolsLicModule.ModuleID = "KC DWH NMAN V7.0.0.0";
            toolsLicModule.ModuleVersion = fileVersionInfo.FileVersion;
            BootStrapper.Run(appAction, toolsLicModule);
        }
        [STAThread]
        static void RunApp(string[] args)
        {
            // Set before the app starts, so it applies to all later serialization through the
            // convertor.
            Convertor.Settings.StripXmlNameSpaces = false;
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
