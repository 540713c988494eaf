using System;
using System.Collections.Generic;
using DocuWare.Platform.ServerClient;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;
using SchedulerObject;

namespace LorriTo.REST.RC.Models.Import
{
    /// <summary>
    /// Values are pinned to 0 and 1 so stored settings keep their meaning if members are reordered.
    /// </summary>
    [Serializable]
    public enum ImportType
    {
        /// <summary>
        /// FileCabinet Import.
        /// </summary>
        FileCabinet = 0,
        /// <summary>
        /// Folder Import.
        /// </summary>
        Folder = 1
    }

    /// <summary>
    /// Import Result.
    /// </summary>
    [Serializable]
    public class ImportResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportResult"/> class.
        /// </summary>
        public ImportResult()
        {
            // Counts start at zero; ToString reports all four, and TotalProcessed is kept
            // separately, not derived from the other three.
            this.SuccessCount = 0;
            this.FailCount = 0;
            this.SkipCount = 0;
            this.TotalProcessed = 0;
            this.WasCancelled = false;
            this.JobFailed = false;
        }

        /// <summary>
        /// Gets or sets the success count.
        /// </summary>
        public long SuccessCount { get; set; }

        /// <summary>
        /// Gets or sets the fail count.
        /// </summary>
        public long FailCount { get; set; }

        /// <summary>
        /// Gets or sets the skip count.
        /// </summary>
        public long SkipCount { get; set; }

        /// <summary>
        /// Gets or sets the total processed.
        /// </summary>
        public long TotalProcessed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [was cancelled].
        /// </summary>
        public Boolean WasCancelled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [job failed].
        /// </summary>
        public Boolean JobFailed { get; set; }

        /// <summary>
        /// Defines the ImportJob failed exception.
        /// </summary>
        public Exception ex { get; set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return $"Succeeded: {this.SuccessCount} , Skipped: {this.SkipCount} ,  Failed: {this.FailCount} , Total: {this.TotalProcessed}";
        }
    }

}

// The schedule of a job, shared by the stapler, remote-capture and tray-import jobs.
namespace SchedulerObject
{
    //-------Scheduler -----//
    [Serializable]
    public enum SchedulerType
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// Daily
        /// </summary>
        Daily,
        /// <summary>
        /// Recurrent
        /// </summary>
        Recurrent,
        /// <summary>
        /// FileWatcher
        /// </summary>
        Watch
    }

    /// <summary>
    /// Timing settings for one import job; which fields apply depends on Type.
    /// </summary>
    [Serializable]
    public class Scheduler : INotifyPropertyChanged
    {
        public List<DayOfWeek> Days { get; set; } = new List<DayOfWeek>();
        /// <summary>
        /// Defaults to noon today; only the time-of-day part matters to NextDailyRunTime.
        /// </summary>
        public DateTime Time { get; set; } = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0);
        public int Minutes { get; set; } = 15;

        public Scheduler() { }

        private SchedulerType type;
        public SchedulerType Type
        {
            get { return this.type; }
            // Type raises PropertyChanged; Days, Time, Hours, Minutes and Seconds do not, so
            // bindings to them will not refresh on change.
            set { this.SetField(ref this.type, value, nameof(this.Type)); }
        }
        public int Hours { get; set; }
        public int Seconds { get; set; }
        //Run Info
        public double MSInterval
        {
            get
            {
                // Returns -1 for None and for Watch, which have no timed interval; callers must
                // treat a negative value as "no timer".
                if (this.Type == SchedulerType.None)
                {
                    return -1;
                }
                else if (this.Type == SchedulerType.Daily)
                {
                    // The difference is truncated to whole milliseconds before widening back to
                    // double; NextDailyRunTime never lies in the past, so this is zero or
                    // positive.
                    return (long)(this.NextDailyRunTime - DateTime.Now).TotalMilliseconds;
                }
                else if (this.Type == SchedulerType.Recurrent)
                {
                    // Sum of all three parts in milliseconds, e.g. Hours 1, Minutes 15, Seconds 0
                    // gives 1000 * (3600 + 900) = 4,500,000. Int arithmetic, so very large Hours
                    // overflows before the result becomes a double.
                    return 1000 * ((60 * 60 * this.Hours) + (60 * this.Minutes) + this.Seconds);
                }
                else
                {
                    return -1;
                }
            }
        }

        public DateTime NextDailyRunTime
        {
            get
            {
                //Get Scheduled Run Time
                DateTime d = DateTime.Today.Add(this.Time.TimeOfDay);

                // A time equal to now counts as today; only a strictly past time rolls over to
                // tomorrow.
                if ((long)(d - DateTime.Now).TotalMilliseconds < 0)
                {
                    return d.AddDays(1);  //If the scheduled run time passed, set next run for tomorrow.
                }
                else
                {
                    return d; //Else set next run for today
                }
            }
        }

        public string RecurrentRunDaysString
        {
            get
            {
                string s = "";
                this.Days.ForEach(m => s += m.ToString() + ", ");

                // Strips the trailing ", " from the last day; with no days the result is the empty
                // string.
                if (s.Length > 2)
                {
                    return s.Substring(0, s.Length - 2);
                }
                else
                {
                    return s;
                }
            }
        }

        /// <summary>
        /// PropertyChangedEventHandler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets the field.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Raises no notification when the value is unchanged, so setting the same Type twice
            // fires PropertyChanged only once.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.Notify(propertyName);
            return true;
        }

        /// <summary>
        /// Notifies the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void Notify(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

namespace LorriTo.REST.RC.Models.Import
{
    /// <summary>
    /// Shared shape of a folder or file rule: which index field to fill, of what type, and the
    /// regex checks to apply when Parse is set.
    /// </summary>
    [Serializable]
    public abstract class SimpleFileFolderMappingBase
    {
        public string FieldName { get; set; }
        public List<SimpleRegexCheck> Regexes { get; set; }
        public Boolean Parse { get; set; }
        public DWFieldType FieldType { get; set; }
    }

    [Serializable]
    public class SimpleFileMapping : SimpleFileFolderMappingBase
    {
        public SimpleFileMapping()
            : base()
        {
            this.Parse = false;
            this.FieldName = null;
            this.Regexes = new List<SimpleRegexCheck>();
            this.FieldType = default(DWFieldType);
        }

        public override string ToString()
        {
            return $"Simple File Mapping Info --> Regex Count: {this.Regexes?.Count} , Parse: {this.Parse}";
        }
    }
    [Serializable]
    public class SimpleFolderMapping : SimpleFileFolderMappingBase
    {
        public SimpleFolderMapping()
            : base()
        {
            this.Parse = false;
            this.FieldName = null;
            this.Regexes = new List<SimpleRegexCheck>();
            this.FileMap = new SimpleFileMapping();
            this.FieldType = default(DWFieldType);
        }

        public SimpleFileMapping FileMap { get; set; }
        /// <summary>
        /// Not set in the constructor, so it starts at 0.
        /// </summary>
        public Int32 FolderDepth { get; set; }

        public override string ToString()
        {
            return $"Simple Folder Mapping Info --> Regex Count: {this.Regexes?.Count} , Parse: {this.Parse}";
        }
    }

    [Serializable]
    public class SimpleGroupMapping
    {
        public SimpleGroupMapping()
        {
            // -1 marks a group mapping with no capture group chosen yet.
            this.GroupIndex = -1;
            this.FieldName = null;
            this.FieldType = default(DWFieldType);
        }
        public Int32 GroupIndex { get; set; }
        public String FieldName { get; set; }
        public DWFieldType FieldType { get; set; }

        public override string ToString()
        {
            return $"Simple Group Mapping Info --> Group Index: {this.GroupIndex} , Field Name: {this.FieldName ?? ""}";
        }
    }

    [Serializable]
    public class SimpleRegexCheck
    {
        public SimpleRegexCheck()
            : base()
        {
            // The default pattern is a lone "*", which is wildcard-style rather than a valid .NET
            // regex on its own.
            this.Regex = "*";
            this.IgnoreCase = true;
            this.MatchWholePath = false;
            this.Groups = new List<SimpleGroupMapping>();
        }
        public String Regex { get; set; }
        public Boolean IgnoreCase { get; set; }
        public Boolean MatchWholePath { get; set; }
        public List<SimpleGroupMapping> Groups { get; set; }

        public override string ToString()
        {
            return $"Simple Regex Check Info --> Regex: {this.Regex ?? ""} , Group Count: {this.Groups?.Count}";
        }
    }
}
