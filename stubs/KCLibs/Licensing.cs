// Stand-in for the KCLibs licence library (not served by any registry). It stands for a licence server
// that always refuses: no module is ever licensed here, and no setting or key changes that.
using System;

namespace KCLibs.Licensing.Models
{
    public class LicensedModule
    {
        public string ModuleID { get; set; }
        public string ModuleVersion { get; set; }
    }
}

namespace KCLibs.Licensing { internal static class Namespace { } }

namespace KCLibs.Utils { internal static class Namespace { } }

namespace KCLibs.Applications
{
    using KCLibs.Licensing.Models;

    public static class BootStrapper
    {
        /// <summary>Runs app only with a valid licence; the stand-in refuses, so it reports that and returns.</summary>
        public static void Run(Action app, LicensedModule module) => Run(app, $"{module.ModuleID} {module.ModuleVersion}");

        public static void Run(Action app, string productNameAndVersion)
        {
            Console.Error.WriteLine(LicenseRefusal.Text(productNameAndVersion));
        }
    }

    /// <summary>Checks a module's licence in the background; the stand-in's answer is always a refusal.</summary>
    public class BackgroundLicenseService
    {
        private readonly string module;
        private Action<string> onMessage;

        public BackgroundLicenseService(string moduleId, int intervalMs) : this(moduleId, null, intervalMs) { }

        public BackgroundLicenseService(string moduleId, string version, int intervalMs)
        {
            module = (moduleId + " " + version).Trim();
        }

        public bool IsModuleLicenseValid { get; private set; }

        public void SetAllHandlers(Action<string> message, Action<Exception> error) => onMessage = message;

        public void Start()
        {
            IsModuleLicenseValid = false;
            onMessage?.Invoke(LicenseRefusal.Text(module));
        }

        public void Stop() { }

        public void ClearAllButFailedAndError() { }
    }

    internal static class LicenseRefusal
    {
        public static string Text(string module) => $"No valid licence for {module}: the licence server refused it.";
    }
}

namespace KCLibs.DocuWare.Api
{
    public static class ExceptionExtensions
    {
        /// <summary>The exception's type and message, those of each inner exception, and the stack trace.</summary>
        public static string Fullstack(this Exception ex)
        {
            var text = "";
            for (var e = ex; e != null; e = e.InnerException)
                text += $"{e.GetType().Name}: {e.Message}{Environment.NewLine}";
            return text + ex?.StackTrace;
        }
    }
}
