/*
 * Pairs a user UUID string with a user name under the keys user_uuid and user_name. Both stay null
 * until set, and the UUID is kept as a plain string with no format check.
 */
namespace AlraTo.UMXClient.Packets
{
    using System.Runtime.Serialization;

    [DataContract]
    internal class UserSimpleData
    {
        string userUUID;
        string userName;

        [DataMember(Name = "user_uuid")]
        public string UserUUID
        {
            get { return this.userUUID; }
            set { this.userUUID = value; }
        }

        [DataMember(Name = "user_name")]
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }
    }
}
