// Stand-in for the Ical.Net calendar library (Ical.Net 5.2.4, the only served version, does not restore
// for net48). Only the members the mail jobs call, writing real iCalendar text (RFC 5545).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;

namespace Ical.Net
{
    public class Calendar
    {
        public string Method { get; set; }
        public IList<CalendarEvent> Events { get; } = new List<CalendarEvent>();
    }
}

namespace Ical.Net.DataTypes
{
    public class CalDateTime
    {
        public CalDateTime(DateTime value) { Value = value; }

        public DateTime Value { get; }

        /// <summary>RFC 5545 DATE-TIME: UTC times end in "Z"; local times are written as floating times.</summary>
        public override string ToString() =>
            Value.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture) + (Value.Kind == DateTimeKind.Utc ? "Z" : "");
    }

    /// <summary>A calendar user address (mailto: URI) with its common name.</summary>
    public abstract class CalendarUser
    {
        protected CalendarUser(string value) { Value = value; }
        public string Value { get; }
        public string CommonName { get; set; }
    }

    public class Attendee : CalendarUser { public Attendee(string value) : base(value) { } }

    public class Organizer : CalendarUser { public Organizer(string value) : base(value) { } }

    public class Trigger
    {
        public Trigger(TimeSpan duration) { Duration = duration; }

        public TimeSpan Duration { get; }

        /// <summary>RFC 5545 DURATION, e.g. PT15M or -P1DT2H.</summary>
        public override string ToString()
        {
            var d = Duration.Duration();
            var text = (Duration < TimeSpan.Zero ? "-P" : "P") + (d.Days > 0 ? d.Days + "D" : "");
            if (d.Hours > 0 || d.Minutes > 0 || d.Seconds > 0 || d.Days == 0)
                text += "T" + (d.Hours > 0 ? d.Hours + "H" : "") + (d.Minutes > 0 ? d.Minutes + "M" : "")
                    + (d.Seconds > 0 || (d.Hours == 0 && d.Minutes == 0) ? d.Seconds + "S" : "");
            return text;
        }
    }
}

namespace Ical.Net.CalendarComponents
{
    public class Alarm
    {
        public Trigger Trigger { get; set; }
        public string Action { get; set; }
        public string Description { get; set; }
    }

    public class CalendarEvent
    {
        /// <summary>Properties added by name, in order; a name may carry parameters ("X-ALT-DESC;FMTTYPE=text/html").</summary>
        internal List<KeyValuePair<string, string>> Properties { get; } = new List<KeyValuePair<string, string>>();

        public void AddProperty(string name, string value) => Properties.Add(new KeyValuePair<string, string>(name, value));

        /// <summary>
        /// DtStamp is fixed at construction time and cannot be set in this stub; Ical.Net's
        /// CalendarEvent lets DtStamp be set.
        /// </summary>
        public DateTime DtStamp { get; } = DateTime.UtcNow;
        public CalDateTime LastModified { get; set; }
        public int Priority { get; set; }
        public int Sequence { get; set; }
        public string Transparency { get; set; }
        public string Uid { get; set; } = Guid.NewGuid().ToString();
        public IList<Alarm> Alarms { get; } = new List<Alarm>();
        public IList<Attendee> Attendees { get; } = new List<Attendee>();
        public string Description { get; set; }
        public CalDateTime DtStart { get; set; }
        public CalDateTime DtEnd { get; set; }
        public Organizer Organizer { get; set; }
        public string Status { get; set; }
    }
}

namespace Ical.Net.Serialization
{
    public class SerializationContext { }

    public class CalendarSerializer
    {
        public CalendarSerializer(SerializationContext context) { }

        public string SerializeToString(Calendar calendar)
        {
            var sb = new StringBuilder();
            void Line(string name, string value) { if (value != null) Fold(sb, name + ":" + value); }

            Line("BEGIN", "VCALENDAR");
            Line("VERSION", "2.0");
            Line("PRODID", "-//LorriTo//Notification Management//EN");
            Line("METHOD", calendar.Method);
            foreach (var e in calendar.Events)
            {
                Line("BEGIN", "VEVENT");
                Line("UID", Text(e.Uid));
                Line("DTSTAMP", new CalDateTime(e.DtStamp).ToString());
                Line("DTSTART", e.DtStart?.ToString());
                Line("DTEND", e.DtEnd?.ToString());
                Line("SEQUENCE", e.Sequence.ToString(CultureInfo.InvariantCulture));
                Line("PRIORITY", e.Priority.ToString(CultureInfo.InvariantCulture));
                Line("LAST-MODIFIED", e.LastModified?.ToString());
                Line("TRANSP", e.Transparency);
                Line("STATUS", e.Status);
                Line("DESCRIPTION", Text(e.Description));
                if (e.Organizer != null) Line("ORGANIZER" + Cn(e.Organizer), e.Organizer.Value);
                foreach (var a in e.Attendees) Line("ATTENDEE" + Cn(a), a.Value);
                foreach (var p in e.Properties) Line(p.Key, Text(p.Value));
                foreach (var a in e.Alarms)
                {
                    Line("BEGIN", "VALARM");
                    Line("TRIGGER", a.Trigger?.ToString());
                    Line("ACTION", a.Action);
                    Line("DESCRIPTION", Text(a.Description));
                    Line("END", "VALARM");
                }
                Line("END", "VEVENT");
            }
            Line("END", "VCALENDAR");
            return sb.ToString();
        }

        static string Cn(CalendarUser u) => string.IsNullOrEmpty(u.CommonName) ? "" : ";CN=\"" + u.CommonName.Replace("\"", "'") + "\"";

        /// <summary>TEXT value escaping: backslash, semicolon, comma and line breaks.</summary>
        static string Text(string value) => value?.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,")
            .Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");

        /// <summary>Writes a content line, folded so no line is longer than 75 octets, each ending in CRLF.</summary>
        static void Fold(StringBuilder sb, string line)
        {
            int octets = 0;
            foreach (var ch in line)
            {
                int n = Encoding.UTF8.GetByteCount(new[] { ch });
                if (char.IsLowSurrogate(ch)) n = 0;
                if (octets + n > 75 && !char.IsLowSurrogate(ch)) { sb.Append("\r\n "); octets = 1; }
                sb.Append(ch);
                octets += char.IsHighSurrogate(ch) ? 4 : n;
            }
            sb.Append("\r\n");
        }
    }
}
