using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using CGLibs.Serialization.Convertor;
using DocuWare.WebIntegration;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Models.App;
using NMCredentials = LorriTo.REST.NM.Models.App.Credentials;
using LorriTo.REST.NM.Resources;
using Xunit;

namespace LorriTo.Tests
{
    /// <summary>
    /// The notification-management window (018) through the parts of its jobs that run without WPF:
    /// what its editors store and the service reads back, the web-integration link, the log. The
    /// editors' own save methods sit in WPF controls, which need PresentationFramework at run time.
    /// </summary>
    public class NotificationUiTests
    {
        private static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

        /// <summary>An integration as the web-integration editor fills it (setUrl).</summary>
        private static NamedIntegration Integration(IntegrationType type)
        {
            return new NamedIntegration
            {
                ID = 3,
                Name = "Invoices",
                Protocol = "https",
                ServerName = "localhost/webclient",
                OrganizationID = "1",
                DWLoginCreds = new NMCredentials("viewer", "s3cret"),
                FileCabinetGUID = new Guid("11111111-1111-1111-1111-111111111111"),
                DialogGUID = new Guid("22222222-2222-2222-2222-222222222222"),
                integrationType = type,
            };
        }

        private static Dictionary<string, string> Query(string url)
        {
            return url.Substring(url.IndexOf('?') + 1).Split('&').Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
        }

        [Fact]
        public void MailJobSavedByTheEditorIsReadBackAsTheServiceReadsIt()
        {
            // A job with what the editor embeds: its server, a group of users, CC from a field and
            // the link to a result list. The service loads the job file alone.
            var server = new MailServer { ID = 1, Name = "smtp", Server = "127.0.0.1", Port = 2525, SenderEmail = "nm@example.test", UseAuth = true, Creds = new NMCredentials("mailer", "pw1"), DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, DeliveryDirectory = "/tmp/x" };
            var job = new MailJob
            {
                ID = 4, Name = "MailJob4", Server = server,
                MailIds = new MailID(MailID.IDType.Group, 2, "Sales", new List<string> { "a@example.test", "b@example.test" }),
                CCIds = new MailID(MailID.IDType.DWField, -1, "CC_MAIL", new List<string>()), CCIdField = "CC_MAIL",
                AdminEmail = new MailID(),
                Integration = Integration(IntegrationType.RESULTLIST),
                SchedulerType = MailJob.Scheduler.Daily, Days = new List<DayOfWeek> { DayOfWeek.Monday },
            };
            string file = TempFile();
            Translate.ToXmlFile<MailJob>(job, file, true);

            MailJob read = Translate.FromXmlFile<MailJob>(file);

            Assert.Equal(("mailer", "pw1", SmtpDeliveryMethod.SpecifiedPickupDirectory), (read.Server.Creds.un(), read.Server.Creds.pw(), read.Server.DeliveryMethod));
            Assert.Equal(new[] { "a@example.test", "b@example.test" }, read.MailIds.Emails);
            Assert.Equal((-1, "CC_MAIL"), (read.CCIds.ID, read.CCIdField));
            Assert.Equal(-1, read.AdminEmail.ID);
            Assert.Equal(new List<DayOfWeek> { DayOfWeek.Monday }, read.Days);
            Assert.Equal(IntegrationType.RESULTLIST, read.Integration.integrationType);
        }

        [Fact]
        public void SavedResultListIntegrationLinksToTheResultList()
        {
            // The editor writes RESULTLIST; the link must then name the result list, not a search.
            string file = TempFile();
            Translate.ToXmlFile(Integration(IntegrationType.RESULTLIST), file, true);

            string url = Translate.FromXmlFile<NamedIntegration>(file).GetUrl().Url;

            var q = Query(url);
            Assert.StartsWith("https://localhost/webclient/", url);
            Assert.Equal("resultlist", q["type"]);
            Assert.Equal("22222222-2222-2222-2222-222222222222", q["rl"]);
            Assert.False(q.ContainsKey("sed") || q.ContainsKey("fc"));
            Assert.Equal("viewer\ns3cret", Encoding.UTF8.GetString(Convert.FromBase64String(q["lc"])));
        }

        [Fact]
        public void SavedViewerIntegrationSearchesTheQueryFields()
        {
            var integration = Integration(IntegrationType.VIEWER);
            integration.UseQueryFields = true;
            integration.QueryFields = new List<TwoTuple> { new TwoTuple("COMPANY", "Acme"), new TwoTuple("STATUS", "EMPTY()") };
            string file = TempFile();
            Translate.ToXmlFile(integration, file, true);

            var q = Query(Translate.FromXmlFile<NamedIntegration>(file).GetUrl().Url);

            Assert.Equal("viewer", q["type"]);
            Assert.Equal(("22222222-2222-2222-2222-222222222222", "11111111-1111-1111-1111-111111111111"), (q["sed"], q["fc"]));
            Assert.Equal("[COMPANY]=\"Acme\" AND [STATUS]=EMPTY()", q["q"]);
        }

        [Fact]
        public void ValidDaysCountFromTheMailNotFromTheSave()
        {
            // The editor stores ValidTo as the save time plus the days; a mail sent 30 days later
            // must still carry a link valid for 7 days.
            var integration = Integration(IntegrationType.VIEWER);
            integration.UseValidDays = true;
            integration.ValidDays = 7;
            integration.ValidTo = DateTime.Now.AddDays(-23);

            var q = Query(integration.GetUrl().Url);

            Assert.InRange(DateTime.Parse(q["vu"]), DateTime.Now.AddDays(7).AddMinutes(-1), DateTime.Now.AddDays(7).AddMinutes(1));
        }

        [Fact]
        public void PassphraseHidesTheLinkParameters()
        {
            var integration = Integration(IntegrationType.VIEWER);
            integration.UsePassphrase = true;
            integration.Passphrase = "phrase";

            var q = Query(integration.GetUrl().Url);

            Assert.True(q.ContainsKey("ep"));
            Assert.False(q.ContainsKey("lc") || q.ContainsKey("sed"));
        }

        [Fact]
        public void LogAppendsToTheDailyFile()
        {
            // The window creates the log folder at start; Logger needs no WPF.
            string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/";
            Directory.CreateDirectory(common + logPaths.appLogFolder);
            var logger = Type.GetType("LorriTo.REST.NotificationManagement.Logger, LorriTo.REST.NotificationManagement", true);
            string message = "NM UI test " + Guid.NewGuid();

            logger.GetMethod("writeLog").Invoke(null, new object[] { message, "detail", 0 });

            DateTime now = DateTime.Now;
            string file = $"{common}{logPaths.appLogFile}{now.Month}-{now.Day}-{now.Year}.txt";
            Assert.Contains(message, File.ReadAllText(file));
        }
    }
}
