using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
	[DataContract]
	class CameraControlResponse
	{
		/// <summary>
		/// Wire keys, not the backing field names, decide which value fills each property.
		/// </summary>
		bool status;
		[DataMember(Name = "success")]
		internal bool Success
		{
			get { return status; }
			set { status = value; }
		}
		string success;
		[DataMember(Name = "status")]
		internal string Status
		{
			get { return success; }
			set { success = value; }
		}
	}
}
