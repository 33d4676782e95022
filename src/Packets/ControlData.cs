/*
 * Holds one message of control and recognition values that a data-contract serializer maps to and
 * from snake_case keys such as recog_start and wiegand_code. Each property only reads and writes
 * its backing field, with no validation or conversion, so whatever the caller or the incoming data
 * supplies is stored as is. Under [DataContract] only the [DataMember] properties are serialized;
 * the private fields carry no attribute and are not written themselves.
 */
namespace AlraTo.UMXClient.Packets
{
    using System.Runtime.Serialization;

    [DataContract]
    internal class ControlData
    {
        /// <summary>
        /// Value-type fields start at false or 0, so incoming data that omits their keys leaves
        /// those defaults, and an object never set still writes false or 0 rather than leaving the
        /// keys out.
        /// </summary>
        bool result;
        bool recogStart;
        /// <summary>
        /// String fields stay null until set, and a null string is written as a null value under
        /// its key.
        /// </summary>
        string wavPath;
        string uuid;
        string lastName;
        string card;
        int wiegandFacility;
        int wiegandCode;
        string wiegandCustom;
        /// <summary>
        /// These three are int rather than bool, so their keys accept any integer; nothing here
        /// limits the range.
        /// </summary>
        int touchEnableStart;
        int cameraInitPosition;
        int launcherShow;

        [DataMember(Name = "result")]
        public bool Result
        {
            get { return this.result; }
            set { this.result = value; }
        }

        [DataMember(Name = "recog_start")]
        public bool RecogStart
        {
            get { return this.recogStart; }
            set { this.recogStart = value; }
        }

        [DataMember(Name = "wav_path")]
        public string WavPath
        {
            get { return this.wavPath; }
            set { this.wavPath = value; }
        }

        [DataMember(Name = "uuid")]
        public string UUID
        {
            get { return this.uuid; }
            set { this.uuid = value; }
        }

        [DataMember(Name = "last_name")]
        public string LastName
        {
            get { return this.lastName; }
            set { this.lastName = value; }
        }

        [DataMember(Name = "card")]
        public string Card
        {
            get { return this.card; }
            set { this.card = value; }
        }

        [DataMember(Name = "wiegand_facility")]
        public int WiegandFacility
        {
            get { return this.wiegandFacility; }
            set { this.wiegandFacility = value; }
        }

        [DataMember(Name = "wiegand_code")]
        public int WiegandCode
        {
            get { return this.wiegandCode; }
            set { this.wiegandCode = value; }
        }

        [DataMember(Name = "wiegand_custom")]
        public string WiegandCustom
        {
            get { return this.wiegandCustom; }
            set { this.wiegandCustom = value; }
        }

        [DataMember(Name = "touch_enable_start")]
        public int TouchEnableStart
        {
            get { return this.touchEnableStart; }
            set { this.touchEnableStart = value; }
        }

        [DataMember(Name = "camera_init_position")]
        public int CameraInitPosition
        {
            get { return this.cameraInitPosition; }
            set { this.cameraInitPosition = value; }
        }

        [DataMember(Name = "launcher_show")]
        public int LauncherShow
        {
            get { return this.launcherShow; }
            set { this.launcherShow = value; }
        }
    }
}
