/*
 * Tests the tray import: ImportJob.Import moving tray documents into a cabinet or writing them to
 * a folder, the Usage trial counter it draws on, and TrayImportService arming saved jobs. The
 * constructor writes a document store directly as XML in a temp folder: a server with one user and
 * organization, a tray with COMPANY, and an Invoices cabinet with typed fields, a table, a store
 * dialog and a DOCTYPE select list. LORRITO_DW_STORE is pointed at that folder, and a connection
 * is opened with the same login. Tray documents are created with TrayDoc, which gives each an
 * Intellix state and suggestion XML, and outcomes are checked by querying the cabinet and tray.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using LorriTo.REST.TI.ImportJobObject;
using LorriTo.REST.TI.Service;
using LorriTo.REST.TrayImport;
using SchedulerObject;
using StoredObjects;
using UsageTracker;
using Xunit;

namespace LorriTo.Tests
{
    /// <summary>
    /// Tray import: the import run (tray to cabinet, tray to folder, ImportJob.Import) against the
    /// document-server stand-in, the trial counter it draws on, and the service loading saved jobs.
    /// </summary>
    public class TrayImportTests : IDisposable
    {
        /// <summary>
        /// Fixed ids written into the cabinet XML below; jobs refer to tray, cabinet and dialog by
        /// these values.
        /// </summary>
        const string Tray = "7a1e0c2d-0000-4000-8000-00000000a001", Cab = "7a1e0c2d-0000-4000-8000-00000000c001", Dlg = "7a1e0c2d-0000-4000-8000-00000000d001";
        readonly string store, folder;
        readonly ServiceConnection conn;

        public TrayImportTests()
        {
            store = Temp("tistore");
            folder = Temp("tiout");
            Environment.SetEnvironmentVariable("LORRITO_DW_STORE", store);
            // The login here must match the one ServiceConnection.Create uses below.
            File.WriteAllText(Path.Combine(store, "server.xml"), "<Server><User Name=\"admin\" Password=\"secret\" /><Organization Id=\"1\" Name=\"Org\" /></Server>");
            Directory.CreateDirectory(Path.Combine(store, "cabinets", "tray"));
            // The tray is a basket cabinet with only COMPANY, so every other cabinet field can
            // come only from suggestions or fixed values.
            File.WriteAllText(Path.Combine(store, "cabinets", "tray", "cabinet.xml"),
                $"<Cabinet Id=\"{Tray}\" Name=\"Scans\" Basket=\"true\"><Field Name=\"COMPANY\" Type=\"Text\" Length=\"40\" /></Cabinet>");
            Directory.CreateDirectory(Path.Combine(store, "cabinets", "cab"));
            // NAME is the document-name field and takes the tray document's title. AMOUNT is
            // decimal, QTY numeric and ITEMS a table. DOCTYPE's select list allows only Invoice
            // and Order.
            File.WriteAllText(Path.Combine(store, "cabinets", "cab", "cabinet.xml"),
                $"<Cabinet Id=\"{Cab}\" Name=\"Invoices\"><Field Name=\"NAME\" Type=\"Text\" Length=\"40\" DocumentName=\"true\" />" +
                "<Field Name=\"COMPANY\" Type=\"Text\" Length=\"40\" /><Field Name=\"DOCTYPE\" Type=\"Text\" Length=\"20\" /><Field Name=\"AMOUNT\" Type=\"Decimal\" Length=\"12\" />" +
                "<Field Name=\"STATUS\" Type=\"Text\" Length=\"20\" /><Field Name=\"QTY\" Type=\"Numeric\" Length=\"10\" /><Field Name=\"ITEMS\" Type=\"Table\" />" +
                $"<Dialog Id=\"{Dlg}\" Name=\"Store\" Type=\"Store\" /><SelectList Field=\"DOCTYPE\"><Value>Invoice</Value><Value>Order</Value></SelectList></Cabinet>");
            conn = ServiceConnection.Create(new Uri("http://localhost/DocuWare/Platform"), "admin", "secret", "Org");
        }

        public void Dispose()
        {
            foreach (var d in new[] { store, folder })
                try { Directory.Delete(d, true); } catch { }
        }

        static string Temp(string name)
        {
            // A GUID in "N" format (32 hex digits) makes each folder unique, so parallel or
            // repeated runs do not share a store.
            string d = Path.Combine(Path.GetTempPath(), name + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>A tray document with one PDF file of the given pages and the given inner XML (suggestions).</summary>
        void TrayDoc(int id, string title, string inner = "", int pages = 1, string intellix = "Finished")
        {
            // A minimal file with a PDF header and end marker; the page count comes from the Pages
            // attribute, not from the file.
            File.WriteAllText(Path.Combine(store, "cabinets", "tray", id + ".1.pdf"), "%PDF-1.4\n%%EOF\n");
            // The Intellix attribute gives the analysis state ("Finished" by default), and inner
            // holds suggestion elements.
            File.WriteAllText(Path.Combine(store, "cabinets", "tray", id + ".xml"),
                $"<Document Id=\"{id}\" Title=\"{title}\" Intellix=\"{intellix}\"><Section File=\"{id}.1.pdf\" ContentType=\"application/pdf\" Pages=\"{pages}\" />{inner}</Document>");
        }

        static string Sug(string field, string trust, string text) => $"<Suggestion Field=\"{field}\" Confidence=\"{trust}\">{text}</Suggestion>";

        /// <summary>
        /// CheckIIFields makes the trust rules apply; the job writes through the store dialog Dlg.
        /// </summary>
        ImportJob CabinetJob(params ImportJob.IIFieldTrust[] rules) => new ImportJob
        {
            ID = 1, Name = "tray to cabinet", TrayGUID = Tray, FileCabinetGUID = Cab, StoreDialogGUID = Dlg,
            CheckIIFields = true, TrustFields = rules.ToList()
        };

        static ImportJob.IIFieldTrust Rule(string field, IntellixFieldTrust trust, bool checkSL = false, bool allowNull = false)
            => new ImportJob.IIFieldTrust { FieldName = field, Trust = trust, CheckSLField = checkSL, AllowNull = allowNull };

        /// <summary>
        /// Reads at most 100 documents, enough for every test here.
        /// </summary>
        List<Document> Docs(string cab) => conn.GetFromDocumentsForDocumentsQueryResultAsync(cab, count: 100).Result.Content.Items;

        /// <summary>
        /// First throws if the document lacks the field; otherwise the raw Item is returned, whose
        /// CLR type depends on the field type.
        /// </summary>
        static object Value(Document d, string field) => d.Fields.First(f => f.FieldName == field).Item;

        [Fact]
        public void TrayToCabinetMovesPassingDocumentsWithSuggestedFixedAndTableValues()
        {
            // Document 1 passes every rule. Of its two ITEMS suggestions, the Red one should be
            // ignored; the Green one maps B to row 1 and leaves row 0 to its fallback A.
            TrayDoc(1, "scan-1", Sug("COMPANY", "Green", "Initech") + Sug("DOCTYPE", "Green", "Invoice") + Sug("AMOUNT", "Yellow", "89.90") +
                "<TableSuggestion Field=\"ITEMS\" Trust=\"Red\"><Cell Row=\"0\" Column=\"ART\" Mapped=\"true\">wrong</Cell></TableSuggestion>" +
                "<TableSuggestion Field=\"ITEMS\" Trust=\"Green\"><Cell Row=\"1\" Column=\"ART\" Mapped=\"true\">B</Cell><Cell Row=\"0\" Column=\"ART\" Fallback=\"A\" /></TableSuggestion>");
            // COMPANY is only Red, below the Yellow the rule needs, so document 2 stays in the
            // tray.
            TrayDoc(2, "scan-2", Sug("COMPANY", "Red", "Umbrella") + Sug("DOCTYPE", "Green", "Invoice"));
            // DOCTYPE Memo is not in the select list, and the DOCTYPE rule checks it, so document
            // 3 stays.
            TrayDoc(3, "scan-3", Sug("COMPANY", "Green", "Acme") + Sug("DOCTYPE", "Green", "Memo"));
            // The last document is still being analysed: the batch queued before it must still be sent.
            TrayDoc(4, "scan-4", Sug("COMPANY", "Green", "Acme"), intellix: "InProgress");
            // COMPANY needs Yellow or better and DOCTYPE needs Green plus a select-list match.
            // AMOUNT needs Yellow, but AllowNull lets it be missing.
            var job = CabinetJob(Rule("COMPANY", IntellixFieldTrust.Yellow), Rule("DOCTYPE", IntellixFieldTrust.Green, checkSL: true), Rule("AMOUNT", IntellixFieldTrust.Yellow, allowNull: true));
            job.FixedFields.Add(new ImportJob.FixedMapping { FieldName = "STATUS", Value = "Imported", Type = DWFieldType.Text });
            // "3" is given as text but typed Numeric; the stored value reads back as the integer
            // 3.
            job.FixedFields.Add(new ImportJob.FixedMapping { FieldName = "QTY", Value = "3", Type = DWFieldType.Numeric });
            // The counter is read before the run; each Usage instance reads the persisted value.
            int before = new Usage().UsesLeft;

            ImportResult result = job.Import(conn, new Usage());

            Assert.True(result.Succeeded);
            Assert.Empty(result.exception);
            // Count is 4, matching the four tray documents, although only one is moved.
            Assert.Equal(4, result.Count);
            var moved = Assert.Single(Docs(Cab));
            // Expected values: NAME from the title, COMPANY and DOCTYPE from suggestions, AMOUNT
            // as decimal 89.90, and STATUS and QTY from fixed values.
            Assert.Equal(new object[] { "scan-1", "Initech", "Invoice", 89.90m, "Imported", 3 },
                new[] { "NAME", "COMPANY", "DOCTYPE", "AMOUNT", "STATUS", "QTY" }.Select(f => Value(moved, f)));
            var rows = ((DocumentIndexFieldTable)Value(moved, "ITEMS")).Row;
            // Rows come back in row order: A (row 0, from the fallback), then B (row 1).
            Assert.Equal(new[] { "A", "B" }, rows.Select(r => (string)r.ColumnValue.Single().Item));
            Assert.Equal(new[] { 2, 3, 4 }, Docs(Tray).Select(d => d.Id).OrderBy(i => i));
            // One document moved and one use spent; the new Usage below shows the decrease was
            // persisted.
            Assert.Equal(before - 1, result.UsesLeft);
            Assert.Equal(before - 1, new Usage().UsesLeft);
        }

        [Fact]
        public void TrayToFolderWritesEachDocumentAsPdfAndDeletesItFromTheTray()
        {
            TrayDoc(1, "Invoice 7/1");
            TrayDoc(2, "Invoice 7/1");
            // FolderPath points at an "out" folder the test does not create; the run must produce
            // it.
            var job = new ImportJob { ID = 2, Name = "tray to folder", TrayGUID = Tray, Destination = DestinationType.Folder, FolderPath = Path.Combine(folder, "out") };

            ImportResult result = job.Import(conn, new Usage());

            Assert.True(result.Succeeded);
            var files = Directory.GetFiles(Path.Combine(folder, "out")).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal);
            // The "/" is removed from the title, giving "Invoice 71". The second file with that
            // name gets "-[0]". Under ordinal order '-' (0x2D) sorts before '.' (0x2E), so it
            // comes first.
            Assert.Equal(new[] { "Invoice 71-[0].pdf", "Invoice 71.pdf" }, files);
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(folder, "out", "Invoice 71.pdf")));
            Assert.Empty(Docs(Tray));
        }

        [Fact]
        public void TrialStopsAtItsLastUseAfterSendingWhatItCounted()
        {
            var usage = new Usage();
            int before = usage.UsesLeft;
            // The test needs at least one use left on this machine's persisted counter.
            Assert.True(before > 0, "The trial counter of this machine is used up.");
            TrayDoc(1, "scan-1", Sug("COMPANY", "Green", "Initech"));
            TrayDoc(2, "scan-2", Sug("COMPANY", "Green", "Acme"));
            // The counter is lowered to one use for this run, and set back after it, less the use spent.
            usage.UsesLeft = 1;
            // Persists the lowered counter so that the Usage created inside Import sees exactly
            // one use.
            usage.setUsageInfo();
            try
            {
                ImportResult result = CabinetJob(Rule("COMPANY", IntellixFieldTrust.Yellow)).Import(conn, new Usage());

                Assert.True(result.Succeeded);
                // The single use was spent on document 1. Document 2 stays in the tray and the
                // persisted counter reads 0.
                Assert.Equal(0, result.UsesLeft);
                Assert.Equal("Initech", Value(Assert.Single(Docs(Cab)), "COMPANY"));
                Assert.Equal(2, Assert.Single(Docs(Tray)).Id);
                Assert.Equal(0, new Usage().UsesLeft);
            }
            finally
            {
                // Puts the counter back to its earlier value less the one use this run spent.
                usage.UsesLeft = before - 1;
                usage.setUsageInfo();
            }
        }

        [Fact]
        public void DocumentsFailingTheirTrustOrPageRuleStayInTheTray()
        {
            // With GreaterThan and the job's default page threshold, two pages pass and one page
            // does not.
            TrayDoc(1, "passes", Sug("COMPANY", "Yellow", "Initech"), pages: 2);
            TrayDoc(2, "one page", Sug("COMPANY", "Green", "Initech"), pages: 1);
            // No COMPANY suggestion and AllowNull off, so document 3 fails its rule.
            TrayDoc(3, "no suggestion", pages: 2);
            // An empty suggested text fails like a missing one, even at Green.
            TrayDoc(4, "empty suggestion", Sug("COMPANY", "Green", ""), pages: 2);
            var job = CabinetJob(Rule("COMPANY", IntellixFieldTrust.Yellow));
            job.PageComparison = UploadPageComparison.GreaterThan;
            // Chunked upload is switched off for this run.
            job.ChunkUpload = false;

            ImportResult result = job.Import(conn, new Usage());

            Assert.True(result.Succeeded);
            Assert.Empty(result.exception);
            Assert.Equal("passes", Value(Assert.Single(Docs(Cab)), "NAME"));
            Assert.Equal(new[] { 2, 3, 4 }, Docs(Tray).Select(d => d.Id).OrderBy(i => i));
        }

        [Fact]
        public void PrecedenceDecidesBetweenSuggestionAndFixedValue()
        {
            TrayDoc(1, "scan-1", Sug("COMPANY", "Green", "Initech"));
            var job = CabinetJob(Rule("COMPANY", IntellixFieldTrust.Yellow));
            job.FixedFields.Add(new ImportJob.FixedMapping { FieldName = "COMPANY", Value = "Fixed", Type = DWFieldType.Text });
            // With precedence, the Green suggestion Initech overrides the fixed value Fixed.
            job.IITakePrecedence = true;

            Assert.True(job.Import(conn, new Usage()).Succeeded);
            Assert.Equal("Initech", Value(Assert.Single(Docs(Cab)), "COMPANY"));

            TrayDoc(2, "scan-2", Sug("COMPANY", "Green", "Initech"));
            // Without precedence, the fixed value wins. The second document is found by its NAME
            // because the first is still in the cabinet.
            job.IITakePrecedence = false;
            Assert.True(job.Import(conn, new Usage()).Succeeded);
            Assert.Equal("Fixed", Value(Docs(Cab).Single(d => (string)Value(d, "NAME") == "scan-2"), "COMPANY"));
        }

        static void WaitFor(Func<bool> done)
        {
            // Polls up to 100 times at 100 ms (about 10 seconds), then asserts once more so a
            // timeout fails the test.
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            Assert.True(done());
        }

        [Fact]
        public void ServiceArmsTheSavedScheduledJobsAndRunsNoneWithoutLicence()
        {
            // A unique organization name keeps this run's saved jobs and folder apart from any
            // other.
            string cad = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), org = "TITest" + Guid.NewGuid().ToString("N");
            TrayDoc(1, "scan-1", Sug("COMPANY", "Green", "Initech"));
            var saved = new[]
            {
                CabinetJob(Rule("COMPANY", IntellixFieldTrust.Yellow)),
                new ImportJob { ID = 42, Name = org + "-daily" },
                new ImportJob { ID = 43, Name = org + "-manual" },
            };
            saved[0].ID = 41;
            saved[0].Name = org + "-recur";
            saved[0].Creds = new Credentials.Credential("admin", "Org", "http://localhost", "secret");
            // Minutes 0 and Seconds 1 give an interval of 1,000 ms, and all seven days keep it
            // armed on any day.
            saved[0].Schedule = new Scheduler { Type = SchedulerType.Recurrent, Minutes = 0, Seconds = 1, Days = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToList() };
            // Job 42 is daily; job 43 keeps its default schedule and must get no timer.
            saved[1].Schedule.Type = SchedulerType.Daily;
            // Saved the way the TrayImport window saves them.
            Shared.organizationName = org;
            // Loads (or creates) the organization's job index before jobs are added to it.
            Shared.deserializeObjectLocs();
            foreach (var job in saved)
                Translate.ToXmlFile(job, Shared.addImportJob(job));
            var service = new TrayImportService();
            // The private timers dictionary, keyed by job ID, read by reflection.
            var timers = (Dictionary<int, System.Timers.Timer>)typeof(TrayImportService).GetField("timers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
            // The service log name uses unpadded month-day-year, for example 3-7-2024, under
            // DWAddOns/Tray Import/log in CommonApplicationData.
            string log = Path.Combine(cad, "DWAddOns", "Tray Import", "log", $"TrayImportService{DateTime.Now.Month}-{DateTime.Now.Day}-{DateTime.Now.Year}.txt");
            try
            {
                // OnStart is protected, so it is invoked by reflection with empty arguments.
                typeof(TrayImportService).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });

                Assert.Equal(1000, timers[41].Interval);
                Assert.True(timers[42].Enabled);
                Assert.False(timers.ContainsKey(43));
                // Waits until the log shows both the daily run and a completed recurring run.
                WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains($"New Daily Schedule Run: {org}-daily") && File.ReadAllText(log).Contains("Recurrence Schedule Run completed."));
                Assert.Contains($"Job added: ID: 41 , Name: {org}-recur , Type: Recurrent", File.ReadAllText(log));
                // The licence stand-in refuses: the recurring run fires but imports nothing.
                Assert.Single(Docs(Tray));
            }
            finally
            {
                // OnStop stops the timers before the organization's folder is deleted.
                typeof(TrayImportService).GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                Directory.Delete(Path.Combine(cad, "DWAddOns", "Tray Import", "appstore", org), true);
            }
        }

        [Fact]
        public void WindowJobStoreKeepsTheFileOfARenamedJobAndAddsUnknownOnes()
        {
            string org = "TITest" + Guid.NewGuid().ToString("N");
            string jobs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DWAddOns", "Tray Import", "appstore", org, "importjobs");
            Shared.organizationName = org;
            var shown = new List<List<StoredObject>>();
            // Records every list the store hands to SetImportJobSource subscribers.
            Shared.TreeItemssourceDelegate show = locs => shown.Add(locs);
            Shared.SetImportJobSource += show;
            try
            {
                Shared.deserializeObjectLocs();
                // Loading the index of an organization with no index creates the index file.
                Assert.True(File.Exists(Path.Combine(jobs, "ImportJob_Locations.xml")));
                var job = new ImportJob { ID = 5, Name = "first" };
                string path = Shared.addImportJob(job);
                // A job's file is named after its ID.
                Assert.Equal(Path.Combine(jobs, "5.xml"), path);
                job.Name = "renamed";
                // Updating a known ID keeps the same file path.
                Assert.Equal(path, Shared.updateImportJob(job));
                // An unknown ID passed to updateImportJob is added as a new entry with its own
                // file, 6.xml.
                Assert.Equal(Path.Combine(jobs, "6.xml"), Shared.updateImportJob(new ImportJob { ID = 6, Name = "second" }));

                // Clearing the list forces a fresh read from the index file, showing that the
                // rename and the addition were persisted.
                Shared.savedImportJobs = null;
                Shared.deserializeObjectLocs();
                Assert.Equal(new[] { "5 renamed", "6 second" }, Shared.savedImportJobs.Select(m => $"{m.ID} {m.Name}"));
                // Loading raises SetImportJobSource with the very list it loaded.
                Assert.Same(Shared.savedImportJobs, shown.Last());
            }
            finally
            {
                // Unsubscribes, so later tests do not add to this test's list.
                Shared.SetImportJobSource -= show;
                Directory.Delete(Path.GetDirectoryName(jobs), true);
            }
        }
    }
}
