/*
 * Lets a user edit one recurring schedule: a shared header (start time, time zone, enabled and
 * recurring flags) plus one panel per recurrence type. Four schedule objects (minutely, hourly,
 * daily, weekly) exist side by side. SetSchedule can replace the one whose type matches a passed
 * schedule, and the frequency radio buttons pick which of the four is CurrentSchedule and bring
 * its panel to the front. Each editor handler writes its value into its schedule and calls
 * UpdateRuntime to refresh the next-run label. All four schedules are started and subscribed, but
 * status updates are shown only for the current one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LorriTo.Workflows.Scheduling;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorriTo.Workflows.Classification.Management
{
    public partial class SchedulerControl : UserControl
    {
        /// <summary>
        /// Passes null to the Schedule overload, so the control starts on the minutely view with
        /// default values.
        /// </summary>
        public SchedulerControl() : this(null) { }

        /// <summary>
        /// One default instance per recurrence type, so each type keeps its own settings while the
        /// user switches between them; the Designer's Dispose disposes all four.
        /// </summary>
        MinutelySchedule mschedule = new MinutelySchedule();
        HourlySchedule hschedule = new HourlySchedule();
        DailySchedule dschedule = new DailySchedule();
        WeeklySchedule wschedule = new WeeklySchedule();

        /// <summary>
        /// InitializeComponent must run first, because SetSchedule fills controls that it creates
        /// and wires.
        /// </summary>
        public SchedulerControl(Schedule e=null)
        {
            InitializeComponent();
            SetSchedule(e);
        }

        public void SetSchedule(Schedule e)
        {
            try
            {
                // Copied into a list so that the local zone can be inserted at the front when the
                // system list lacks it.
                var infos = TimeZoneInfo.GetSystemTimeZones().ToList();
                TimeZoneInfo local = TimeZoneInfo.Local;
                // Mono on Linux lists no Etc/* zones, so a machine set to UTC would not find its
                // own zone and the control would have no zone selected.
                if (!infos.Any(z => z.Id == local.Id)) infos.Insert(0, local);

                cmbTimeZones.DisplayMember = "DisplayName";
                cmbTimeZones.ValueMember = "Id";
                cmbTimeZones.DataSource = infos;
                // SelectionChangeCommitted fires only on user action, so this programmatic
                // selection does not reach any schedule; the null branch below copies the zone by
                // hand.
                cmbTimeZones.SelectedValue = local.Id;

                if (e != null)
                {
                    // Must be set before the picker's Value, because dateTimePicker1_ValueChanged
                    // writes into CurrentSchedule.
                    CurrentSchedule = e;
                    dateTimePicker1.Value = e.StartTime;
                    cbRecurring.Checked = e.IsRecurring;

                    cmbTimeZones.SelectedValue = CurrentSchedule.Timezone.TimeZoneId;
                    cbEnabled.Checked = e.Enabled;

                    // Checking a frequency radio button raises rb_CheckedChanged, which makes the
                    // matching field current and copies the header values into it.
                    switch (e.SchedulesRecurrentType)
                    {
                        case Recurrent.Daily:
                            dschedule = e as DailySchedule;
                            rbDaily.Checked = true;
                            break;
                        case Recurrent.Hourly:
                            hschedule = e as HourlySchedule;
                            rbHourly.Checked = true;
                            break;
                        case Recurrent.Minutely:
                            mschedule = e as MinutelySchedule;
                            rbMinutely.Checked = true;
                            break;
                        case Recurrent.Weekly:
                            wschedule = e as WeeklySchedule;
                            rbWeekly.Checked = true;
                            break;
                    }
                }
                else
                {
                    rbMinutely.Checked = true;
                    // Repeats what rb_CheckedChanged does when rbMinutely becomes checked, and
                    // also copies the start time and the selected zone into mschedule.
                    pnlMinutely.Dock = DockStyle.Fill;
                    pnlMinutely.BringToFront();
                    CurrentSchedule = mschedule;
                    mschedule.StartTime = dateTimePicker1.Value;
                    TimeZoneInfo sTimeZone = cmbTimeZones.SelectedItem as TimeZoneInfo;
                    CurrentSchedule.Timezone.TimeZoneDisplay = sTimeZone.DisplayName;
                    CurrentSchedule.Timezone.TimeZoneId = sTimeZone.Id;
                    cbEnabled.Checked = true;
                    CurrentSchedule.Enabled = cbEnabled.Checked;
                }

                // The label is filled here once, before any scheduler status event arrives.
                UpdateRuntime();
                // All four schedules raise status events to one handler, which filters by
                // CurrentSchedule, so a change of type needs no resubscription.
                mschedule.OnScheduleStatusUpdate += CurrentSchedule_OnScheduleStatusUpdate;
                hschedule.OnScheduleStatusUpdate += CurrentSchedule_OnScheduleStatusUpdate;
                dschedule.OnScheduleStatusUpdate += CurrentSchedule_OnScheduleStatusUpdate;
                wschedule.OnScheduleStatusUpdate += CurrentSchedule_OnScheduleStatusUpdate;
                mschedule.StartScheduler();
                hschedule.StartScheduler();
                dschedule.StartScheduler();
                wschedule.StartScheduler();

                // NumericUpDown rejects values outside its range (hourly 1 to 24, minutely 2 to
                // 60) with an exception; the catch below then skips every later line. Setting the
                // value raises ValueChanged, which writes the same value back and refreshes the
                // label.
                numHourly.Value = hschedule.Interval;
                numMinutely.Value = mschedule.Interval;

                // Each assignment raises its CheckedChanged handler only when the box's state
                // changes; the handler stores the same value back in dschedule.
                cbDailyFriday.Checked =  dschedule.IsFriday;
                cbDailyMonday.Checked =  dschedule.IsMonday;
                cbDailySaturday.Checked = dschedule.IsSaturday;
                cbDailySunday.Checked =  dschedule.IsSunday;
                cbDailyThursday.Checked = dschedule.IsThursday;
                cbDailyTuesday.Checked = dschedule.IsTuesday;
                cbDailyWednesday.Checked =  dschedule.IsWednesday;

                // The weekly buttons share pnlWeekly, so at most one ends up checked; if
                // IsScheduledDay matches none of the seven days, all stay unchecked.
                rbWeeklySunday.Checked = (wschedule.IsScheduledDay == Scheduling.ScheduleDay.Sunday);
                rbWeeklyFriday.Checked = (wschedule.IsScheduledDay == Scheduling.ScheduleDay.Friday);
                rbWeeklyMonday.Checked = (wschedule.IsScheduledDay == Scheduling.ScheduleDay.Monday);
                rbWeeklySaturday.Checked = (wschedule.IsScheduledDay == Scheduling.ScheduleDay.Saturday);
                rbWeeklyThursday.Checked = (wschedule.IsScheduledDay == Scheduling.ScheduleDay.Thursday);
                rbWeeklyTuesday.Checked = (wschedule.IsScheduledDay == Scheduling.ScheduleDay.Tuesday);
                rbWeeklyWednesday.Checked = (wschedule.IsScheduledDay == Scheduling.ScheduleDay.Wednesday);

            }
            catch(Exception ex)
            {
                // Logs and swallows any failure, leaving the controls filled only up to the step
                // that threw.
                TraceLogger.Error(ex);
            }

        }

        /// <summary>
        /// When the event is raised off the UI thread, it is re-invoked synchronously on the UI
        /// thread before any label is touched.
        /// </summary>
        private void CurrentSchedule_OnScheduleStatusUpdate(ScheduleStatusEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new ScheduleStatusHandler(CurrentSchedule_OnScheduleStatusUpdate), e);
                return;
            }

            // Reference comparison: updates from the three schedules that are not current are
            // ignored.
            if (e.Schedule == CurrentSchedule)
            {

                // The format gives the weekday, month name, day, year and 12-hour time with AM/PM,
                // followed by the zone abbreviation for that instant.
                lblNextRun.Text = string.Format("Next scheduled run at {0} {1}", e.NextRunAt.ToString("dddd MMMM d, yyyy  h:mm tt"), e.Schedule.Timezone.GetAbbrevTzName(e.NextRunAt));
            }
        }

        /// <summary>
        /// Computes the next run directly from CurrentSchedule, so the label follows each edit
        /// without waiting for a scheduler event; it does nothing while CurrentSchedule is null.
        /// </summary>
        private void UpdateRuntime()
        {
            if(InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateRuntime));
                return;
            }

            if (CurrentSchedule!= null)
            {
                lblNextRun.Text = string.Format("Next scheduled run at {0} {1}", CurrentSchedule.GetNextRunTime().ToString("dddd MMMM d, yyyy  h:mm tt"), CurrentSchedule.Timezone.GetAbbrevTzName(CurrentSchedule.GetNextRunTime()));
            }
        }

        public Schedule CurrentSchedule { get; private set; }

        /// <summary>
        /// Shared by all four frequency buttons; the sender decides which panel fills the control
        /// and which schedule becomes current.
        /// </summary>
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            if (rb == rbMinutely)
            {
                pnlMinutely.Dock = DockStyle.Fill;
                pnlMinutely.BringToFront();
                CurrentSchedule = mschedule;
            }

            if (rb == rbHourly)
            {
                pnlHourly.Dock = DockStyle.Fill;
                pnlHourly.BringToFront();
                CurrentSchedule = hschedule;
            }

            if( rb == rbDaily)
            {
                pnlDaily.Dock = DockStyle.Fill;
                pnlDaily.BringToFront();
                CurrentSchedule = dschedule;
            }

            if (rb == rbWeekly)
            {
                pnlWeekly.Dock = DockStyle.Fill;
                pnlWeekly.BringToFront();
                CurrentSchedule = wschedule;
            }


            // The header controls are shared, but each type has its own object, so their current
            // values are copied into the newly current schedule. cbRecurring has no change
            // handler, so IsRecurring is updated only here.
            if (CurrentSchedule != null)
            {
                CurrentSchedule.IsRecurring = cbRecurring.Checked;
                CurrentSchedule.StartTime = dateTimePicker1.Value;
                TimeZoneInfo sTimeZone = cmbTimeZones.SelectedItem as TimeZoneInfo;
                CurrentSchedule.Timezone.TimeZoneDisplay = sTimeZone.DisplayName;
                CurrentSchedule.Timezone.TimeZoneId = sTimeZone.Id;
                CurrentSchedule.Enabled = cbEnabled.Checked;
            }

            UpdateRuntime();

        }

        private void numMinutely_ValueChanged(object sender, EventArgs e)
        {
            // Always writes to mschedule, even when another type is current, so the interval is
            // kept for when the user switches back. No decimal places are set on the control, so
            // the cast drops nothing.
            mschedule.Interval = (int) numMinutely.Value;
            UpdateRuntime();

        }

        private void numHourly_ValueChanged(object sender, EventArgs e)
        {
            hschedule.Interval = (int)numHourly.Value;
            UpdateRuntime();
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            // Only the current schedule gets the new start time; the others get it when they
            // become current in rb_CheckedChanged.
            CurrentSchedule.StartTime = dateTimePicker1.Value;
            UpdateRuntime();
        }


        private void cmbTimeZones_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The zone's Id and display name are both stored on the current schedule, and
            // UpdateRuntime then shows the abbreviation for the new zone.
            TimeZoneInfo sTimeZone = cmbTimeZones.SelectedItem as TimeZoneInfo;
            CurrentSchedule.Timezone.TimeZoneDisplay = sTimeZone.DisplayName;
            CurrentSchedule.Timezone.TimeZoneId = sTimeZone.Id;
            UpdateRuntime();
        }

        /// <summary>
        /// Each daily box sets one day flag on dschedule, whether or not daily is the current type.
        /// </summary>
        private void cbDailySunday_CheckedChanged(object sender, EventArgs e)
        {
            dschedule.IsSunday = cbDailySunday.Checked;
            UpdateRuntime();
        }

        private void cbDailySaturday_CheckedChanged(object sender, EventArgs e)
        {
            dschedule.IsSaturday = cbDailySaturday.Checked;
            UpdateRuntime();
        }

        private void cbDailyMonday_CheckedChanged(object sender, EventArgs e)
        {
            dschedule.IsMonday = cbDailyMonday.Checked;
            UpdateRuntime();
        }

        private void cbDailyTuesday_CheckedChanged(object sender, EventArgs e)
        {
            dschedule.IsTuesday = cbDailyTuesday.Checked;
            UpdateRuntime();
        }

        private void cbDailyWednesday_CheckedChanged(object sender, EventArgs e)
        {
            dschedule.IsWednesday = cbDailyWednesday.Checked;
            UpdateRuntime();
        }

        private void cbDailyThursday_CheckedChanged(object sender, EventArgs e)
        {
            dschedule.IsThursday = cbDailyThursday.Checked;
            UpdateRuntime();
        }

        private void cbDailyFriday_CheckedChanged(object sender, EventArgs e)
        {
            dschedule.IsFriday = cbDailyFriday.Checked;
            UpdateRuntime();
        }

        /// <summary>
        /// Unchecking the previous day also raises this handler, and the rb.Checked tests skip that
        /// event, so only the newly checked day is stored.
        /// </summary>
        private void rbWeekly_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            if (rb == rbWeeklySunday && rb.Checked)
            {
                wschedule.IsScheduledDay = ScheduleDay.Sunday;
            }

            if (rb == rbWeeklyMonday && rb.Checked)
            {
                wschedule.IsScheduledDay = ScheduleDay.Monday;
            }

            if (rb == rbWeeklyTuesday && rb.Checked)
            {
                wschedule.IsScheduledDay = ScheduleDay.Tuesday;
            }

            if (rb == rbWeeklyWednesday && rb.Checked)
            {
                wschedule.IsScheduledDay = ScheduleDay.Wednesday;
            }

            if (rb == rbWeeklyThursday && rb.Checked)
            {
                wschedule.IsScheduledDay = ScheduleDay.Thursday;
            }

            if (rb == rbWeeklyFriday && rb.Checked)
            {
                wschedule.IsScheduledDay = ScheduleDay.Friday;
            }

            if (rb == rbWeeklySaturday && rb.Checked)
            {
                wschedule.IsScheduledDay = ScheduleDay.Saturday;
            }

            UpdateRuntime();
        }

        /// <summary>
        /// Only the current schedule's Enabled flag changes; the other three keep their own values
        /// until rb_CheckedChanged copies this box into one of them.
        /// </summary>
        private void cbEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (CurrentSchedule != null)
            {
                CurrentSchedule.Enabled = cbEnabled.Checked;
            }

        }
    }
}
