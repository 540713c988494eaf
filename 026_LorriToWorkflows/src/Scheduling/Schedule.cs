namespace LorriTo.Workflows.Scheduling
{
    using System;
    using System.Threading;
    using System.Xml.Serialization;

    public enum Recurrent
    {
        Minutely,
        Hourly,
        Daily,
        Weekly
    }

    public enum ScheduleDay
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }

    public delegate void ScheduleStatusHandler(ScheduleStatusEventArgs e);

    public delegate void ScheduleTriggeredHandler(ScheduleTriggeredEventArgs e);

    public class ScheduleStatusEventArgs : EventArgs
    {
        public string TaskId { get; set; }
        public Schedule Schedule { get; set; }
        public DateTime NextRunAt { get; set; }
    }

    public class ScheduleTriggeredEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A run schedule saved with a task. StartTime is a clock time in Timezone; a recurring schedule
    /// runs on every slot of its kind from StartTime on, a schedule that does not recur only on the
    /// first one. StartScheduler arms a timer that raises OnScheduleTriggered (while Enabled) at each
    /// run and OnScheduleStatusUpdate with the next run time.
    /// </summary>
    [XmlInclude(typeof(MinutelySchedule))]
    [XmlInclude(typeof(HourlySchedule))]
    [XmlInclude(typeof(DailySchedule))]
    [XmlInclude(typeof(WeeklySchedule))]
    public abstract class Schedule : IDisposable
    {
        private readonly object sync = new object();
        private Timer timer;
        private DateTime plannedUtc;
        private DateTime? lastRun;

        protected Schedule()
        {
            StartTime = DateTime.Now;
            IsRecurring = true;
            Timezone = new ScheduleTimeZone();
        }

        public event ScheduleStatusHandler OnScheduleStatusUpdate;

        public event ScheduleTriggeredHandler OnScheduleTriggered;

        public bool Enabled { get; set; }

        [XmlIgnore]
        public string TaskId { get; set; }

        public DateTime StartTime { get; set; }

        public bool IsRecurring { get; set; }

        public ScheduleTimeZone Timezone { get; set; }

        [XmlIgnore]
        public abstract Recurrent SchedulesRecurrentType { get; }

        [XmlIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The next run as a clock time in Timezone, or DateTime.MinValue when there is none.
        /// </summary>
        public DateTime GetNextRunTime()
        {
            DateTime now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, Timezone.GetTimeZone());
            DateTime start = DateTime.SpecifyKind(StartTime, DateTimeKind.Unspecified);
            if (!IsRecurring)
            {
                DateTime first = NextSlot(start, start.AddTicks(-1));
                return lastRun == null && first > now ? first : DateTime.MinValue;
            }

            return NextSlot(start, lastRun > now ? lastRun.Value : now);
        }

        /// <summary>
        /// The first run slot after the given clock time, none before start.
        /// </summary>
        protected abstract DateTime NextSlot(DateTime start, DateTime after);

        /// <summary>
        /// The first day at start's time of day after the given clock time on which isRunDay holds.
        /// </summary>
        protected static DateTime NextDaySlot(DateTime start, DateTime after, Func<DayOfWeek, bool> isRunDay)
        {
            if (after < start)
            {
                after = start.AddTicks(-1);
            }

            for (int i = 0; i <= 7; i++)
            {
                DateTime slot = after.Date.AddDays(i) + start.TimeOfDay;
                if (slot > after && isRunDay(slot.DayOfWeek))
                {
                    return slot;
                }
            }

            return DateTime.MinValue;
        }

        public void StartScheduler()
        {
            StopSchedule();
            Arm();
        }

        public void StopSchedule()
        {
            lock (sync)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        private void Arm()
        {
            DateTime next;
            lock (sync)
            {
                if (IsDisposed)
                {
                    return;
                }

                next = GetNextRunTime();
                if (next != DateTime.MinValue)
                {
                    plannedUtc = Timezone.ToUtc(next);
                    timer = new Timer(OnTimer, next, Due(), Timeout.InfiniteTimeSpan);
                }
            }

            OnScheduleStatusUpdate?.Invoke(new ScheduleStatusEventArgs { TaskId = TaskId, Schedule = this, NextRunAt = next });
        }

        /// <summary>
        /// Long waits are cut into hours, so the timer never exceeds its range and clock changes are seen.
        /// </summary>
        private TimeSpan Due()
        {
            TimeSpan due = plannedUtc - DateTime.UtcNow;
            return due < TimeSpan.Zero ? TimeSpan.Zero : (due > TimeSpan.FromHours(1) ? TimeSpan.FromHours(1) : due);
        }

        private void OnTimer(object slot)
        {
            lock (sync)
            {
                if (timer == null)
                {
                    return;
                }

                if (DateTime.UtcNow < plannedUtc)
                {
                    timer.Change(Due(), Timeout.InfiniteTimeSpan);
                    return;
                }

                timer.Dispose();
                timer = null;
                lastRun = (DateTime)slot;
            }

            if (Enabled)
            {
                OnScheduleTriggered?.Invoke(new ScheduleTriggeredEventArgs());
            }

            Arm();
        }

        public void Dispose()
        {
            StopSchedule();
            IsDisposed = true;
        }
    }

    public class MinutelySchedule : Schedule
    {
        public MinutelySchedule()
        {
            Interval = 5;
        }

        /// <summary>
        /// Minutes between runs.
        /// </summary>
        public int Interval { get; set; }

        public override Recurrent SchedulesRecurrentType => Recurrent.Minutely;

        protected override DateTime NextSlot(DateTime start, DateTime after)
        {
            return StepSlot(start, after, TimeSpan.FromMinutes(Math.Max(1, Interval)));
        }

        internal static DateTime StepSlot(DateTime start, DateTime after, TimeSpan step)
        {
            if (after < start)
            {
                return start;
            }

            return start.AddTicks(((after - start).Ticks / step.Ticks + 1) * step.Ticks);
        }
    }

    public class HourlySchedule : Schedule
    {
        public HourlySchedule()
        {
            Interval = 1;
        }

        /// <summary>
        /// Hours between runs.
        /// </summary>
        public int Interval { get; set; }

        public override Recurrent SchedulesRecurrentType => Recurrent.Hourly;

        protected override DateTime NextSlot(DateTime start, DateTime after)
        {
            return MinutelySchedule.StepSlot(start, after, TimeSpan.FromHours(Math.Max(1, Interval)));
        }
    }

    /// <summary>
    /// Runs at StartTime's time of day on each ticked day of the week.
    /// </summary>
    public class DailySchedule : Schedule
    {
        public DailySchedule()
        {
            IsMonday = IsTuesday = IsWednesday = IsThursday = IsFriday = IsSaturday = IsSunday = true;
        }

        public bool IsMonday { get; set; }
        public bool IsTuesday { get; set; }
        public bool IsWednesday { get; set; }
        public bool IsThursday { get; set; }
        public bool IsFriday { get; set; }
        public bool IsSaturday { get; set; }
        public bool IsSunday { get; set; }

        public override Recurrent SchedulesRecurrentType => Recurrent.Daily;

        protected override DateTime NextSlot(DateTime start, DateTime after)
        {
            bool[] days = { IsSunday, IsMonday, IsTuesday, IsWednesday, IsThursday, IsFriday, IsSaturday };
            return NextDaySlot(start, after, d => days[(int)d]);
        }
    }

    /// <summary>
    /// Runs at StartTime's time of day once a week, on IsScheduledDay.
    /// </summary>
    public class WeeklySchedule : Schedule
    {
        public ScheduleDay IsScheduledDay { get; set; }

        public override Recurrent SchedulesRecurrentType => Recurrent.Weekly;

        protected override DateTime NextSlot(DateTime start, DateTime after)
        {
            return NextDaySlot(start, after, d => (int)d == (int)IsScheduledDay);
        }
    }
}
