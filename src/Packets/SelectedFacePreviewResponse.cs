/*
 * Holds two image strings under face_off and face_on, plus a width and height, as read from or
 * written to a data-contract payload. There is only one width and height pair for the two strings,
 * and nothing here checks that either string matches those dimensions or is non-null.
 */
namespace AlraTo.UMXClient.Packets
{
    using System.Runtime.Serialization;

    [DataContract]
    internal class SelectedFacePreviewResponse
    {
        string faceOff;
        string faceOn;
        int width;
        int height;

        [DataMember(Name = "face_off")]
        public string FaceOff
        {
            get { return this.faceOff; }
            set { this.faceOff = value; }
        }

        [DataMember(Name = "face_on")]
        public string FaceOn
        {
            get { return this.faceOn; }
            set { this.faceOn = value; }
        }

        [DataMember(Name = "width")]
        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        [DataMember(Name = "height")]
        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
    }
}
