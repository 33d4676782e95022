using System;

namespace AlraTo.UMXClient.Entities
{
    /// <summary>
    /// Defines a subject.
    /// Used by v0 apis only
    /// </summary>
    public class Subject
    {
        /// <summary>
        /// Unique subject id
        /// </summary>
        public string SubjectUID { get; set; }

        /// <summary>
        /// Version of the data structure used to represent this subject. Do not modify this value.
        /// </summary>
        public int RecordVersion { get; set; }

        /// <summary>
        /// First name
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Last name
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Wiegand facility code converted to a number 
        /// </summary>
        public int WiegandFacility { get; set; }

        /// <summary>
        /// Wiegand site code converted to a number
        /// </summary>
        public int WiegandSite { get; set; }

        /// <summary>
        ///Wiegand card code converted to a number 
        /// </summary>
        public int WiegandCode { get; set; }

        /// <summary>
        /// Wiegand fields that does not match the standard format
        /// </summary>
        public string WiegandCustom { get; set; }

        /// <summary>
        /// Enrollment template
        /// </summary>
        public EnrolTemplate EnrolTemplate { get; set; }

        /// <summary>
        /// Ready to provide physical access through Wiegand
        /// </summary>
        public bool AccessAllowed { get; set; }

        /// <summary>
        /// Username (can be empty) that has been used to match the identity
        /// when a card has been presented by the subject.
        /// </summary>
        public string MatchUntil { get; set; }
    }
}
