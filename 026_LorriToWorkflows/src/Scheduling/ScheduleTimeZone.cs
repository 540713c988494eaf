namespace LorriTo.Workflows.Scheduling
{
    using System;
    using System.Linq;

    /// <summary>
    /// The time zone a schedule's clock times are in (the machine's own until set).
    /// </summary>
    public class ScheduleTimeZone
    {
        public ScheduleTimeZone()
        {
            TimeZoneId = TimeZoneInfo.Local.Id;
            TimeZoneDisplay = TimeZoneInfo.Local.DisplayName;
        }

        public string TimeZoneId { get; set; }

        public string TimeZoneDisplay { get; set; }

        /// <summary>
        /// The zone named by TimeZoneId; the machine's own when this machine does not know it.
        /// </summary>
        public TimeZoneInfo GetTimeZone()
        {
            try
            {
                return string.IsNullOrEmpty(TimeZoneId) ? TimeZoneInfo.Local : TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);
            }
            catch (Exception)
            {
                return TimeZoneInfo.Local;
            }
        }

        internal DateTime ToUtc(DateTime clock)
        {
            TimeZoneInfo tz = GetTimeZone();
            clock = DateTime.SpecifyKind(clock, DateTimeKind.Unspecified);
            if (tz.IsInvalidTime(clock))
            {
                clock = clock.AddHours(1);
            }

            return TimeZoneInfo.ConvertTimeToUtc(clock, tz);
        }

        /// <summary>
        /// Short name of the zone at the given clock time, e.g. "EST" for "Eastern Standard Time".
        /// </summary>
        public string GetAbbrevTzName(DateTime clock)
        {
            TimeZoneInfo tz = GetTimeZone();
            string name = tz.IsDaylightSavingTime(DateTime.SpecifyKind(clock, DateTimeKind.Unspecified)) ? tz.DaylightName : tz.StandardName;
            string[] words = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return words.Length > 1 ? new string(words.Select(w => w[0]).ToArray()) : name;
        }
    }
}
