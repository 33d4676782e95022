using System;
using System.Diagnostics.CodeAnalysis;

namespace AlraTo.UMXClient.Events
{
    /// <summary>
    /// Public match log result, with the same fields as the internal match log.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    public class MatchLogEventArgs
    {
        #region Properties

        /// <summary>
        /// Allowed, Denied or Unknown, read from the recognition log entry.
        /// </summary>
        public MatchType Type { get; set; }

        /// <summary>
        /// UUID of the matched subject; null for an unknown person.
        /// </summary>
        public string SubjectUID { get; set; }

        public string Info { get; set; }

        /// <summary>
        /// Time of the log entry.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Serial number of the device that logged the match.
        /// </summary>
        public string SerialNumber { get; set; }

        #endregion
    }
}
