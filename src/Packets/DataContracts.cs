/*
 * Declares the wire shapes exchanged with the UMX side: status and version replies, log entries,
 * subject records, face enrolment data, record versions and duplicate-template replies. Each class
 * is a data contract whose DataMember names give the exact keys on the wire, so renaming a C#
 * property is harmless but changing a Name string breaks the mapping. None of the classes hold
 * logic; other code builds or reads them around its calls. Dates, templates and image data all
 * travel as strings and are not parsed here.
 */
using System;
using System.Runtime.Serialization;
using AlraTo.UMXClient.Entities;

namespace AlraTo.UMXClient.Packets
{
    /// <summary>
    /// UMXControl回傳的狀態
    /// </summary>
    [DataContract()]
    class UMXControlResponse
    {
        /// <summary>
        /// Both members are internal, but data contract serialization still reads and writes them
        /// because DataMember, not visibility, selects what is serialized.
        /// </summary>
        [DataMember(Name = "success")]
        internal bool Success { get; set; }

        [DataMember(Name = "status")]
        internal string Status { get; set; }
    }


    [DataContract()]
    class VersionResponse
    {
        [DataMember(Name = "version")]
        internal string Version { get; set; }
    }

    /// <summary>
    /// One log record; timestamp, info and additional data are kept exactly as the strings
    /// received.
    /// </summary>
    [DataContract()]
    class LogEntry
    {
        [DataMember(Name = "id")]
        public int ID { set; get; }

        [DataMember(Name = "event_type")]
        public string EventType { set; get; }

        [DataMember(Name = "timestamp")]
        public string Timestamp { set; get; }

        /// <summary>
        /// The key user_uuid maps to SubjectUID here, while SubjectData maps the same key to
        /// UserUUID.
        /// </summary>
        [DataMember(Name = "user_uuid")]
        public string SubjectUID { set; get; }

        [DataMember(Name = "info")]
        public string Info { set; get; }

        [DataMember(Name = "additional_data")]
        public string AdditionalData { set; get; }

        [DataMember(Name = "matched_faceimage_data")]
        public string MatchedFaceImage { set; get; }
    }

    /// <summary>
    /// One subject record as sent or received, combining identity, validity, Wiegand values, both
    /// eye templates and the access flag.
    /// </summary>
    [DataContract()]
    class SubjectData
    {
        [DataMember(Name = "user_uuid")]
        public string UserUUID { set; get; }

        /// <summary>
        /// SubjectRecordVersionData carries this same record_version key on its own.
        /// </summary>
        [DataMember(Name = "record_version")]
        public int RecordVersion { set; get; }

        [DataMember(Name = "first_name")]
        public string FirstName { set; get; }

        [DataMember(Name = "last_name")]
        public string LastName { set; get; }

        /// <summary>
        /// Held as the raw string; nothing here turns it into a date.
        /// </summary>
        [DataMember(Name = "match_until")]
        public string MatchUntil { set; get; }

        /// <summary>
        /// Three integer Wiegand fields plus the free-form wiegand_custom string travel side by
        /// side.
        /// </summary>
        [DataMember(Name = "wiegand_facility")]
        public int WiegandFacility { set; get; }

        [DataMember(Name = "wiegand_site")]
        public int WiegandSite { set; get; }

        [DataMember(Name = "wiegand_code")]
        public int WiegandCode { set; get; }

        [DataMember(Name = "wiegand_custom")]
        public string WiegandCustom { set; get; }

        /// <summary>
        /// Left and right templates are separate string members, so either can be sent or come back
        /// empty on its own.
        /// </summary>
        [DataMember(Name = "left_eye_template")]
        public string LeftEyeTemplate { set; get; }

        [DataMember(Name = "right_eye_template")]
        public string RightEyeTemplate { set; get; }

        [DataMember(Name = "access_allowed")]
        public bool AccessAllowed { set; get; }
    }

    /// <summary>
    /// Wire form of a Face; the enrolment feature travels as Base64.
    /// </summary>
    [DataContract()]
    class FaceData
    {
        [DataMember(Name = "face_uid")]
        public string FaceUID { set; get; }

        [DataMember(Name = "sub_id")]
        public int SubId { set; get; }

        [DataMember(Name = "face_eye_width")]
        public int FaceEyeWidth { set; get; }

        /// <summary>
        /// Typed long while the other size and coordinate members are int.
        /// </summary>
        [DataMember(Name = "face_feature_size")]
        public long FaceFeatureSize { set; get; }

        [DataMember(Name = "face_frontal_score")]
        public float FaceFrontalScore { set; get; }

        [DataMember(Name = "face_left_eye_x")]
        public int FaceLeftEyeX { set; get; }

        [DataMember(Name = "face_right_eye_x")]
        public int FaceRightEyeX { set; get; }

        [DataMember(Name = "face_roll")]
        public float FaceRoll { set; get; }

        [DataMember(Name = "face_score")]
        public float FaceScore { set; get; }

        [DataMember(Name = "face_LED_state")]
        public int FaceLEDState { set; get; }

        [DataMember(Name = "face_feature")]
        public string FaceFeature { set; get; }
    }

    /// <summary>
    /// Holds just the record_version key, for exchanges that need only the version.
    /// </summary>
    [DataContract()]
    class SubjectRecordVersionData
    {
        [DataMember(Name = "record_version")]
        public int RecordVersion { set; get; }
    }

    /// <summary>
    /// UUID of the subject that already holds the template; empty when there is none.
    /// </summary>
    [DataContract()]
    class DupUUIDResponse
    {
        [DataMember(Name = "dup_uuid")]
        public string DupUUID { set; get; }
    }
}
