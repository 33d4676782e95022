/*
 * Holds one camera's settings as a data contract. Each DataMember name sets the snake_case key a
 * data contract serializer reads and writes, so the C# property names never appear in the payload.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Security;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace AlraTo.UMXClient.Packets
{
	[DataContract]
	class CameraConfiguration
	{
        private string serialNumber;
        private string cameraMode;
        private Boolean audioEnabled;

        /// <summary>
        /// The key must match the payload exactly, or SerialNumber stays null after reading.
        /// </summary>
        [DataMember(Name="serial_number")]
        public string SerialNumber { 
            get { return this.serialNumber; } 
            set { this.serialNumber = value; } 
        }
        [DataMember(Name = "camera_mode")]
        public string CameraMode { 
            get { return this.cameraMode; } 
            set { this.cameraMode = value; } 
        }
        /// <summary>
        /// If the audio_enabled key is absent, this stays false, the bool default.
        /// </summary>
        [DataMember(Name = "audio_enabled")]
        public Boolean AudioEnabled { 
            get { return this.audioEnabled; } 
            set { this.audioEnabled = value; } 
        }
	}
}
