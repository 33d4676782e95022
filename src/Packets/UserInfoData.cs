/*
 * Describes one user record exchanged as serialized data, with each property bound to a snake_case
 * key through data-contract attributes.
 */
using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
    /// <summary>
    /// Only properties marked with DataMember are serialized, and the Name values, not the property
    /// names, fix the keys on the wire.
    /// </summary>
    [DataContract()]
    internal class UserInfoData
    {
        /// <summary>
        /// A key missing from the input leaves its property at its default, so strings become null
        /// and integers zero.
        /// </summary>
        [DataMember(Name = "user_uuid")]
        public string UserUUID { get; set; }
        [DataMember(Name = "card")]
        public string Card { get; set; }
        [DataMember(Name = "pin")]
        public string Pin { get; set; }
        [DataMember(Name = "admin")]
        public int Admin { get; set; }
        [DataMember(Name = "group_index")]
        public int GroupIndex { get; set; }
        [DataMember(Name = "by_pass_card")]
        public int ByPassCard { get; set; }
        [DataMember(Name = "indivisual")]
        public int Indivisual { get; set; }
        [DataMember(Name = "three_out_status")]
        public int ThreeOutStatus { get; set; }
        [DataMember(Name = "three_out_access_allowed")]
        public int ThreeOutAccessAllowed { get; set; }
        [DataMember(Name = "job_code")]
        public int JobCode { get; set; }
        [DataMember(Name = "time_schedule_code")]
        public int TimeScheduleCode { get; set; }
        [DataMember(Name = "apb_status")]
        public int APBStatus { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
