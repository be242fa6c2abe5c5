/*
 * Groups a user's settings, a time zone plus recurring reports that each carry a schedule and a
 * user-id filter. The file also defines a panel placed on a grid and business hours made of
 * weekday time intervals. Schedule and business-hours times are DateTime values that the names
 * mark as UTC. Several fields are plain integers whose coding depends on the code that reads them.
 */
using System;
using System.Collections.Generic;

namespace BelleNix.Client.Model.Settings
{
    public class UserSettings
    {
        public int UserId { get; set; }
        /// <summary>
        /// Nothing initialises this list, so it stays null until assigned.
        /// </summary>
        public List<RecurringReport> RecurringReports { get; set; }
        public int TimeZone { get; set; }
    }

    public class RecurringReport
    {
        public int ReportType { get; set; }
        public bool Active { get; set; }
        public ReportFrequency Frequency {get;set;}
        /// <summary>
        /// Null until assigned, because no constructor sets it.
        /// </summary>
        public List<int> UserIdsFilter { get; set; }
    }

    public class ReportFrequency
    {
        public int Freq { get; set; }
        public int FreqInterval { get; set; }
        public int FreqDay { get; set; }
        public int FreqOrdinal { get; set; }
        public int FreqWeekdays { get; set; }

        public DateTime TimeUTC { get; set; }
    }

    public class Panel
    {
        public String Id { get; set; }
        /// <summary>
        /// Size and position are integers kept exactly as set, and no bounds are enforced here.
        /// </summary>
        public int SizeX { get; set; }
        public int SizeY { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }
        public String Content {get;set;}

        public String Header { get; set; }
    }

    public class BusinessHours
    {
        public bool Active { get; set; }
        /// <summary>
        /// Null until assigned, because no constructor sets it.
        /// </summary>
        public List<BusinessHoursTimeInterval> TimeIntervals { get; set; }
    }

    public class BusinessHoursTimeInterval
    {
        public int WeekDays { get; set; }
        public DateTime StartTimeUTC { get; set; }
        public DateTime EndTimeUTC { get; set; }
    }
}
