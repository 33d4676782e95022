using System;
using System.Diagnostics.CodeAnalysis;

namespace AlraTo.UMXClient.Events
{
    /// <summary>
    /// Match log result as read from the device log by the match monitor.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    internal class FoundMatchLogEventArgs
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
