/*
 * Drives remote capture end to end against a TestStore. Each test builds a folder import job over
 * a fresh temporary root, drops backdated files into it and runs ImportJob.Import through a
 * ServiceConnection that uses the store's user and organization. It then checks the store's
 * documents, their index values and the .rcsys companion written beside each file. xUnit creates a
 * new instance for every test, so the constructor and Dispose give each test its own cabinet and
 * root. Later tests cover the job monitor's events, the watcher's recovery, scheduler intervals
 * and the service loading saved jobs, and they wait for background work with bounded polling
 * loops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using LorriTo.REST.RC.Models.Import;
using LorriTo.REST.RC.Models.Logging;
using LorriTo.REST.RC.Models.Mail;
using LorriTo.REST.RC.Service;
using SchedulerObject;
using StoredObjects;
using Xunit;

namespace LorriTo.Tests
{
    /// <summary>
    /// Remote capture: the import run (ImportJob.Import) and the service against the document-server stand-in.
    /// </summary>
    public class RemoteCaptureTests : IDisposable
    {
        /// <summary>
        /// The user, password and organization registered here are the ones
        /// ServiceConnection.Create and the saved jobs' credentials log in with.
        /// </summary>
        readonly TestStore store = new TestStore().User("admin", "secret").Organization("Org");
        readonly string Cab, root;
        readonly ServiceConnection conn;

        public RemoteCaptureTests()
        {
            // Cabinet returns the id that Job puts into FCGuid. CUSTOMER carries a 20 in its spec,
            // and the 28-character name in f.csv is the value the server refuses.
            Cab = store.Cabinet("Invoices", "FOLDER", "FILENAME", "CUSTOMER:Text:20", "INVDATE:Date", "SOURCE");
            root = Temp("rcroot");
            conn = ServiceConnection.Create(new Uri("http://localhost/DocuWare/Platform"), "admin", "secret", "Org");
        }

        public void Dispose()
        {
            store.Dispose();
            // Companions are written read-only.
            foreach (var f in Directory.GetFiles(root, "*", SearchOption.AllDirectories)) File.SetAttributes(f, FileAttributes.Normal);
            Directory.Delete(root, true);
        }

        static string Temp(string name)
        {
            // A GUID suffix keeps roots from parallel or repeated runs apart.
            string d = Path.Combine(Path.GetTempPath(), name + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>A folder job: the first folder goes to FOLDER, the file name to FILENAME, SOURCE is fixed.</summary>
        ImportJob Job()
        {
            var job = new ImportJob { ID = 1, Name = "invoices", FCGuid = Cab, RootDirectory = root };
            job.MappedFields.Add(new SimpleFolderMapping());
            job.MappedFields.Add(new SimpleFolderMapping { FieldName = "FOLDER", FieldType = DWFieldType.Text });
            // The file name is mapped on the second folder mapping, the one that also sets FOLDER.
            job.MappedFields[1].FileMap.FieldName = "FILENAME";
            job.FixedFields.Add(new ImportJob.FixedMapping { FieldName = "SOURCE", Value = "scanner", Type = DWFieldType.Text });
            return job;
        }

        /// <summary>Writes a file old enough (over 14 seconds) to be taken.</summary>
        string Drop(string relative, string text)
        {
            string path = Path.Combine(root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            // Backdating by a minute puts the file past the 14-second age, so a run takes it at
            // once instead of waiting for writes to settle.
            File.SetLastWriteTime(path, DateTime.Now.AddMinutes(-1));
            return path;
        }

        List<int> Docs() => store.Documents(Cab);

        int Count()
        {
            // Any exception from the store counts as zero documents, so the service polling loop
            // keeps waiting instead of failing while the service is still writing.
            try { return Docs().Count; } catch (Exception) { return 0; }
        }

        string Value(int doc, string field) => store.Value(Cab, doc, field);

        static string Companion(string file) => Path.ChangeExtension(file, ".rcsys");

        [Fact]
        public void Import_uploads_a_new_file_with_its_index_values_and_skips_it_while_unchanged()
        {
            string file = Drop(Path.Combine("north", "a.txt"), "first");

            // -1 with MessageSource.Service runs it as the service would, without a monitor row.
            ImportResult ir = Job().Import(conn, CancellationToken.None, -1, MessageSource.Service);

            Assert.Null(ir.ex);
            Assert.Equal(1, ir.SuccessCount);
            int doc = Assert.Single(Docs());
            Assert.Equal("north", Value(doc, "FOLDER"));
            Assert.Equal("a.txt", Value(doc, "FILENAME"));
            Assert.Equal("scanner", Value(doc, "SOURCE"));
            // The companion records the id of the uploaded document, which later runs use to
            // recognise the file.
            Assert.Equal(doc, Translate.FromXmlFile<CompanionInfo>(Companion(file)).DWDocId);

            // The companion stops a second upload of the unchanged file.
            ir = Job().Import(conn, CancellationToken.None, -1, MessageSource.Service);
            // On the second run the file counts as skipped, not uploaded, and the store still
            // holds one document.
            Assert.Equal(0, ir.SuccessCount);
            Assert.Equal(1, ir.SkipCount);
            Assert.Single(Docs());
        }

        [Fact]
        public void Import_checks_a_changed_file_in_as_a_new_version_of_its_document()
        {
            string file = Drop("b.txt", "first");
            var job = Job();
            // b.txt lies directly in the root, so the file name is also set on the first mapping's
            // file map for this job.
            job.MappedFields[0].FileMap.FieldName = "FILENAME";
            job.Import(conn, CancellationToken.None, -1, MessageSource.Service);
            int id = Assert.Single(Docs());

            // The file changes after it was copied.
            void Change(string text)
            {
                var comp = Translate.FromXmlFile<CompanionInfo>(Companion(file));
                // Backdating LastCopied by an hour makes the file's new write time, one minute
                // ago, later than the last copy, so the next run sees a change.
                comp.LastCopied = DateTime.Now.AddHours(-1);
                // The companion is read-only and must be made writable before it is overwritten.
                ImportJob.SetFileReadonly(Companion(file), false);
                Translate.ToXmlFile(comp, Companion(file), true);
                File.WriteAllText(file, text);
                File.SetLastWriteTime(file, DateTime.Now.AddMinutes(-1));
            }
            Change("second");

            ImportResult ir = job.Import(conn, CancellationToken.None, -1, MessageSource.Service);

            Assert.Null(ir.ex);
            Assert.Equal(1, ir.SuccessCount);
            // The companion's id after the check-in is expected to name the new version, whose
            // major version is 2.
            Document latest = ((Document)conn.GetFromDocumentForDocumentAsync(Translate.FromXmlFile<CompanionInfo>(Companion(file)).DWDocId, Cab).Result);
            Assert.Equal(2, latest.Version.Major);
            // The store lists only the latest version, so the original id is no longer among its
            // documents.
            Assert.Equal(new List<int> { latest.Id }, Docs());
            Assert.True(Translate.FromXmlFile<CompanionInfo>(Companion(file)).LastCopied > DateTime.Now.AddMinutes(-1));
            // The original document's latest-version relation leads to the document just checked
            // in.
            Assert.Equal(latest.Id, ((Document)conn.GetFromDocumentForDocumentAsync(id, Cab).Result).GetDocumentFromLatestVersionRelation().Id);

            // With delete-after-upload on, a change to a document another user has locked is skipped and the file kept.
            job.DeleteAfterUpload = true;
            // The lock is held by another user for an hour, well beyond the run.
            store.Lock(Cab, latest.Id, "other", TimeSpan.FromHours(1));
            Change("third");
            ir = job.Import(conn, CancellationToken.None, -1, MessageSource.Service);
            // The locked document counts as a skip, and the file still holds "third" even though
            // DeleteAfterUpload would otherwise remove it.
            Assert.Equal(1, ir.SkipCount);
            Assert.Equal("third", File.ReadAllText(file));
        }

        /// <summary>
        /// With "only the first N files" and no UpdateStatus subscriber (a service run), the run stops after N
        /// files; excluded files do not count (the root's files are listed before those of its folders).
        /// </summary>
        [Fact]
        public void Import_maps_regex_groups_skips_excluded_files_and_takes_only_the_first_files()
        {
            Drop(Path.Combine("south", "INV_20240131_ACME.txt"), "x");
            Drop(Path.Combine("south", "INV_20240131_ACME.pdf"), "x");
            Drop("draft_1.txt", "x");
            var job = Job();
            // draft_1.txt matches this rule and is the one skip; per the summary above, root files
            // come first, so it is seen before the south folder.
            job.ExcludeRules.Add("draft");
            job.UseProcessFirst = true;
            job.ProcessFirst = 1;
            // Group 1 captures the eight digits and group 2 the word before the dot, mapped to
            // INVDATE and CUSTOMER.
            var check = new SimpleRegexCheck { Regex = @"^INV_(\d{8})_(\w+)\." };
            check.Groups.Add(new SimpleGroupMapping { GroupIndex = 1, FieldName = "INVDATE", FieldType = DWFieldType.Date });
            check.Groups.Add(new SimpleGroupMapping { GroupIndex = 2, FieldName = "CUSTOMER", FieldType = DWFieldType.Text });
            // Parsing is switched on for the mapping that applies to the south folder.
            job.MappedFields[1].FileMap.Parse = true;
            job.MappedFields[1].FileMap.Regexes.Add(check);

            ImportResult ir = job.Import(conn, CancellationToken.None, -1, MessageSource.Service);

            Assert.Equal(1, ir.SuccessCount);
            Assert.Equal(1, ir.SkipCount);
            // ProcessFirst of 1 stops the run after the first south file, so only one of the two
            // INV files is processed.
            Assert.Equal(1, ir.TotalProcessed);
            int doc = Assert.Single(Docs());
            Assert.Equal("ACME", Value(doc, "CUSTOMER"));
            // The eight digits from the file name come back as a date in year-month-day form.
            Assert.StartsWith("2024-01-31", Value(doc, "INVDATE"));
        }

        [Fact]
        public void Import_after_upload_actions_DontUpload_and_DeleteAfterUpload()
        {
            string kept = Drop(Path.Combine("east", "c.txt"), "x");
            var job = Job();
            job.DontUpload = true;
            // DontUpload still counts the file as a success, but nothing reaches the cabinet.
            Assert.Equal(1, job.Import(conn, CancellationToken.None, -1, MessageSource.Service).SuccessCount);
            Assert.Empty(Docs());

            job = Job();
            job.DeleteAfterUpload = true;
            Assert.Equal(1, job.Import(conn, CancellationToken.None, -1, MessageSource.Service).SuccessCount);
            Assert.Single(Docs());
            // After the upload, both the file and its companion are gone.
            Assert.False(File.Exists(kept));
            Assert.False(File.Exists(Companion(kept)));
        }

        [Fact]
        public void Import_reads_the_companion_csv_and_mails_a_file_that_fails()
        {
            string pickup = Temp("rcmail");
            try
            {
                Drop(Path.Combine("west", "d.txt"), "x");
                // The quotes keep "ACME, Inc" together as one value even though it contains a
                // comma.
                File.WriteAllText(Path.Combine(root, "west", "d.csv"), "\"ACME, Inc\",20240131");
                Drop(Path.Combine("west", "e.txt"), "x");
                // A single column against two CSV fields makes this file fail.
                File.WriteAllText(Path.Combine(root, "west", "e.csv"), "only one column");
                // The server refuses this one, and the mail carries its long stack trace.
                Drop(Path.Combine("west", "f.txt"), "x");
                File.WriteAllText(Path.Combine(root, "west", "f.csv"), "\"A name longer than the field\",20240131");
                var job = Job();
                job.UploadCompanionCsv = true;
                job.CsvDwFields = new List<ImportJob.CSVField>
                {
                    new ImportJob.CSVField { FieldName = "CUSTOMER", Type = DWFieldType.Text },
                    new ImportJob.CSVField { FieldName = "INVDATE", Type = DWFieldType.Date },
                };
                // With pickup-directory delivery, each mail is written as a file into the pickup
                // folder instead of being sent.
                job.Server = new MailServer { SenderEmail = "rc@example.org", RecipientEmail = "admin@example.org", DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.SpecifiedPickupDirectory, DeliveryDirectory = pickup };

                ImportResult ir = job.Import(conn, CancellationToken.None, -1, MessageSource.Service);

                Assert.Equal(1, ir.SuccessCount);
                Assert.Equal(2, ir.FailCount);
                Assert.Equal("ACME, Inc", Value(Assert.Single(Docs()), "CUSTOMER"));
                // The error mails go out from background tasks.
                string[] mails = new string[0];
                // Polls every 100 ms for at most 50 rounds, about 5 seconds, until two mails to
                // the recipient appear.
                for (int i = 0; i < 50 && mails.Count(m => m.Contains("admin@example.org")) < 2; i++)
                {
                    Thread.Sleep(100);
                    mails = Directory.GetFiles(pickup).Select(File.ReadAllText).ToArray();
                }
                Assert.Equal(2, mails.Count(m => m.Contains("admin@example.org")));
                // Exactly two files means no other mail was written besides the two failure
                // reports.
                Assert.Equal(2, Directory.GetFiles(pickup).Length);
                // SMTP takes lines of at most 998 characters.
                Assert.DoesNotContain(mails.SelectMany(m => m.Split('\n')), line => line.TrimEnd('\r').Length > 998);
            }
            finally { Directory.Delete(pickup, true); }
        }

        /// <summary>
        /// The job monitor's buttons: Run reports progress and completion under the row's id, Stop cancels
        /// the run, Delete RCSYS purges the companions.
        /// </summary>
        [Fact]
        public void Job_monitor_run_stop_and_companion_purge()
        {
            string file = Drop(Path.Combine("north", "a.txt"), "x");
            var job = Job();
            var status = new List<string>();
            var done = new List<(ImportResult ir, int id)>();
            job.UpdateStatus += status.Add;
            job.OnJobComplete += (ir, id) => done.Add((ir, id));

            // The row id 7 given here comes back in OnJobComplete, and an ADMIN run reports
            // progress through UpdateStatus.
            job.Import(conn, CancellationToken.None, 7, MessageSource.ADMIN);
            Assert.Equal(7, Assert.Single(done).id);
            Assert.Contains(status, s => s.Contains("a.txt"));

            Drop(Path.Combine("north", "b.txt"), "x");
            var stop = new CancellationTokenSource();
            // The token is cancelled before the run starts, so b.txt is never uploaded and only
            // one document remains.
            stop.Cancel();
            Assert.True(job.Import(conn, stop.Token, 7, MessageSource.ADMIN).WasCancelled);
            Assert.Single(Docs());

            job.PurgeRCSYSFiles(CancellationToken.None, 7);
            Assert.False(File.Exists(Companion(file)));
            // The purge also raises OnJobComplete; this test expects TotalProcessed of -100 and
            // SuccessCount of 1 in that report.
            Assert.Equal(-100, done.Last().ir.TotalProcessed);
            Assert.Equal(1, done.Last().ir.SuccessCount);
        }

        /// <summary>A watch enabled before its folder exists watches the folder once the keep-alive finds it.</summary>
        [Fact]
        public void Watcher_started_before_its_folder_exists_sees_files_dropped_after_the_folder_appears()
        {
            string folder = Path.Combine(root, "later");
            var seen = new List<string>();
            var reconnected = new ManualResetEventSlim();
            // The folder does not exist yet when the watcher is created.
            using (var watcher = new RCFileSystemWatcher(folder))
            {
                watcher.Created += (s, e) => { lock (seen) seen.Add(e.Name); };
                watcher.ErrorRecoveryEvent += d => reconnected.Set();
                watcher.EnableRaisingEvents = true;
                Directory.CreateDirectory(folder);
                // Allows up to 20 seconds for the keep-alive to find the folder and raise
                // ErrorRecoveryEvent.
                Assert.True(reconnected.Wait(20000));
                // Past the rescan that follows the reconnect, so only a live event reports the file.
                Thread.Sleep(1000);
                File.WriteAllText(Path.Combine(folder, "new.txt"), "x");
                // Polls up to 50 times at 100 ms for the live Created event.
                for (int i = 0; i < 50 && !seen.Contains("new.txt"); i++) Thread.Sleep(100);
                lock (seen) Assert.Contains("new.txt", seen);
            }
        }

        [Fact]
        public void Scheduler_intervals()
        {
            var recur = new Scheduler { Type = SchedulerType.Recurrent, Hours = 1, Minutes = 15, Seconds = 0 };
            // One hour and fifteen minutes is 4,500 seconds, or 4,500,000 ms.
            Assert.Equal(4500000, recur.MSInterval);
            var daily = new Scheduler { Type = SchedulerType.Daily, Time = DateTime.Now.AddMinutes(-1) };
            // The daily time a minute ago has already passed today, so the next run falls tomorrow
            // and the wait is under a day of 86,400,000 ms.
            Assert.Equal(DateTime.Today.AddDays(1), daily.NextDailyRunTime.Date);
            Assert.InRange(daily.MSInterval, 0, 86400000);
            // A watch schedule has no interval and reports -1.
            Assert.Equal(-1, new Scheduler { Type = SchedulerType.Watch }.MSInterval);
        }

        /// <summary>
        /// Exposes the protected OnStart and OnStop, and reads the private jobs dictionary by
        /// reflection so its keys show which job ids the service loaded.
        /// </summary>
        class Service : RemoteCaptureService
        {
            public void Start() => OnStart(new string[0]);
            public void End() => OnStop();
            public ICollection<int> Jobs => ((Dictionary<int, ImportJob>)typeof(RemoteCaptureService).GetField("jobs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this)).Keys;
        }

        /// <summary>
        /// The service loads the jobs saved in an organization's import-job index (where the UI saves them),
        /// watches the folder of a watch job and uploads a file dropped there.
        /// </summary>
        [Fact]
        public void Service_loads_saved_jobs_and_a_watch_job_uploads_a_dropped_file()
        {
            string orgDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" +
                LorriTo.REST.RC.Resources.logPaths.appStoreFolder + "RCTest" + Guid.NewGuid().ToString("N");
            string jobsDir = orgDir + LorriTo.REST.RC.Resources.logPaths.importJobsFolder;
            Directory.CreateDirectory(jobsDir);
            var service = new Service();
            try
            {
                var index = new List<StoredObject>();
                // A random base keeps these job ids apart from jobs that other organization
                // folders may hold.
                int baseId = new Random().Next(100000, 900000);
                foreach (var type in new[] { SchedulerType.Watch, SchedulerType.Daily, SchedulerType.None })
                {
                    var job = Job();
                    // Adding the enum value gives each of the three schedule types its own id.
                    job.ID = baseId + (int)type;
                    job.Schedule.Type = type;
                    job.Creds = new LorriTo.REST.RC.Models.Security.Credential("admin", "Org", "http://localhost/DocuWare/Platform", "secret");
                    job.Server = new MailServer { ID = 1, Name = "smtp", Server = "127.0.0.1", UseAuth = true, Creds = new LorriTo.REST.RC.Models.Security.Credential("mailer", "", "", "mailpw") };
                    Translate.ToXmlFile(job, jobsDir + job.ID + ".xml", true);
                    index.Add(new StoredObject { Path = jobsDir + job.ID + ".xml", ID = job.ID, Name = job.Name });
                }
                // The index lists each job's path, id and name; the service reads this file rather
                // than scanning the folder.
                Translate.ToXmlFile(index, jobsDir + LorriTo.REST.RC.Resources.logPaths.ijLocsFile, true);

                // The watch job's subfolder exists before the service starts.
                Directory.CreateDirectory(Path.Combine(root, "dropped"));
                service.Start();
                Assert.Contains(baseId + (int)SchedulerType.Watch, service.Jobs);
                Assert.Contains(baseId + (int)SchedulerType.Daily, service.Jobs);
                // The job whose schedule is None is not loaded, while the Watch and Daily jobs
                // are.
                Assert.DoesNotContain(baseId + (int)SchedulerType.None, service.Jobs);

                Drop(Path.Combine("dropped", "f.txt"), "x");
                // Polled while the service writes into the store.
                for (int i = 0; i < 200 && Count() == 0; i++) Thread.Sleep(100);

                Assert.Equal("dropped", Value(Assert.Single(Docs()), "FOLDER"));
            }
            finally
            {
                // Stopping the service before deleting the folder it loaded its jobs from.
                service.End();
                Directory.Delete(orgDir, true);
            }
        }
    }
}
