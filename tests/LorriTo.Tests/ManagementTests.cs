/*
 * Drives the classification management WinForms UI the way a user would. Controls are found by
 * name anywhere under a root, buttons are clicked with PerformClick, and Pump runs the message
 * loop until async loads have finished. All UI work runs inside RunSta on its own STA thread. A
 * modal dialog opened by a click is answered by OnDialog's timer, which has to be armed before the
 * click because the click blocks until the dialog closes. Watchdog closes and records stray
 * message boxes, so a failing program ends the test instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CGLibs.Serialization.Convertor;
using LorriTo.Accomplice;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;
using LorriTo.Accomplice.Serialization.Xml;
using LorriTo.Workflows.Classification.Management;
using LorriTo.Workflows.Classification.Management.Lists;
using LorriTo.Workflows.Classification.Models;
using LorriTo.Workflows.Scheduling;
using Xunit;
using DW = DocuWare.Platform.ServerClient;

namespace LorriTo.Tests
{
    /// <summary>
    /// The classification management program (025, WinForms): run under Xvfb (xvfb-run) with MONO_IOMAP=all.
    /// </summary>
    public class ManagementTests
    {
        // The management window loads the settings file, the task editor embedded in it connects to the
        // store, fills the task, Apply and File > Save write the file, and the classifier's reader gets it back.
        [Fact]
        public void TaskEditorSettingsAreSavedAsTheClassifierReadsThem()
        {
            // The management window reads and saves this fixed file under common application data.
            // Any file already there is kept in memory and written back in the finally block; if
            // there was none, the test's file is deleted.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DwAddons", "Classification", "Classification.settings");
            var backup = File.Exists(path) ? File.ReadAllBytes(path) : null;
            using (var store = new TestStore())
            {
                // The task's organization is not the first one.
                store.User("admin", "secret").Organization("Org").Organization("Second", "2");
                var cab = store.Cabinet("Invoices", "DOCTYPE", "STATUS", "NOTES:Memo");
                var search = store.Dialog(cab, DW.DialogTypes.Search);
                var result = store.Dialog(cab, DW.DialogTypes.ResultList);
                // A saved connection without proxy settings.
                var connection = new Connection { Name = "Local", Uri = "http://localhost", UserName = "admin", Password = new SecurityString("secret".ConvertToSecureString()) };
                // The task has no ConnectionId, classification field, completion updates or
                // schedule; the editor is expected to fill all of these.
                var task = new ClassificationTask
                {
                    Id = "task-1", Name = "Doc types", OrganizationId = "2", Cabinet = new FileCabinet { Id = cab }, SearchDialogId = search, ResultDialogId = result,
                    QueryExpression = new QueryExpression { Conditions = { QueryCondition.Create("STATUS", "New") } }
                };
                var settings = new ClassificationSettings();
                settings.Connections.Add(connection);
                // A connection as "+ Add" leaves it, without password and proxy: the unsaved-changes hash must take it.
                settings.Connections.Add(new Connection { Name = "Bare" });
                settings.Tasks.Add(task);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                settings.ToXmlFile(path);
                try
                {
                    // The whole UI session runs on an STA thread. The saved file is read back only
                    // after that thread has finished.
                    RunSta(() =>
                    {
                        using (var resolver = new AgentResolver())
                        {
                            resolver.Register(UnityConfig.Create());
                            // Started before the window opens, so any message box shown during
                            // loading is closed too; the list must still be empty at the end.
                            var messages = Watchdog();
                            var main = new frmManagement(resolver.Resolve<IAgent>());
                            main.Show();
                            // Switches visualTabs1 to its second page before task-1 is picked from
                            // the task list, which fills the embedded editor.
                            Find<TabControl>(main, "visualTabs1").SelectedIndex = 1;
                            Find<MinoZa.DevNet.Utils.UI.Listviews.MenuListButtons>(main, "menuListClassificationTasks").Select("task-1");
                            // Single requires exactly one editor form inside the container panel.
                            var editor = Find<Panel>(main, "pnlClassificationTaskEditorContainer").Controls.OfType<frmClassificationTasks>().Single();

                            // The editor fills its connection list asynchronously, so the test
                            // waits for more than one entry before picking index 1. The assertion
                            // on the saved file expects the task to carry the Local connection's
                            // id.
                            Pump(() => Find<ComboBox>(editor, "cmbConnections").Items.Count > 1);
                            Find<ComboBox>(editor, "cmbConnections").SelectedIndex = 1;
                            Click(editor, "btnApplyClassificationTask");
                            Click(editor, "btnConnect");
                            // Connect loads the cabinet's fields and dialogs asynchronously. The
                            // wait ends only once the field list has entries and a result dialog
                            // is selected, so the indexing and classification tabs have data.
                            Pump(() => Find<ComboBox>(editor, "cmbClassificationField").Items.Count > 0 && Find<ComboBox>(editor, "cmbResultDialogs").SelectedItem != null);

                            var tabs = Find<TabControl>(editor, "visualTabsTask");
                            tabs.SelectedTab = tabs.TabPages["tabIndexing"];
                            Pump(() => tabs.SelectedTab.Name == "tabIndexing");
                            Find<RadioButton>(editor, "rbOneSuccessOrFailure").Checked = true;
                            Select(Find<ComboBox>(editor, "cmbUpdateOneFields"), "STATUS");
                            Find<TextBox>(editor, "tbOneSuccess").Text = "Classified";
                            Find<TextBox>(editor, "tbOneFailure").Text = "Unclassified";

                            tabs.SelectedTab = tabs.TabPages["tabClassifications"];
                            Pump(() => tabs.SelectedTab.Name == "tabClassifications");
                            Select(Find<ComboBox>(editor, "cmbClassificationField"), "DOCTYPE");
                            // The rules are given as invoice (PassPriority 1) then order (default
                            // priority). The saved file is expected to list order before invoice.
                            Find<ClassificationListGrid>(editor, "classificationListGrid1").SetOrderedList(new List<Workflows.Classification.Models.Classification>
                            {
                                new Workflows.Classification.Models.Classification { Pattern = "invoice", Value = "Invoice", PassPriority = 1 },
                                new Workflows.Classification.Models.Classification { Pattern = "order", Value = "Order" },
                            });

                            tabs.SelectedTab = tabs.TabPages["tabSchedule"];
                            Find<RadioButton>(editor, "rbWeekly").Checked = true;
                            Find<RadioButton>(editor, "rbWeeklyFriday").Checked = true;

                            Click(editor, "btnApplyClassificationTask");
                            // Label has no PerformClick, so its protected OnClick is found through
                            // reflection on the runtime type and invoked. Closing the editor this
                            // way must leave its DialogResult at OK.
                            Find<Label>(editor, "lblClose").GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                .Invoke(Find<Label>(editor, "lblClose"), new object[] { EventArgs.Empty });
                            Assert.Equal(DialogResult.OK, editor.DialogResult);

                            // The first item of the main menu is taken to be File. Its Save item
                            // writes the settings file before the window is disposed.
                            var file = (ToolStripMenuItem)main.MainMenuStrip.Items[0];
                            file.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Save").PerformClick();
                            main.Dispose();
                            Assert.Empty(messages);
                        }
                    });

                    // Reads the file back with the same Translate call the classifier tests use,
                    // then checks every value the editor set.
                    var saved = Translate.FromXmlFile<ClassificationSettings>(path);
                    var t = saved.Tasks.Single();
                    Assert.Equal(connection.ConnectionId, t.ConnectionId);
                    Assert.Equal("2", t.OrganizationId);
                    Assert.Equal("secret", saved.Connections.First().Password.GetDecryptedValue());
                    Assert.Equal(cab, t.Cabinet.Id);
                    Assert.Equal(search, t.SearchDialogId);
                    Assert.Equal("STATUS", t.QueryExpression.Conditions.Single().DbName);
                    Assert.Equal("DOCTYPE", t.ClassificationField.DbName);
                    Assert.Equal(UpdateMode.OnSuccessOrFailure, t.CompletionUpdateOne.Mode);
                    Assert.Equal("STATUS", t.CompletionUpdateOne.Field.DbName);
                    Assert.Equal(new[] { "Classified", "Unclassified" }, new[] { t.CompletionUpdateOne.SuccessValue, t.CompletionUpdateOne.FailureValue });
                    Assert.Equal(UpdateMode.None, t.CompletionUpdateTwo.Mode);
                    // The saved order is order then invoice, the reverse of the order passed to
                    // SetOrderedList.
                    Assert.Equal(new[] { "order", "invoice" }, t.Classifications.Select(c => c.Pattern));
                    var schedule = Assert.IsType<WeeklySchedule>(t.Schedule);
                    Assert.Equal(ScheduleDay.Friday, schedule.IsScheduledDay);
                }
                finally
                {
                    if (backup != null) File.WriteAllBytes(path, backup); else File.Delete(path);
                }
            }
        }

        // The rule grid of a new task: insert through the rule editor, import a text list (header line skipped,
        // values upper-cased, a repeated pattern flagged), import an exported XML list replacing it, delete a rule.
        [Fact]
        public void RuleGridInsertsImportsAndDeletes()
        {
            // A uniquely named temporary folder holds the import files and is removed, with its
            // contents, in the finally block.
            var dir = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var text = Path.Combine(dir, "rules.txt");
                // The first line is a header, and "invoice" appears twice, with Invoice and then
                // Bill.
                File.WriteAllText(text, "pattern=value\ninvoice=Invoice\norder=Order\ninvoice=Bill\n");
                var xml = Path.Combine(dir, "rules.xml");
                File.WriteAllText(xml, Serializer.Serialize(new List<Workflows.Classification.Models.Classification>
                {
                    new Workflows.Classification.Models.Classification { Pattern = "credit", Value = "Credit", PassPriority = 2 },
                    new Workflows.Classification.Models.Classification { Pattern = "receipt", Value = "Receipt", PassPriority = 1 },
                }));

                RunSta(() =>
                {
                    var form = new Form();
                    var grid = new ClassificationListGrid { Dock = DockStyle.Fill };
                    form.Controls.Add(grid);
                    form.Show();

                    // The handler is armed before the click because PerformClick does not return
                    // until the rule editor closes.
                    OnDialog(f =>
                    {
                        Find<TextBox>(f, "tbValue").Text = "Memo";
                        Find<TextBox>(f, "tbPattern").Text = "memo";
                        Click(f, "btnOk");
                    });
                    Click(grid, "btnInsert");
                    Assert.Equal(new[] { "memo:Memo" }, grid.GetOrderedList().Select(c => c.Pattern + ":" + c.Value));

                    // Importing first asks a question and then opens the file dialog. Answering No
                    // keeps the existing memo rule and appends the imported ones.
                    OnDialog(f => Answer(f, "No"), f => OpenFile(f, text));
                    Click(grid, "btnImportFile");
                    var rules = grid.GetOrderedList();
                    // The header line is gone and the imported values are upper-cased (Invoice
                    // becomes INVOICE). Only the second invoice rule, the later one, is flagged as
                    // a duplicate.
                    Assert.Equal(new[] { "memo:Memo", "invoice:INVOICE", "order:ORDER", "invoice:BILL" }, rules.Select(c => c.Pattern + ":" + c.Value));
                    Assert.Equal(new[] { false, false, false, true }, rules.Select(c => c.UiIsDuplicate));

                    OnDialog(f => Answer(f, "Yes"), f => OpenFile(f, xml));
                    Click(grid, "btnImportFile");
                    // Answering Yes replaces the whole list. The XML rules come back as RECEIPT
                    // then CREDIT, ordered by PassPriority 1 before 2 and upper-cased as well.
                    Assert.Equal(new[] { "RECEIPT", "CREDIT" }, grid.GetOrderedList().Select(c => c.Value));

                    var view = Find<DataGridView>(grid, "dataGridView1");
                    // Puts the current cell on the second row, CREDIT, so the delete removes it
                    // once the confirmation gets Yes.
                    view.CurrentCell = view.Rows[1].Cells["Value"];
                    OnDialog(f => Answer(f, "Yes"));
                    Click(grid, "btnDeleteEntry");
                    Assert.Equal(new[] { "RECEIPT" }, grid.GetOrderedList().Select(c => c.Value));
                    form.Dispose();
                });
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Each schedule kind set into the schedule control comes back as its CurrentSchedule, survives the settings
        // XML, and a second control shows it again with the same values.
        [Fact]
        public void ScheduleControlRoundTripsEachKind()
        {
            // One fixed start time shared by all four kinds, so StartTime can be compared exactly
            // after the round trip.
            var start = new DateTime(2030, 5, 6, 7, 30, 0);
            var schedules = new Schedule[]
            {
                new MinutelySchedule { Interval = 7 },
                new HourlySchedule { Interval = 3 },
                new DailySchedule { IsMonday = true, IsFriday = true },
                new WeeklySchedule { IsScheduledDay = ScheduleDay.Wednesday },
            };
            RunSta(() =>
            {
                foreach (var schedule in schedules)
                {
                    // Recurring, disabled and local-time-zone settings are set the same way on
                    // every kind, and the asserts below expect them back unchanged.
                    schedule.StartTime = start;
                    schedule.IsRecurring = true;
                    schedule.Enabled = false;
                    schedule.Timezone.TimeZoneId = TimeZoneInfo.Local.Id;
                    Schedule shown;
                    using (var control = new SchedulerControl())
                    {
                        control.SetSchedule(schedule);
                        shown = control.CurrentSchedule;
                        // StopSchedule is called on each schedule the control hands back, here and
                        // after the second control.
                        shown.StopSchedule();
                    }
                    // The schedule is wrapped in a task for the XML round trip, so it is read back
                    // through the task's Schedule property and has to keep its concrete kind.
                    var task = Translate.FromXml<ClassificationTask>(Translate.ToXml(new ClassificationTask { Schedule = shown }));
                    using (var control = new SchedulerControl())
                    {
                        control.SetSchedule(task.Schedule);
                        var back = control.CurrentSchedule;
                        Assert.Equal(schedule.GetType(), back.GetType());
                        Assert.Equal(start, back.StartTime);
                        Assert.False(back.Enabled);
                        Assert.True(back.IsRecurring);
                        // Compares the kind-specific values as text, both after the XML trip and
                        // straight out of the first control.
                        Assert.Equal(Describe(schedule), Describe(back));
                        Assert.Equal(Describe(schedule), Describe(shown));
                        back.StopSchedule();
                    }
                }
            });
        }

        private static string Describe(Schedule s)
        {
            switch (s)
            {
                case MinutelySchedule m: return "minutely " + m.Interval;
                case HourlySchedule h: return "hourly " + h.Interval;
                // Writes the seven day flags from Sunday to Saturday, so Monday plus Friday gives
                // "daily FalseTrueFalseFalseFalseTrueFalse".
                case DailySchedule d: return $"daily {d.IsSunday}{d.IsMonday}{d.IsTuesday}{d.IsWednesday}{d.IsThursday}{d.IsFriday}{d.IsSaturday}";
                case WeeklySchedule w: return "weekly " + w.IsScheduledDay;
            }
            // Any other kind is described only by its type name.
            return s.GetType().Name;
        }

        /// <summary>
        /// Searches all descendants. Single throws when the name matches no control or more than
        /// one, and the cast throws when the control is of another type.
        /// </summary>
        private static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

        /// <summary>
        /// Button.PerformClick raises Click only when the button can be selected, so a hidden or
        /// disabled button does nothing here.
        /// </summary>
        private static void Click(Control root, string name) => Find<Button>(root, name).PerformClick();

        /// <summary>
        /// Picks the CabinetField item whose DbName matches; Single throws if no item or several
        /// items have that name.
        /// </summary>
        private static void Select(ComboBox combo, string dbName) =>
            combo.SelectedItem = combo.Items.Cast<object>().OfType<CabinetField>().Single(f => f.DbName == dbName);

        /// <summary>Pumps the message loop until the condition holds (the editors load on async calls).</summary>
        private static void Pump(Func<bool> until)
        {
            // The condition is checked every 20 ms for up to 20 seconds. DoEvents lets work posted
            // back to the UI thread run, and without it an async load would never finish on this
            // thread.
            var end = DateTime.Now.AddSeconds(20);
            while (!until())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for the window");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Handles the next modal windows, in order, once each is open.</summary>
        private static void OnDialog(params Action<Form>[] handlers)
        {
            var queue = new Queue<Action<Form>>(handlers);
            // Forms already open now are never handed to a handler; only windows that appear later
            // count.
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Timer ticks still arrive while a modal dialog runs its own message loop. Each
                // tick hands the first newly visible form to the next handler in order, e.g.
                // Answer gets the question and then OpenFile gets the file dialog.
                var open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !seen.Contains(f));
                if (open == null) return;
                seen.Add(open);
                queue.Dequeue()(open);
                // The timer is disposed once every handler has run. If fewer dialogs appear than
                // there are handlers, it keeps ticking.
                if (queue.Count == 0) timer.Dispose();
            };
            timer.Start();
        }

        /// <summary>Closes any message box the program shows and keeps its text, so a failure ends the test.</summary>
        private static List<string> Watchdog()
        {
            var messages = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // Every 300 ms, any visible form whose type name contains MessageBox is closed.
                // The texts of all its controls and its caption are kept in the list that the
                // caller asserts is empty.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    messages.Add(string.Join(" ", All(box).Select(c => c.Text)) + box.Text);
                    box.Close();
                }
            };
            timer.Start();
            return messages;
        }

        private static void Answer(Form messageBox, string button) =>
            All(messageBox).OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick();

        /// <summary>Types the path into Mono's managed file dialog and presses its Open button.</summary>
        private static void OpenFile(Form dialog, string path)
        {
            // The path goes into the first editable drop-down of the dialog, its file-name box,
            // before Open is pressed.
            All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            All(dialog).OfType<Button>().Single(b => b.Text.Replace("&", "") == "Open").PerformClick();
        }

        /// <summary>
        /// Walks the tree depth-first, listing each control before its own children.
        /// </summary>
        private static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        private static void RunSta(Action body)
        {
            Exception error = null;
            // WinForms windows and dialogs need a single-threaded apartment, so the body runs on a
            // new STA thread while the test thread waits in Join.
            var thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // An exception, including a failed assertion, is caught on the UI thread and thrown
            // again on the test thread. The original is kept as the inner exception, so xUnit
            // reports the failure instead of the process losing an unhandled exception.
            if (error != null) throw new Exception(error.Message, error);
        }
    }
}
