using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
    /// <summary>
    /// One page of a collection; has_more tells the caller to ask for the next page.
    /// </summary>
    [DataContract]
    internal class CommonCollectionResponse<T>
    {
        [DataMember(Name = "items")]
        public T[] Items { get; set; }

        [DataMember(Name = "has_more")]
        public bool HasMore { get; set; }
    }
}
