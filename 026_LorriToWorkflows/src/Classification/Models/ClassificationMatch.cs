namespace LorriTo.Workflows.Classification.Models
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The classification instance that (hopefully) matched.
    /// </summary>
    [DataContract]
    [Serializable()]
    public class ClassificationMatch : Classification
    {
        public ClassificationMatch()
        {
            this.IsMatch = true;
            this.MatchedAt = System.DateTime.UtcNow;
        }

        public ClassificationMatch(Classification root) : this()
        {
            this.Id = root.Id;
            this.IsCaseSensitive = root.IsCaseSensitive;
            this.IsExactMatch = root.IsExactMatch;
            this.PassPriority = root.PassPriority;
            this.Pattern = root.Pattern;
            this.Priority = root.Priority;
            this.UiIsDuplicate = root.UiIsDuplicate;
            this.Value = root.Value;
        }

        /// <summary>
        /// Gets or sets the position of the match within the text being searched.
        /// </summary>
        [DataMember]
        public int MatchPosition { get; set; }

        /// <summary>
        /// Gets or sets the date/time the match succeeded.
        /// </summary>
        [DataMember]
        public DateTime MatchedAt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the match succeeded.
        /// </summary>
        [DataMember]
        public bool IsMatch { get; set; }
    }
}
