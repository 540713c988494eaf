/*
 * Tests a stapling job run (StapleObj.RunJob and getDocumentGroups) against a file-based document
 * store in a temp folder, and a StaplerService loading saved jobs into timers. Each test instance
 * builds its own store with one cabinet, a tray assigned to it and a search dialog. Documents are
 * added through TestStore, and the job is read back through the same ServiceConnection the run
 * used. Dispose deletes the store first, then every job folder a test recorded in jobFolders. The
 * nested Service subclass starts and stops the service and reaches its private jobs, timers and
 * runJob by reflection, so renaming those members breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CGLibs.Serialization.Convertor;
using Credentials;
using DocuWare.Platform.ServerClient;
using LorriTo.REST.DocuWareMethods;
using LorriTo.REST.Stapler;
using LorriTo.REST.Stapler.Resources;
using LorriTo.REST.Stapler.Service;
using LorriTo.REST.Stapler.StapleObject;
using SchedulerObject;
using Xunit;

namespace LorriTo.Tests
{
    /// <summary>
    /// Stapler: the stapling run (StapleObj.RunJob) against the document-server stand-in and the
    /// service loading the saved jobs.
    /// </summary>
    public class StaplerTests : IDisposable
    {
        /// <summary>
        /// The user and organization here match the Credential that Job builds, so Connect logs in
        /// with them; both are written to server.xml before any cabinet exists.
        /// </summary>
        readonly TestStore store = new TestStore().User("admin", "secret").Organization("Org");
        /// <summary>
        /// Cabinet, tray and dialog ids are generated per instance. The tray repeats the cabinet's
        /// fields so that documents passing through it keep VENDOR and STATUS.
        /// </summary>
        readonly string cab, tray, dlg;
        /// <summary>
        /// Folders under CommonApplicationData that tests create, deleted in Dispose so saved jobs
        /// do not leak into other runs.
        /// </summary>
        readonly List<string> jobFolders = new List<string>();

        public StaplerTests()
        {
            // STATUS is a text field limited to 8 characters: "DONE" fits, while "MUCH TOO LONG"
            // (13 characters) is refused in RefusedStatusUpdate_FailsTheGroupInTheReport.
            cab = store.Cabinet("Invoices", "VENDOR", "STATUS:Text:8");
            tray = store.Tray("Tray", cab, "VENDOR", "STATUS:Text:8");
            dlg = store.Dialog(cab, DialogTypes.Search);
        }

        public void Dispose()
        {
            store.Dispose();
            // A folder that cannot be deleted is skipped silently, so disposal still reaches the
            // remaining folders.
            jobFolders.ForEach(d => { try { Directory.Delete(d, true); } catch { } });
        }

        /// <summary>A document of the cabinet with a one-page PDF.</summary>
        int Doc(string vendor)
        {
            // Only VENDOR is set, so STATUS stays empty and the document matches the job's EMPTY()
            // search condition.
            int id = store.Document(cab, "VENDOR=" + vendor);
            // One blank one-page PDF gives each document exactly one section of one page. Two
            // stapled documents therefore give TotalPages 2, and two clipped ones give two
            // sections.
            store.File(cab, id, "scan.pdf", TestStore.Pdf());
            return id;
        }

        /// <summary>A job as the editor saves it: documents with an empty status, grouped by vendor, status set to DONE.</summary>
        StapleObj Job(ContentMergeOperation op) => new StapleObj(new Credential("admin", "Org", "http://localhost", "secret"))
        {
            ID = 7, Name = "Vendors", FileCabinetId = cab, SearchDialogId = dlg, TrayId = tray, MergeOperation = op,
            GroupingFields = new List<string> { "VENDOR" }, UpdateField = "STATUS", UpdateValue = "DONE",
            SearchCriteria = new List<DialogExpressionCondition> { new DialogExpressionCondition { DBName = "STATUS", Value = new List<string> { "EMPTY()" } } }
        };

        /// <summary>Connects the way the service does, with the job's saved login.</summary>
        static ServiceConnection Connect(StapleObj job) => DWMethods.connectToDocuWare(job.Creds.pw, job.Creds.un, job.Creds.host, job.Creds.org, job.Login == LoginType.windows);

        /// <summary>
        /// Blocks on the async call with .Result; an error surfaces as an AggregateException.
        /// </summary>
        Document Read(ServiceConnection conn, int id) => conn.GetFromDocumentForDocumentAsync(id, cab).Result;

        [Fact]
        public void RunJob_Staple_MergesEachGroupThroughTheTrayAndDeletesOriginals()
        {
            // The two Acme documents form one group; Beta forms a group of one, which by default
            // is not merged (see StapleCount_GreaterThanAndEqualToPickTheGroupSizes). That is why
            // exactly one success is expected.
            int a1 = Doc("Acme"), a2 = Doc("Acme"), b = Doc("Beta");
            var job = Job(ContentMergeOperation.Staple);
            job.DeleteOriginals = true;
            var conn = Connect(job);

            Results res = job.RunJob(conn);

            Assert.True(res.WasRunSuccessful, res.ex?.ToString());
            Assert.Equal(1, res.SuccessCount);
            Assert.Equal(0, res.FailCount);
            // The report text comes from the stapleObject resource strings, so the assertion
            // follows whatever those resources say.
            Assert.Contains($"1 {stapleObject.groupsSuccessfullyMerged}", res.GetActionDetailsString(false));
            // After the run the cabinet holds Beta and one new document. Single throws if the
            // originals were kept or more than one result was stored.
            int merged = store.Documents(cab).Single(id => id != b);
            Assert.False(store.Exists(cab, a1) || store.Exists(cab, a2));
            // The staple goes through the tray, and nothing may be left there afterwards.
            Assert.Empty(store.Documents(tray));
            var doc = Read(conn, merged);
            // Stapling joins the two PDFs into one section whose page count is the sum, 1 + 1 = 2.
            Assert.Single(doc.Sections);
            Assert.Equal(2, doc.TotalPages);
            Assert.Equal("Acme", store.Value(cab, merged, "VENDOR"));
            Assert.Equal("DONE", store.Value(cab, merged, "STATUS"));
            // Beta's group was skipped, so its STATUS was never written.
            Assert.Null(store.Value(cab, b, "STATUS"));
        }

        [Fact]
        public void RunJob_Clip_ClipsEachGroupInTheCabinet()
        {
            Doc("Acme");
            Doc("Acme");
            var job = Job(ContentMergeOperation.Clip);
            // A clip works inside the cabinet, so the job runs with no tray at all.
            job.TrayId = null;
            var conn = Connect(job);

            Results res = job.RunJob(conn);

            Assert.True(res.WasRunSuccessful, res.ex?.ToString());
            Assert.Equal(1, res.SuccessCount);
            // Single() shows that the clip replaced both originals with one document.
            int clipped = store.Documents(cab).Single();
            // Unlike a staple, a clip keeps each original file as its own section: two documents
            // give two sections.
            Assert.Equal(2, Read(conn, clipped).Sections.Count);
            Assert.Equal("Acme", store.Value(cab, clipped, "VENDOR"));
            Assert.Equal("DONE", store.Value(cab, clipped, "STATUS"));
            Assert.Empty(store.Documents(tray));
        }

        [Fact]
        public void Service_LoadsSavedJobsIntoTimers_AndRunsNothingWithoutLicence()
        {
            Doc("Acme"); Doc("Acme");
            // Recurrent every 15 minutes on all seven days, so the timer is armed whatever day the
            // test runs.
            var recurrent = Job(ContentMergeOperation.Staple);
            recurrent.ID = 9101;
            recurrent.Schedule.Type = SchedulerType.Recurrent;
            recurrent.Schedule.Minutes = 15;
            recurrent.Schedule.Days = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToList();
            var daily = Job(ContentMergeOperation.Clip);
            daily.ID = 9102;
            daily.Schedule.Type = SchedulerType.Daily;
            // The manual job keeps the default schedule and is expected to get no timer.
            var manual = Job(ContentMergeOperation.Clip);
            manual.ID = 9103;
            // All three jobs are written under the StaplerTestOrg folder together with their
            // index.
            SaveJobs("StaplerTestOrg", recurrent, daily, manual);
            var service = new Service();

            service.Start();
            try
            {
                Assert.Contains(9101, service.Timers.Keys);
                Assert.Contains(9102, service.Timers.Keys);
                Assert.DoesNotContain(9103, service.Timers.Keys);
                // 15 minutes × 60 × 1000 = 900,000 ms.
                Assert.Equal(15 * 60 * 1000, service.Timers[9101].Interval);
                Assert.True(service.Timers[9101].Enabled);
                // The daily timer's interval is bounded only to one day, 24 × 60 × 60 × 1000 =
                // 86,400,000 ms, because its exact value depends on the time of day of the run.
                Assert.InRange(service.Timers[9102].Interval, 0, 24 * 60 * 60 * 1000);

                // A timer's run goes through the licence check, which the stand-in refuses.
                service.Run(9101);
                // Both documents remain and STATUS stays null, so the refused licence check
                // stopped the run before any merge.
                Assert.Equal(2, store.Documents(cab).Count);
                Assert.Null(store.Value(cab, store.Documents(cab)[0], "STATUS"));
            }
            finally { service.End(); }
        }

        [Fact]
        public void Grouping_IgnoresLetterCaseUnlessTheJobIsCaseSensitive()
        {
            // Acme and ACME differ only in case; Beta appears twice in identical case.
            Doc("Acme"); Doc("ACME"); Doc("Beta"); Doc("Beta");
            var job = Job(ContentMergeOperation.Clip);
            var conn = Connect(job);

            // By default the group keys are upper-cased, so Acme and ACME fall together into
            // "VENDOR: ACME". Both groups have two documents and both are kept.
            Assert.Equal(new[] { "VENDOR: ACME", "VENDOR: BETA" }, job.getDocumentGroups(conn).Keys.OrderBy(k => k));
            job.GroupingIsCaseSensitive = true;
            // Case-sensitive grouping splits Acme and ACME into groups of one, which are dropped;
            // Beta keeps its stored case.
            Assert.Equal(new[] { "VENDOR: Beta" }, job.getDocumentGroups(conn).Keys);
        }

        [Fact]
        public void StapleCount_GreaterThanAndEqualToPickTheGroupSizes()
        {
            // Groups of size 1 (A), 2 (B) and 3 (C).
            Doc("A"); Doc("B"); Doc("B"); Doc("C"); Doc("C"); Doc("C");
            var job = Job(ContentMergeOperation.Clip);
            var conn = Connect(job);

            // With the default settings, only groups of more than one document are returned: B and
            // C.
            Assert.Equal(new[] { "VENDOR: B", "VENDOR: C" }, job.getDocumentGroups(conn).Keys.OrderBy(k => k));
            job.StapleGroupCount = 2;
            // A count of 2 with the default greater-than comparison keeps only C, the group of 3.
            Assert.Equal(new[] { "VENDOR: C" }, job.getDocumentGroups(conn).Keys);
            job.StapleComparison = StapleCountComparison.equalto;
            // Equal-to 2 keeps only B, the group of 2.
            Assert.Equal(new[] { "VENDOR: B" }, job.getDocumentGroups(conn).Keys);
            // An exact count below two is refused.
            job.StapleGroupCount = 1;
            // Setting the count to 1 leaves the property at its previous value of 2.
            Assert.Equal(2, job.StapleGroupCount);
        }

        [Fact]
        public void SingleDocumentGroup_OnlyGetsTheStatusWhenAsked()
        {
            // Acme is a group of one and Beta a pair; DeleteOriginals keeps its default, so the
            // pair's originals stay.
            int single = Doc("Acme"); Doc("Beta"); Doc("Beta");
            var job = Job(ContentMergeOperation.Staple);
            job.UpdateStatusIfOnlySingleDoc = true;

            Results res = job.RunJob(Connect(job));

            // Two successes: the Beta pair, stapled, and the Acme single document, which receives
            // only its status.
            Assert.Equal(2, res.SuccessCount);
            Assert.True(store.Exists(cab, single));
            Assert.Equal("DONE", store.Value(cab, single, "STATUS"));
            // The pair is stapled beside its originals; the single document stays alone.
            Assert.Equal(4, store.Documents(cab).Count);
            Assert.Empty(store.Documents(tray));

            // A clip job needs no tray, for single documents neither.
            int other = Doc("Gamma");
            job = Job(ContentMergeOperation.Clip);
            job.TrayId = null;
            job.UpdateStatusIfOnlySingleDoc = true;
            res = job.RunJob(Connect(job));
            Assert.True(res.WasRunSuccessful, res.ex?.ToString());
            Assert.Equal("DONE", store.Value(cab, other, "STATUS"));
        }

        [Fact]
        public void LargeGroup_IsMergedInChunksOfAHundred()
        {
            // 101 documents, each with one text section reading "page i". 101 passes one chunk
            // boundary: 100 documents, then 1 more.
            for (int i = 0; i < 101; i++) store.Text(cab, store.Document(cab, "VENDOR=Acme"), $"page{i}.txt", "page " + i);
            var job = Job(ContentMergeOperation.Clip);
            var conn = Connect(job);

            Results res = job.RunJob(conn);

            Assert.Equal(1, res.SuccessCount);
            int clipped = store.Documents(cab).Single();
            // All 101 sections end up in one document, so the chunks were joined into the same
            // result.
            Assert.Equal(101, Read(conn, clipped).Sections.Count);
            Assert.Equal("DONE", store.Value(cab, clipped, "STATUS"));
        }

        [Fact]
        public void RefusedStatusUpdate_FailsTheGroupInTheReport()
        {
            Doc("Acme"); Doc("Acme");
            var job = Job(ContentMergeOperation.Clip);
            // 13 characters against STATUS's limit of 8, so the store refuses the status update.
            job.UpdateValue = "MUCH TOO LONG";

            Results res = job.RunJob(Connect(job));

            // A refused update does not fail the run; it fails only the group, counted in
            // FailCount.
            Assert.True(res.WasRunSuccessful);
            Assert.Equal(0, res.SuccessCount);
            Assert.Equal(1, res.FailCount);
            // The failed group is named by its key, upper-cased as in grouping: "VENDOR: ACME".
            Assert.Contains($"{stapleObject.failed} - [{stapleObject.group}: VENDOR: ACME", res.GetActionDetailsString(false));
        }

        [Fact]
        public void JobStore_AddUpdateCopyDelete_IsWhatTheServiceLoads()
        {
            // The shared app-data file is saved here and put back (or deleted) in the finally
            // below, because the test overwrites the machine's ID counter.
            string appDataFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + logpaths.appDataFile;
            string appDataBefore = File.Exists(appDataFile) ? File.ReadAllText(appDataFile) : null;
            try
            {
                // New IDs start at 9201, clear of the 9101–9103 used above, and the assertion
                // below filters on ID >= 9201.
                Shared.appdata = new ApplicationData.AppData { StapleObjectID = 9201 };
                Shared.organizationName = "StaplerStoreTestOrg";
                // The organization's store folder is recorded so that Dispose deletes it.
                jobFolders.Add(Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + logpaths.appStoreFolder + Shared.organizationName));
                Shared.deserializeStoredObjects();
                StapleObj Recurrent(string name)
                {
                    var j = Job(ContentMergeOperation.Clip);
                    // ID -1 marks a job as new for Save below.
                    j.ID = -1; j.Name = name; j.Schedule.Type = SchedulerType.Recurrent; j.Schedule.Minutes = 15;
                    return j;
                }
                // The editor's save of a new job, then of an edited one.
                void Save(StapleObj j)
                {
                    string path;
                    // A new job takes the next counter value, and the counter is saved at once.
                    // The job is then added to the index; a known ID updates its index entry
                    // instead. Either call returns the job's file path.
                    if (j.ID == -1) { j.ID = Shared.appdata.StapleObjectID++; Shared.serializeAppData(); path = Shared.addStapleObject(j); }
                    else path = Shared.updateStapleObject(j);
                    // The job's XML is written to the path the index handed out.
                    Translate.ToXmlFile(j, path, false);
                }
                var first = Recurrent("First");
                Save(first);
                first.Name = "Renamed";
                // The second save goes through updateStapleObject under the same ID, so the index
                // keeps one entry, now named Renamed.
                Save(first);
                // The window's copy of a job.
                var copy = Translate.FromXmlFile<StapleObj>(Shared.savedObjectLocs.Single(m => m.ID == first.ID).Path);
                copy.ID = Shared.appdata.StapleObjectID++;
                copy.Name += "_1";
                Translate.ToXmlFile(copy, Shared.addStapleObject(copy), false);
                var gone = Recurrent("Deleted");
                Save(gone);
                // This job is removed from the index after being saved, so the service must not
                // load or arm it.
                Shared.deleteStapleObject(gone.ID);

                var service = new Service();
                service.Start();
                try
                {
                    // IDs 9201 and 9202 are expected, in order, as Renamed and Renamed_1; the
                    // deleted 9203 must be absent.
                    Assert.Equal(new[] { "Renamed", "Renamed_1" }, service.Jobs.Where(j => j.ID >= 9201).OrderBy(j => j.ID).Select(j => j.Name));
                    Assert.Contains(copy.ID, service.Timers.Keys);
                    Assert.DoesNotContain(gone.ID, service.Timers.Keys);
                }
                finally { service.End(); }
            }
            finally
            {
                // Restores the app-data file, or deletes it if it did not exist before the test.
                if (appDataBefore == null) File.Delete(appDataFile); else File.WriteAllText(appDataFile, appDataBefore);
            }
        }

        /// <summary>Writes jobs and their index where the service looks for an organization's jobs.</summary>
        void SaveJobs(string org, params StapleObj[] jobs)
        {
            string appStore = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + logpaths.appStoreFolder;
            // Folder for the organization's jobs: appStoreFolder + org + StaplerObjectFolder,
            // joined without separators, as the logpaths values require.
            string dir = appStore + org + logpaths.StaplerObjectFolder;
            Directory.CreateDirectory(dir);
            // The whole organization folder is recorded so that Dispose removes every job written
            // here.
            jobFolders.Add(Path.GetFullPath(appStore + org));
            // The index lists each job by path, ID and name; each path is "<ID>.xml" in the same
            // folder.
            var locs = jobs.Select(j => new StoredObject(dir + j.ID + ".xml", j.ID, j.Name, ObjectType.StapleObject)).ToList();
            foreach (var j in jobs) Translate.ToXmlFile(j, dir + j.ID + ".xml", false);
            // The index is written after the job files and stored as soLocsFile next to them.
            Translate.ToXmlFile(locs, dir + logpaths.soLocsFile, false);
        }

        /// <summary>The service as mono-service drives it.</summary>
        class Service : StaplerService
        {
            /// <summary>
            /// Flags that find private instance members declared on StaplerService.
            /// </summary>
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            public void Start() => OnStart(new string[0]);
            public void End() => OnStop();
            /// <summary>
            /// Reads the service's private jobs dictionary and yields the loaded jobs.
            /// </summary>
            public IEnumerable<StapleObj> Jobs => ((Dictionary<int, StapleObj>)typeof(StaplerService).GetField("jobs", Private).GetValue(this)).Values;
            /// <summary>
            /// The private timers dictionary, keyed by job ID.
            /// </summary>
            public Dictionary<int, System.Timers.Timer> Timers => (Dictionary<int, System.Timers.Timer>)typeof(StaplerService).GetField("timers", Private).GetValue(this);
            /// <summary>
            /// Calls the private runJob for one job ID, with the two further arguments passed as
            /// shown.
            /// </summary>
            public void Run(int key) => typeof(StaplerService).GetMethod("runJob", Private).Invoke(this, new object[] { key, 0, true });
        }
    }
}
