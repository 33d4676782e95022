/*
 * Data contracts for door status, current door status and config replies. Each pairs a plain
 * backing field with a property whose DataMember name sets the serialized key.
 */
using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
	[DataContract]
	internal class DoorStatusResponse
	{
		private int _doorSensor;
		private int _relay;
		private int _rte;
		private int _tamper;
		/// <summary>
		/// Four integer readings under snake_case keys such as door_sensor, passed on to callers
		/// without interpretation.
		/// </summary>
		[DataMember(Name = "door_sensor")]
		public int doorSensor
		{
			get { return _doorSensor; }
			set { _doorSensor = value; }
		}

		[DataMember(Name = "relay")]
		public int relay
		{
			get { return _relay; }
			set { _relay = value; }
		}
		[DataMember(Name = "rte")]
		public int rte
		{
			get { return _rte; }
			set { _rte = value; }
		}

		[DataMember(Name = "tamper")]
		public int tamper
		{
			get { return _tamper; }
			set { _tamper = value; }
		}
	}

	[DataContract]
	internal class CurDoorStatusResponse
	{
		private int _curDoorStatus;
		/// <summary>
		/// Read by CurDoorStatus and returned as is.
		/// </summary>
		[DataMember(Name = "cur_door_status")]
		public int curDoorStatus
		{
			get { return _curDoorStatus; }
			set { _curDoorStatus = value; }
		}
	}

	/// <summary>
	/// One config value on the wire; only the slot that matches the requested type is read.
	/// </summary>
	[DataContract]
	internal class ConfigData
	{
		/// <summary>
		/// Unset slots hold null, 0, 0f and false, so a setter's body carries those defaults beside
		/// the one slot it fills.
		/// </summary>
		private string _title;
		private string _valString;
		private int _valInt;
		private float _valFloat;
		private bool _valBool;
		[DataMember(Name = "title")]
		public string title
		{
			get { return _title; }
			set { _title = value; }
		}

		[DataMember(Name = "val_string")]
		public string valString
		{
			get { return _valString; }
			set { _valString = value; }
		}

		[DataMember(Name = "val_int")]
		public int valInt
		{
			get { return _valInt; }
			set { _valInt = value; }
		}

		[DataMember(Name = "val_float")]
		public float valFloat
		{
			get { return _valFloat; }
			set { _valFloat = value; }
		}

		[DataMember(Name = "val_bool")]
		public bool valBool
		{
			get { return _valBool; }
			set { _valBool = value; }
		}
	}
} 
