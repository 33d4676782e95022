using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
	/// <summary>
	/// Reply to the last firmware chunk, holding a file string and an integer size under the keys
	/// file and size.
	/// </summary>
	[DataContract]
	internal class FileData
    {
	    private string _file;
	    private int _size;
        [DataMember(Name = "file")]
		public string file
		{
	        get { return _file; }
	        set { _file = value; }
	    }
        [DataMember(Name = "size")]
        public int size
        {
            get { return _size; }
            set { _size = value; }
        }
    }
}
