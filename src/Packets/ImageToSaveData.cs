/*
 * Carries a file name, an image held as a string, and a width and height, serialized under the
 * keys filename, image, width and height. The properties store values unchanged, so nothing here
 * checks that the width and height match the image string or that the strings are non-null.
 */
namespace AlraTo.UMXClient.Packets
{
    using System.Runtime.Serialization;

    [DataContract]
    internal class ImageToSaveData
    {
        string fileName;
        string image;
        int width;
        int height;

        [DataMember(Name = "filename")]
        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        [DataMember(Name = "image")]
        public string Image
        {
            get { return this.image; }
            set { this.image = value; }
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
