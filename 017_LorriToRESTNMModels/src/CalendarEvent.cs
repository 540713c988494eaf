/*
 * Holds the settings for a calendar event: organizer, attendee, start, end, all-day handling,
 * location and cancellation options, and field names for tracking and status. Start, End and
 * IsAllDay stay strings here and nothing parses them.
 */
using System;
using System.Collections.Generic;

namespace LorriTo.REST.NM.Models
{

    [Serializable()]
    public class CalendarEvent
    {      

        /// <summary>
        /// Starts as an empty list, so callers can add to it without a null check.
        /// </summary>
        public List<string> MatchFields { get; set; } = new List<string>();

        public CalendarEvent()
        {
        }

        public string OrganizerName { get; set; }
        public string AttendeeName { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public string IsAllDay { get; set; }
        public int MarkAllDayForXHours { get; set; }
        public bool FixedLocation { get; set; }
        public string Location { get; set; }
        public bool Cancellations { get; set; }
        public string TrackField { get; set; }
        public string StatusField { get; set; }
        public string StatusValue { get; set; }
    }
}
