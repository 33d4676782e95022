/*
 * Wraps an array of camera settings found under one camera_data key, each element read as a
 * CameraConfiguration.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Security;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace AlraTo.UMXClient.Packets
{
	[DataContract]
	class CameraConfigurationResponse
	{
        private Packets.CameraConfiguration[] cameraConfiguration;

        /// <summary>
        /// DataMember, not the internal access level, makes this serialized; it is null when the
        /// key is missing.
        /// </summary>
        [DataMember(Name="camera_data")]
	    internal Packets.CameraConfiguration[] CameraConfiguration {
            get { return this.cameraConfiguration; } 
            set { this.cameraConfiguration = value; } 
        }
    }
}
