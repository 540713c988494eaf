/*
 * Runs the classification workflow against a TestStore that plays the document server. Each test
 * gets a fresh store with one user, one organization and an Invoices cabinet with its search and
 * result-list dialogs. Settings builds a single task "t1" over the documents whose STATUS is New.
 * Pass runs one synchronous pass of that task, while the Classifier test instead saves the
 * settings to a file and waits for the armed schedule to start the pass. The remaining tests cover
 * the settings XML round trip, the agent's refusal of a wrong password and the next-run arithmetic
 * of each schedule kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using CGLibs.Serialization.Convertor;
using LorriTo.Accomplice;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;
using LorriTo.Accomplice.Security;
using LorriTo.Workflows.Classification.Models;
using LorriTo.Workflows.Classification.Process;
using LorriTo.Workflows.Scheduling;
using Xunit;
using DW = DocuWare.Platform.ServerClient;

namespace LorriTo.Tests
{
    /// <summary>
    /// Classification: one pass of a task (ClassifierTask) and the classifier that loads the settings and arms
    /// the schedules, against the document-server stand-in.
    /// </summary>
    public class ClassificationTests : IDisposable
    {
        const string Uri = "http://localhost/DocuWare/Platform";
        readonly TestStore store = new TestStore().User("admin", "sécret").Organization("Org");
        readonly string cab, search, result;

        /// <summary>
        /// xUnit builds a new instance for every test and calls Dispose after it, so the cabinet
        /// and dialog ids below belong to this test's own store.
        /// </summary>
        public ClassificationTests()
        {
            cab = store.Cabinet("Invoices", "DOCTYPE", "STATUS", "NOTES:Memo");
            search = store.Dialog(cab, DW.DialogTypes.Search);
            result = store.Dialog(cab, DW.DialogTypes.ResultList);
        }

        public void Dispose() => store.Dispose();

        /// <summary>Documents with STATUS=New; "order" is tried before "invoice"; STATUS gets Classified / Unclassified.</summary>
        ClassificationSettings Settings(Schedule schedule)
        {
            var settings = new ClassificationSettings();
            // The task below points at this connection through its ConnectionId, and the user name
            // and password match the store's user, so a pass can log in.
            var connection = new Connection { Name = "Test", Uri = Uri, UserName = "admin", Password = new SecurityString("sécret"), Proxy = new ConnectionProxy() };
            settings.Connections.Add(connection);
            // The rules are listed invoice first, but order carries PassPriority 0 against
            // invoice's 1, and the memo test expects order to be tried first. CompletionUpdateOne
            // writes Classified to STATUS on a match and Unclassified on a miss; the second update
            // is switched off.
            settings.Tasks.Add(new ClassificationTask
            {
                Id = "t1", Name = "Types", ConnectionId = connection.ConnectionId, OrganizationId = "1",
                Cabinet = new FileCabinet { Id = cab }, SearchDialogId = search, ResultDialogId = result,
                QueryExpression = new QueryExpression { Conditions = { QueryCondition.Create("STATUS", "New") } },
                ClassificationField = new CabinetField { DbName = "DOCTYPE", FieldType = FieldType.String },
                Classifications = new List<Classification>
                {
                    new Classification { Pattern = "invoice", Value = "Invoice", PassPriority = 1 },
                    new Classification { Pattern = "order", Value = "Order", PassPriority = 0 }
                },
                CompletionUpdateOne = new CompletionUpdate { Field = new CabinetField { DbName = "STATUS", FieldType = FieldType.String }, Mode = UpdateMode.OnSuccessOrFailure, SuccessValue = "Classified", FailureValue = "Unclassified" },
                CompletionUpdateTwo = new CompletionUpdate { Mode = UpdateMode.None },
                Schedule = schedule
            });
            return settings;
        }

        /// <summary>One pass of the task, as a schedule trigger runs it.</summary>
        static void Pass(ClassificationSettings settings)
        {
            // ClassifierTask is looked up by its full name and its non-public OnProcess is called
            // directly, so one pass runs on the test thread without waiting for a timer. The
            // instance is cast to IDisposable, so the type must implement it. An exception thrown
            // inside the pass arrives wrapped in a TargetInvocationException.
            Type type = typeof(Classifier).Assembly.GetType("LorriTo.Workflows.Classification.Process.ClassifierTask");
            using (var task = (IDisposable)Activator.CreateInstance(type, settings, "t1"))
                type.GetMethod("OnProcess", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(task, new object[] { CancellationToken.None });
        }

        [Fact]
        public void PassClassifiesMatchesMarksMissesAndSkipsDatabaseRecords()
        {
            // Three New documents: one whose text holds "Invoice", one whose text matches neither
            // pattern, and one with no file attached.
            int match = store.Document(cab, "STATUS=New");
            store.Text(cab, match, "a.txt", "Invoice 1001 Acme Corp");
            int miss = store.Document(cab, "STATUS=New");
            store.Text(cab, miss, "b.txt", "Dear Sir");
            int record = store.Document(cab, "STATUS=New");

            Pass(Settings(new MinutelySchedule()));

            Assert.Equal("Invoice", store.Value(cab, match, "DOCTYPE"));
            Assert.Equal("Classified", store.Value(cab, match, "STATUS"));
            // A miss leaves DOCTYPE empty but still gets the failure value in STATUS.
            Assert.Null(store.Value(cab, miss, "DOCTYPE"));
            Assert.Equal("Unclassified", store.Value(cab, miss, "STATUS"));
            // The document without a file is neither classified nor marked Unclassified; its
            // STATUS stays New.
            Assert.Equal("New", store.Value(cab, record, "STATUS"));
        }

        [Fact]
        public void MemoSourceMatchesAcrossLinesAndTheFirstPassPriorityWins()
        {
            // The memo's second line holds both "invoice" and "order", with invoice first. The
            // attached text matches no pattern, so any result has to come from NOTES.
            int doc = store.Document(cab, "STATUS=New", "NOTES=Paid.\nSee invoice 1001 for order 77.");
            store.Text(cab, doc, "c.txt", "no pattern here");
            var settings = Settings(new MinutelySchedule());
            settings.Tasks[0].IsFullTextSourceMemoField = true;
            settings.Tasks[0].FullTextMemoField = new CabinetField { DbName = "NOTES", FieldType = FieldType.Memo };

            Pass(settings);

            // Order wins even though "invoice" comes first in the text, because order's
            // PassPriority 0 is tried before invoice's 1.
            Assert.Equal("Order", store.Value(cab, doc, "DOCTYPE"));
        }

        [Fact]
        public void ClassifierLoadsSavedSettingsAndRunsTheArmedSchedule()
        {
            int doc = store.Document(cab, "STATUS=New");
            store.Text(cab, doc, "a.txt", "Order 77");
            string dir = Path.Combine(store.Root, "settings");
            Directory.CreateDirectory(dir);
            // The schedule is enabled and starts five seconds from now, so the pass happens only
            // after Start has armed it.
            Translate.ToXmlFile(Settings(new MinutelySchedule { Enabled = true, StartTime = DateTime.Now.AddSeconds(5) }), Path.Combine(dir, "Classification.settings"));

            using (var classifier = new Classifier())
            {
                // SettingsPath is non-public and is set through reflection so that the classifier
                // reads the file just written into the store's folder.
                typeof(Classifier).GetProperty("SettingsPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(classifier, dir);
                classifier.Start();
                // Polls at most 300 times, 100 ms apart (about 30 seconds), until the pass has
                // moved STATUS away from New. On a timeout the loop simply ends and the assertions
                // below fail.
                for (int i = 0; i < 300 && store.Value(cab, doc, "STATUS") == "New"; i++) Thread.Sleep(100);
                classifier.Stop();
            }

            Assert.Equal("Order", store.Value(cab, doc, "DOCTYPE"));
            Assert.Equal("Classified", store.Value(cab, doc, "STATUS"));
        }

        [Fact]
        public void SettingsWithPasswordsSurviveTheXmlFile()
        {
            var settings = Settings(new WeeklySchedule { IsScheduledDay = ScheduleDay.Friday });
            // The second connection adds a proxy password, so the round trip covers two encrypted
            // values in one connection.
            settings.Connections.Add(new Connection { Name = "Second", Uri = "http://other", Password = new SecurityString("pw2"), Proxy = new ConnectionProxy { Password = new SecurityString("proxy") } });
            string file = Path.Combine(store.Root, "Classification.settings");

            Translate.ToXmlFile(settings, file);
            var read = Translate.FromXmlFile<ClassificationSettings>(file);

            // GetDecryptedValue must give back the plain password after the write and the read.
            Assert.Equal("sécret", read.Connections[0].Password.GetDecryptedValue());
            Assert.Equal(Uri, read.Connections[0].Uri);
            Assert.Equal("pw2", read.Connections[1].Password.GetDecryptedValue());
            Assert.Equal("proxy", read.Connections[1].Proxy.Password.GetDecryptedValue());
            Assert.Equal("http://other", read.Connections[1].Uri);
            Assert.Equal(UpdateMode.OnSuccessOrFailure, read.Tasks[0].CompletionUpdateOne.Mode);
            // IsType both checks that the schedule came back as a WeeklySchedule and returns it
            // typed, so its day can be read.
            Assert.Equal(ScheduleDay.Friday, Assert.IsType<WeeklySchedule>(read.Tasks[0].Schedule).IsScheduledDay);
        }

        [Fact]
        public void AgentRefusesAWrongPassword()
        {
            using (var resolver = new AgentResolver())
            {
                resolver.Register(UnityConfig.Create());
                IAgent agent = resolver.Resolve<IAgent>();

                // GetAwaiter().GetResult() rethrows the task's own exception rather than an
                // AggregateException, which lets Throws match AgentException exactly.
                var ex = Assert.Throws<AgentException>(() => agent.ConnectAsync(new ServiceHost(new System.Uri(Uri), "docuware-connector"),
                    new Credential("admin", "wrong", AuthenticationType.DocuWare)).GetAwaiter().GetResult());

                Assert.Contains("password", ex.Message);
                Assert.False(agent.IsConnected);
            }
        }

        [Fact]
        public void ScheduleKindsComputeTheirNextRun()
        {
            // start lies one week and one minute in the past, so slot = start + 7 days is one
            // minute before now, at the same time of day as start.
            DateTime now = DateTime.Now, start = now.AddDays(-7).AddMinutes(-1), slot = start.AddDays(7);

            var minutely = new MinutelySchedule { Interval = 5, StartTime = now.AddMinutes(-12) };
            // With a 5-minute interval and a start 12 minutes ago, the runs fall at +5, +10 and
            // +15, so the next one is start + 15.
            Assert.Equal(minutely.StartTime.AddMinutes(15), minutely.GetNextRunTime());
            var hourly = new HourlySchedule { Interval = 2, StartTime = now.AddHours(-3) };
            // With a 2-hour interval and a start 3 hours ago, the runs fall at +2 and +4, so the
            // next is start + 4 hours.
            Assert.Equal(hourly.StartTime.AddHours(4), hourly.GetNextRunTime());
            var later = new HourlySchedule { StartTime = now.AddHours(5) };
            // A start still in the future is itself the next run.
            Assert.Equal(later.StartTime, later.GetNextRunTime());

            var daily = new DailySchedule { StartTime = start, IsMonday = false, IsTuesday = false, IsWednesday = false, IsThursday = false, IsFriday = false, IsSaturday = false, IsSunday = false };
            // With no weekday enabled there is no next run, and DateTime.MinValue comes back.
            Assert.Equal(DateTime.MinValue, daily.GetNextRunTime());
            // Enables only the weekday two days after slot through the matching IsMonday to
            // IsSunday property. The next run is then slot + 2 days, the first such weekday after
            // now at start's time of day.
            typeof(DailySchedule).GetProperty("Is" + slot.AddDays(2).DayOfWeek).SetValue(daily, true);
            Assert.Equal(slot.AddDays(2), daily.GetNextRunTime());
            // Casting DayOfWeek to ScheduleDay relies on the two enums sharing their numeric
            // values.
            var weekly = new WeeklySchedule { StartTime = start, IsScheduledDay = (ScheduleDay)slot.AddDays(3).DayOfWeek };
            Assert.Equal(slot.AddDays(3), weekly.GetNextRunTime());

            var once = new MinutelySchedule { IsRecurring = false, StartTime = now.AddMinutes(-1) };
            // A non-recurring schedule whose start has passed has no next run; once its start
            // moves into the future, that start is the next run.
            Assert.Equal(DateTime.MinValue, once.GetNextRunTime());
            once.StartTime = now.AddMinutes(30);
            Assert.Equal(once.StartTime, once.GetNextRunTime());
        }
    }
}
