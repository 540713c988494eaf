/*
 * Runs mail jobs end to end through NotificationService.RunJob against a store holding one
 * cabinet, then checks the mails that arrive either as .eml files in a temporary pickup folder or
 * at an in-process SMTP listener on the loopback address. The constructor builds the cabinet, its
 * search dialog and the folder, and points the service's CommonData at that folder; Dispose
 * removes both. Each test seeds documents with Doc, adapts the job that Job builds, runs it, then
 * reads mails back through Mails, Decode and Attached and reads document fields through the store.
 * The last test instead writes job files under CommonData and starts the service itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DocuWare.Platform.ServerClient;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Models.App;
using LorriTo.REST.NM.Resources;
using NotificationManagementService;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;
using NMCredentials = LorriTo.REST.NM.Models.App.Credentials;
using NMMethods = LorriTo.REST.NM.DWMethods.DWMethods;

namespace LorriTo.Tests
{
    /// <summary>
    /// Notification management: mail jobs (017 MailJob.RunJob) run by the notification service (013) against a
    /// test store, mails caught in a pickup folder or by an SMTP listener on 127.0.0.1.
    /// </summary>
    public sealed class NotificationTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh store; this user, password and organization are the ones
        /// Job puts into the job's Creds, so the job can log in.
        /// </summary>
        private readonly TestStore store = new TestStore().User("nm", "pw").Organization("Acme");
        private readonly string cab, dialog;
        /// <summary>
        /// A unique folder per instance keeps each test's mails and job files apart from every
        /// other run; Dispose deletes it recursively.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "nm-" + Guid.NewGuid().ToString("N"));
        private readonly NotificationService service;

        public NotificationTests()
        {
            // The suffix ":DateTime" marks the fields the tests fill with dates: SENT_ON, which
            // the job writes, and START and END, which the calendar invite reads.
            cab = store.Cabinet("Invoices", "NAME", "EMAIL", "STATUS", "SENT_ON:DateTime", "CUSTOMER", "DOCTYPE", "BOOKING", "EVENTSTATUS", "START:DateTime", "END:DateTime", "TRACK");
            dialog = store.Dialog(cab, DialogTypes.Search);
            Directory.CreateDirectory(Path.Combine(dir, "mail"));
            // The trailing slash matters because paths under CommonData are built by appending to
            // it, as the last test does when it lays out job files with logPaths.
            service = new NotificationService { CommonData = dir + "/" };
        }

        public void Dispose()
        {
            store.Dispose();
            // An IOException while deleting is swallowed so that a failed cleanup cannot turn a
            // passing test into a failure.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Every document made this way starts with STATUS=NEW, the value Job's search condition
        /// selects; tests that need an unselected document call store.Document directly with
        /// STATUS=SENT.
        /// </summary>
        private int Doc(params string[] values) => store.Document(cab, new[] { "STATUS=NEW" }.Concat(values).ToArray());

        /// <summary>A job as the editor saves it: new documents are mailed to the address in EMAIL, then marked SENT.</summary>
        private MailJob Job(string body = "<p>Dear &lt;DWFIELD&gt;NAME&lt;/DWFIELD&gt;</p>")
        {
            // Delivery goes to the pickup folder, so most tests read mails as files. The subject
            // joins a literal and the NAME field, giving "Invoice for Smith" for NAME=Smith. The
            // escaped DWFIELD tags in the body are replaced by field values. After sending, STATUS
            // becomes SENT and SENT_ON is stamped.
            return new MailJob
            {
                ID = 1, Name = "Invoices", Creds = new NMCredentials("nm", "Acme", "http://localhost/DocuWare/Platform", "pw"),
                FileCabinetID = cab, DialogID = dialog,
                SearchCriterian = new List<DialogExpressionCondition> { DialogExpressionCondition.Create("STATUS", "NEW") },
                Server = new MailServer { Server = "127.0.0.1", SenderEmail = "nm@example.test", DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, DeliveryDirectory = Path.Combine(dir, "mail") },
                MailIDField = "EMAIL",
                MailSubject = new List<TwoTuple> { new TwoTuple(false, "Invoice for "), new TwoTuple(true, "NAME") },
                Header = "<h1>Invoices</h1>", Body = body, Footer = "<p>Bye</p>",
                UpdateField = "STATUS", UpdateValue = "SENT", UpdateDateField = "SENT_ON",
                UseDetailedLogging = true,
                LogWriterAction = (m, d) => { },
            };
        }

        /// <summary>The mails in the pickup folder, quoted-printable text decoded.</summary>
        private List<string> Mails() => Directory.GetFiles(Path.Combine(dir, "mail"), "*.eml").Select(f => Decode(File.ReadAllText(f))).ToList();

        /// <summary>
        /// Soft line breaks ("=" at a line end) are removed first so that a hex pair split across a
        /// wrapped line is rejoined; then each "=XX" pair becomes one character, for example "=3D"
        /// becomes "=".
        /// </summary>
        private static string Decode(string raw) =>
            Regex.Replace(raw.Replace("=\r\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());

        /// <summary>The bytes of a base64 attachment of a raw mail.</summary>
        private static byte[] Attached(string raw, string name)
        {
            // Matches the part header ending in filename=name, quoted or not, then lazily takes
            // base64 lines up to the first blank line, which ends the part; the line breaks are
            // stripped before decoding.
            var m = Regex.Match(raw, "filename=\"?" + Regex.Escape(name) + "\"?\r\n\r\n([A-Za-z0-9+/=\r\n]+?)\r\n\r\n");
            // The attachment name is the failure message, so a miss shows which attachment was not
            // found.
            Assert.True(m.Success, name);
            return Convert.FromBase64String(m.Groups[1].Value.Replace("\r\n", ""));
        }

        /// <summary>
        /// Builds an in-memory PDF of empty pages, so attachment tests can check merging by page
        /// count alone.
        /// </summary>
        private static byte[] Pdf(int pages)
        {
            using (var pdf = new PdfDocument())
            {
                for (int i = 0; i < pages; i++) pdf.AddPage();
                var ms = new MemoryStream();
                pdf.Save(ms, false);
                return ms.ToArray();
            }
        }

        [Fact]
        public void OneMailPerRecipientGroupIsSentBySmtpAndTheDocumentsAreMarkedSent()
        {
            // Smith and Jones share one address and must end up in one mail; the next two
            // documents list two addresses, one separated by a comma, the other by a semicolon.
            int smith = Doc("NAME=Smith", "EMAIL=a@example.test"), jones = Doc("NAME=Jones", "EMAIL=a@example.test");
            int both = Doc("NAME=Brown", "EMAIL=b@example.test,c@example.test"), semi = Doc("NAME=Green", "EMAIL=d@example.test;e@example.test");
            // noAddress has no EMAIL and must be skipped; old is already SENT, so the STATUS=NEW
            // search never returns it.
            int noAddress = Doc("NAME=White"), old = store.Document(cab, "STATUS=SENT", "NAME=Old", "EMAIL=a@example.test");

            using (var smtp = new SmtpSink())
            {
                var job = Job();
                // Replacing Server drops the pickup settings, so the mails reach the sink on its
                // port instead of the folder.
                job.Server = new MailServer { Server = "127.0.0.1", Port = smtp.Port, SenderEmail = "nm@example.test" };
                RunResults results = service.RunJob(job);

                Assert.Null(results.Error);
                // Three mails for four documents: one to a@ carrying Smith and Jones, one to b@
                // and c@, one to d@ and e@.
                Assert.Equal(3, results.SuccessCount);
                var toA = Decode(smtp.Messages.Single(m => m.Contains("To: a@example.test")));
                Assert.Contains("Subject: Invoice for Smith", toA);
                // Grouped documents share one header and footer, with each document's body
                // rendered in turn between them.
                Assert.Contains("<h1>Invoices</h1><p>Dear Smith</p><p>Dear Jones</p><p>Bye</p>", toA);
                Assert.Contains(smtp.Messages, m => m.Contains("To: b@example.test, c@example.test"));
                // The semicolon separator is read like a comma and written back as ", " in the To
                // header.
                Assert.Contains(smtp.Messages, m => m.Contains("To: d@example.test, e@example.test"));
                // Each of the five addresses received exactly one RCPT TO, so no address was
                // mailed twice.
                Assert.Equal(new[] { "a@example.test", "b@example.test", "c@example.test", "d@example.test", "e@example.test" }, smtp.Recipients.OrderBy(r => r));
            }
            // Only the mailed documents are updated: STATUS to the job's UpdateValue and SENT_ON
            // to a date.
            foreach (int id in new[] { smith, jones, both, semi })
            {
                Assert.Equal("SENT", store.Value(cab, id, "STATUS"));
                Assert.NotNull(store.Value(cab, id, "SENT_ON"));
            }
            // Without an address the document stays NEW, so the next run's search still selects
            // it.
            Assert.Equal("NEW", store.Value(cab, noAddress, "STATUS"));
            // old was never in the search result, so its SENT_ON stays empty.
            Assert.Null(store.Value(cab, old, "SENT_ON"));
        }

        [Fact]
        public void GroupedReportIsSentOnlyForCompleteGroups()
        {
            // Customer X has both required DOCTYPE values; customer Y lacks a Receipt.
            int[] complete = { Doc("NAME=X1", "EMAIL=a@example.test", "CUSTOMER=X", "DOCTYPE=Invoice"), Doc("NAME=X2", "EMAIL=a@example.test", "CUSTOMER=X", "DOCTYPE=Receipt") };
            int partial = Doc("NAME=Y1", "EMAIL=a@example.test", "CUSTOMER=Y", "DOCTYPE=Invoice");
            var job = Job();
            job.GroupDocsForEmail = true;
            job.SelectListGroupingField = "CUSTOMER";
            job.SelectListField = "DOCTYPE";
            job.SelectListValues = new List<string> { "Invoice", "Receipt" };

            service.RunJob(job);

            // Only X's group is mailed, with both of its documents in one mail.
            Assert.Contains("<p>Dear X1</p><p>Dear X2</p>", Mails().Single());
            Assert.All(complete, id => Assert.Equal("SENT", store.Value(cab, id, "STATUS")));
            Assert.Equal("NEW", store.Value(cab, partial, "STATUS"));
        }

        [Fact]
        public void MissingDocumentsReportListsWhatEachGroupLacks()
        {
            Doc("NAME=X1", "EMAIL=a@example.test", "CUSTOMER=X", "DOCTYPE=Invoice");
            Doc("NAME=X2", "EMAIL=a@example.test", "CUSTOMER=X", "DOCTYPE=Receipt");
            int y = Doc("NAME=Y1", "EMAIL=a@example.test", "CUSTOMER=Y", "DOCTYPE=Invoice");
            // The MISSINGDOCUMENT tag expands, per group, to each required value the group lacks,
            // each followed by <br/>.
            var job = Job("<p>&lt;DWFIELD&gt;CUSTOMER&lt;/DWFIELD&gt; lacks &lt;MISSINGDOCUMENT/&gt;</p>");
            // With IsStandardSearch off the job reports what is missing rather than filtering out
            // incomplete groups.
            job.IsStandardSearch = false;
            job.SelectListGroupingField = "CUSTOMER";
            job.SelectListField = "DOCTYPE";
            job.SelectListValues = new List<string> { "Invoice", "Receipt", "Order" };

            service.RunJob(job);

            // Both groups go into the one mail to a@: X lacks Order; Y lacks Receipt and Order.
            string mail = Mails().Single();
            Assert.Contains("<p>X lacks Order<br/></p>", mail);
            Assert.Contains("<p>Y lacks Receipt<br/>Order<br/></p>", mail);
            // Y's document is marked SENT even though its group is incomplete.
            Assert.Equal("SENT", store.Value(cab, y, "STATUS"));
        }

        [Fact]
        public void CalendarInviteIsSentPerDocumentAndTrackedForCancellation()
        {
            int booked = Doc("NAME=Smith", "EMAIL=a@example.test", "BOOKING=B1", "EVENTSTATUS=BOOKED", "START=2027-01-05T09:00:00", "END=2027-01-05T10:30:00");
            Doc("NAME=Jones", "EMAIL=a@example.test", "BOOKING=B2", "EVENTSTATUS=BOOKED", "START=2027-01-06T09:00:00", "END=2027-01-06T10:00:00");
            var job = Job();
            job.MakeCalendarEvent = true;
            job.EventSettings = new LorriTo.REST.NM.Models.CalendarEvent
            {
                Start = "START", End = "END", AttendeeName = "NAME", FixedLocation = true, Location = "Room 1, first floor",
                Cancellations = true, StatusField = "EVENTSTATUS", StatusValue = "CANCELLED", TrackField = "TRACK", MatchFields = new List<string> { "BOOKING" },
            };

            // Each document gets its own invite, even though both go to a@.
            service.RunJob(job);

            // Removing CRLF followed by a space unfolds iCalendar lines that were folded at the
            // line-length limit.
            var invites = Mails().Select(m => m.Replace("\r\n ", "")).ToList();
            Assert.Equal(2, invites.Count);
            string invite = invites.Single(m => m.Contains("DTSTART:20270105T090000"));
            Assert.Contains("text/calendar; method=REQUEST", invite);
            Assert.Contains("METHOD:REQUEST\r\n", invite);
            Assert.Contains("DTEND:20270105T103000\r\n", invite);
            Assert.Contains("ATTENDEE;CN=\"Smith\":mailto:a@example.test\r\n", invite);
            // The comma in the location is escaped with a backslash, as iCalendar text values
            // require.
            Assert.Contains("LOCATION:Room 1\\, first floor\r\n", invite);
            Assert.Contains("TRIGGER:PT15M\r\n", invite);
            // TRACK holds "0|" followed by the invite's UID; the cancellation below reuses that
            // UID with SEQUENCE:1.
            string uid = Regex.Match(invite, "UID:(.*)\r\n").Groups[1].Value;
            Assert.Equal("0|" + uid, store.Value(cab, booked, "TRACK"));

            // The booking is cancelled: the new document of the same booking cancels the first invite.
            Directory.Delete(Path.Combine(dir, "mail"), true);
            // Recreating the empty folder leaves only the second run's mails to check.
            Directory.CreateDirectory(Path.Combine(dir, "mail"));
            // Same BOOKING value, the job's match field, with EVENTSTATUS set to the cancel value,
            // so this document refers to the tracked invite.
            Doc("NAME=Smith", "EMAIL=a@example.test", "BOOKING=B1", "EVENTSTATUS=CANCELLED", "START=2027-01-05T09:00:00", "END=2027-01-05T10:30:00");
            // The first two documents are now SENT, so this run selects only the new document.
            service.RunJob(job);

            string cancel = Mails().Single().Replace("\r\n ", "");
            Assert.Contains("UID:" + uid + "\r\n", cancel);
            Assert.Contains("SEQUENCE:1\r\n", cancel);
            Assert.Contains("STATUS:CANCELLED\r\n", cancel);
        }

        [Fact]
        public void AttachmentsAreTheDocumentsWithTheFixedPdfInFrontAndTheFixedDocuments()
        {
            int smith = Doc("NAME=Smith", "EMAIL=a@example.test");
            store.File(cab, smith, "invoice.pdf", Pdf(1));
            int terms = store.Document(cab, "STATUS=SENT", "NAME=Terms");
            store.File(cab, terms, "terms.pdf", Pdf(3));
            string front = Path.Combine(dir, "front.pdf");
            File.WriteAllBytes(front, Pdf(2));
            var job = Job();
            // Standard attaches the document's own file, FilePath the file at FileLocation, DocID
            // the stored documents listed in DocIds; AttachFieldName names each attachment from
            // its NAME field.
            job.AttachSettings = new Attach { SendAttachment = true, Standard = true, FilePath = true, FileLocation = front, DocID = true, DocIds = terms.ToString(), AttachFieldName = "NAME", IncludeAnnotations = false };

            RunResults results = service.RunJob(job);

            Assert.Null(results.Error);
            string raw = File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "mail")).Single());
            // Smith.pdf is the 2-page fixed PDF placed in front of the 1-page invoice, giving 3
            // pages.
            using (var pdf = PdfReader.Open(new MemoryStream(Attached(raw, "Smith.pdf")), PdfDocumentOpenMode.Import))
                Assert.Equal(3, pdf.PageCount);
            // Terms.pdf is the 3-page fixed document, attached even though its STATUS=SENT keeps
            // it out of the search.
            using (var pdf = PdfReader.Open(new MemoryStream(Attached(raw, "Terms.pdf")), PdfDocumentOpenMode.Import))
                Assert.Equal(3, pdf.PageCount);
        }

        [Fact]
        public void AttachmentWithoutANameFieldKeepsItsFileName()
        {
            int smith = Doc("NAME=Smith", "EMAIL=a@example.test");
            store.File(cab, smith, "invoice.pdf", Pdf(1));
            var job = Job();
            // An empty AttachFieldName leaves the attachment under its stored file name,
            // invoice.pdf.
            job.AttachSettings = new Attach { SendAttachment = true, Standard = true, AttachFieldName = "", IncludeAnnotations = false };

            RunResults results = service.RunJob(job);

            Assert.Null(results.Error);
            Attached(File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "mail")).Single()), "invoice.pdf");
        }

        [Fact]
        public void FixedFileIsAttachedAlone()
        {
            Doc("NAME=Smith", "EMAIL=a@example.test");
            string file = Path.Combine(dir, "conditions.txt");
            File.WriteAllText(file, "Our conditions");
            var job = Job();
            // Only FilePath is on, so the fixed text file is attached under its own file name.
            job.AttachSettings = new Attach { SendAttachment = true, FilePath = true, FileLocation = file };

            service.RunJob(job);

            Assert.Equal("Our conditions", Encoding.UTF8.GetString(Attached(File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "mail")).Single()), "conditions.txt")));
        }

        [Fact]
        public void FailedIndexUpdateIsReportedToTheAdminQueuedAndRetriedUntilItExpires()
        {
            int locked = Doc("NAME=Smith", "EMAIL=a@example.test");
            // A lock held for an hour makes the index update after sending fail.
            store.Lock(cab, locked, "someone", TimeSpan.FromHours(1));
            var job = Job();
            job.AdminEmail = new MailID(MailID.IDType.User, 1, "admin", new List<string> { "admin@example.test" });

            RunResults first = service.RunJob(job);

            var mails = Mails();
            // Two mails: the notification to a@, sent before the update failed, and the error
            // report to the admin address.
            Assert.Equal(2, mails.Count);
            string admin = mails.Single(m => m.Contains("To: admin@example.test"));
            Assert.Contains("Subject: Notification Management Error", admin);
            Assert.Contains($"Failed to update document {locked}", admin);
            // The failed update is queued in reUpdateDocs under the document's ID.
            Assert.Equal(locked, service.reUpdateDocs.Single().Docid);

            // Queued documents are not mailed again, and the retry waits while the lock is held.
            service.RunJob(job);
            Assert.Equal(2, Mails().Count);
            // The lock is still held, so the retry fails and the entry stays queued.
            service.ReUpdate();
            Assert.Single(service.reUpdateDocs);

            // A negative duration leaves the lock already expired, so the next retry can write.
            store.Lock(cab, locked, "someone", TimeSpan.FromHours(-1));
            service.ReUpdate();
            Assert.Empty(service.reUpdateDocs);
            Assert.Equal("SENT", store.Value(cab, locked, "STATUS"));

            // An entry over a day old is dropped without another try.
            service.reUpdateDocs.Add(new ReUpdateObject { Creds = job.Creds, Docid = locked, FCGuid = cab, UpdateField = "STATUS", UpdateValue = "AGAIN", StartDateTime = DateTime.Now.AddHours(-25) });
            service.ReUpdate();
            Assert.Empty(service.reUpdateDocs);
            Assert.Equal("SENT", store.Value(cab, locked, "STATUS"));
        }

        [Fact]
        public void FailedSendIsReportedAndLeavesTheDocumentsForTheNextRun()
        {
            // The address cannot be parsed, so sending fails before anything is written.
            int bad = Doc("NAME=Smith", "EMAIL=not an address");

            RunResults results = service.RunJob(Job());

            Assert.Equal((0, 1), (results.SuccessCount, results.FailedCount));
            // The report lists the failing address, the document IDs it was meant for and the
            // formatted bad-address error followed by the DWDOCID line.
            string report = results.PrintReport(true);
            Assert.Contains($"{mailJobMain.failedToSend} [not an address]", report);
            Assert.Contains($"{mailJobMain.emailForDocids} [{bad}]", report);
            Assert.Contains(string.Format(mailJobMain.badEmailAddress, "not an address") + $"{Environment.NewLine}DWDOCID:[{bad}]", report);
            // The document stays NEW for the next run, and nothing reaches the pickup folder.
            Assert.Equal("NEW", store.Value(cab, bad, "STATUS"));
            Assert.Empty(Mails());
        }

        [Fact]
        public void RelativeDateCriteriaStayRelativeForTheNextRun()
        {
            // A saved relative condition: "7" with two nulls, which the conversion below turns
            // into now minus 7 days.
            var saved = new List<DialogExpressionCondition> { new DialogExpressionCondition { DBName = "SENT_ON", Value = new List<string> { "7", null, null } } };

            var converted = NMMethods.ConvertExpressionConditions(saved);

            // The conversion works on a copy: the saved list keeps its relative form, so each run
            // computes the date again from its own current time.
            Assert.Equal(new List<string> { "7", null, null }, saved[0].Value);
            Assert.Equal(2, converted[0].Value.Count);
            // Two values come out; the first is now minus 7 days, checked with one minute of
            // tolerance either way.
            Assert.InRange(DateTime.Parse(converted[0].Value[0]), DateTime.Now.AddDays(-7).AddMinutes(-1), DateTime.Now.AddDays(-7).AddMinutes(1));
        }

        [Fact]
        public void ServiceLoadsTheSavedJobsOfEveryOrganizationAndArmsTheirSchedules()
        {
            var daily = Job();
            // DailyTime is one hour ahead, so the daily timer's first interval is about 3600000
            // ms.
            daily.ID = 1; daily.SchedulerType = MailJob.Scheduler.Daily; daily.DailyTime = DateTime.Now.AddHours(1);
            var recurring = Job();
            // A recurrence of 0 h 5 min 0 s gives an interval of 300000 ms.
            recurring.ID = 2; recurring.SchedulerType = MailJob.Scheduler.Recurrent; recurring.Hours = 0; recurring.Minutes = 5; recurring.Seconds = 0;
            var manual = Job();
            // A job without a schedule is logged as ignored and not loaded.
            manual.ID = 3; manual.Name = "Manual"; manual.SchedulerType = MailJob.Scheduler.None;
            Doc("NAME=Smith", "EMAIL=a@example.test");
            // Job files go under two organizations; the service must load both folders.
            foreach (var (org, job) in new[] { ("Acme", daily), ("Acme", manual), ("Other", recurring) })
            {
                string folder = dir + "/" + logPaths.appStoreFolder + org + logPaths.mailjobfolder;
                Directory.CreateDirectory(folder);
                CGLibs.Serialization.Convertor.Translate.ToXmlFile<MailJob>(job, folder + job.ID + ".xml", true);
            }

            // The check sits in try/finally so Shutdown stops the armed timers even when an
            // assertion fails.
            service.Start(new string[0]);
            try
            {
                // Jobs are keyed by ID across organizations; job 3 is missing because it has no
                // schedule.
                Assert.Equal(new[] { 1, 2 }, service.jobs.Keys.OrderBy(k => k));
                // The daily interval is the time left until DailyTime, in ms; up to ten seconds
                // may pass between setting it and Start.
                Assert.InRange(service.timers[1].Interval, 3590000, 3600000);
                Assert.Equal(300000, service.timers[2].Interval);
                Assert.True(service.timers.Values.All(t => t.Enabled));
            }
            finally
            {
                service.Shutdown();
            }
            // All the start-up messages land in the single log file under logFolder.
            string log = File.ReadAllText(Directory.GetFiles(dir + "/" + logPaths.logFolder).Single());
            Assert.Contains(string.Format(svcMain.jobIgnoredNoSchedule, "Manual"), log);
            Assert.Contains("No valid licence", log);
            // Starting the service only arms the timers; no job has run yet.
            Assert.Empty(Mails());
        }

        /// <summary>An SMTP server on 127.0.0.1 that accepts every mail and keeps it.</summary>
        private sealed class SmtpSink : IDisposable
        {
            /// <summary>
            /// Port 0 lets the operating system pick a free port; Port reads it back after Start.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Messages = new List<string>(), Recipients = new List<string>();
            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            public SmtpSink()
            {
                listener.Start();
                // Connections are served one at a time on a pool thread; Dispose stops the
                // listener, AcceptTcpClient then throws, and the catch ends the loop.
                Task.Run(() => { try { while (true) Serve(listener.AcceptTcpClient()); } catch (Exception) { } });
            }

            private void Serve(TcpClient client)
            {
                using (client)
                {
                    var reader = new StreamReader(client.GetStream());
                    var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                    writer.WriteLine("220 localhost");
                    for (string line; (line = reader.ReadLine()) != null;)
                    {
                        if (line.StartsWith("RCPT TO:", StringComparison.OrdinalIgnoreCase))
                            Recipients.Add(line.Substring(8).Trim('<', '>', ' '));
                        if (line.Equals("DATA", StringComparison.OrdinalIgnoreCase))
                        {
                            writer.WriteLine("354 go on");
                            var text = new StringBuilder();
                            // Reads up to the lone "." line; a leading ".." loses one dot, undoing
                            // SMTP dot-stuffing.
                            for (string l; (l = reader.ReadLine()) != ".";)
                                text.Append(l.StartsWith("..") ? l.Substring(1) : l).Append("\r\n");
                            Messages.Add(text.ToString());
                        }
                        // Every other command, EHLO and MAIL FROM included, gets 250; after DATA
                        // this 250 acknowledges the message.
                        writer.WriteLine(line.Equals("QUIT", StringComparison.OrdinalIgnoreCase) ? "221 bye" : "250 ok");
                        if (line.Equals("QUIT", StringComparison.OrdinalIgnoreCase))
                            return;
                    }
                }
            }

            public void Dispose() => listener.Stop();
        }
    }
}
