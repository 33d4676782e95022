/*
 * Wire shape of a read card: one string serialized under the name card.
 */
using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
	[DataContract]
	internal class CardData
	{
		private string _card;
		[DataMember(Name = "card")]
		public string card
		{
			get { return _card; }
			set { _card = value; }
		}
	}
} 
