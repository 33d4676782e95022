/*
 * Carries the single lock_uid string from a response.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Security;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace AlraTo.UMXClient.Packets
{
	[DataContract]
	class LockResponse
	{
		private string lockUID;

		/// <summary>
		/// This stays null if the key is absent.
		/// </summary>
		[DataMember(Name = "lock_uid")]
		internal string LockUID
		{
			get { return this.lockUID; }
			set { this.lockUID = value; }
		}
	}
}
