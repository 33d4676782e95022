/*
 * Carries a camera control reply as a data contract with two keys, success and status, read
 * through internal properties over private fields.
 */
using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
	[DataContract]
	class CameraControlResponse
	{
		bool success;
		[DataMember(Name = "success")]
		internal bool Success
		{
			get { return success; }
			set { success = value; }
		}
		string status;
		[DataMember(Name = "status")]
		internal string Status
		{
			get { return status; }
			set { status = value; }
		}
	}
}
