/*
 * Holds one biometric record as a data contract. Each property carries a DataMember whose Name
 * sets the snake_case key used when serialized, so the data format follows those names and not the
 * C# property names. The record has a shared header (encounter id, timestamp, serial number), two
 * per-eye groups and five face-capture groups that each repeat the same ten keys under a different
 * prefix. Error and version fields come last. Numeric and bool properties are value types, so a
 * key missing from incoming data leaves 0 or false rather than null, while a missing string key
 * leaves null.
 */
using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
	/// <summary>
	/// Under DataContract only members marked with DataMember are serialized, so a property added
	/// without the attribute is neither written nor read.
	/// </summary>
	[DataContract]
	class BiometricData
	{
		[DataMember(Name = "encounter_id")]
		public string EncounterId { get; set; }
		[DataMember(Name = "timestamp")]
		public string Timestamp { get; set; }
		[DataMember(Name = "serial_number")]
		public string SerialNumber { get; set; }
		/// <summary>
		/// The left-eye group pairs the eye string with usable iris area, quality score, a quality
		/// flag, an enrol template and a duplicate uuid, all under the left_eye prefix.
		/// </summary>
		[DataMember(Name = "left_eye")]
		public string LeftEye { get; set; }
		[DataMember(Name = "left_eye_usable_iris_area")]
		public double LeftEyeUsableIrisArea { get; set; }
		[DataMember(Name = "left_eye_quality_score")]
		public double LeftEyeQualityScore { get; set; }
		[DataMember(Name = "left_eye_quality_ok")]
		public bool LeftEyeQualityOk { get; set; }
		[DataMember(Name = "left_eye_enrol_template")]
		public string LeftEyeEnrolTemplate { get; set; }
		[DataMember(Name = "left_eye_duplicate_uuid")]
		public string LeftEyeDuplicateUUID { get; set; }
		/// <summary>
		/// The right-eye group repeats the same six keys with the right_eye prefix, and the value
		/// types match the left-eye group one for one.
		/// </summary>
		[DataMember(Name = "right_eye")]
		public string RightEye {get ; set;}
		[DataMember(Name = "right_eye_usable_iris_area")]
		public double RightEyeUsableIrisArea { get; set; }
		[DataMember(Name = "right_eye_quality_score")]
		public double RightEyeQualityScore { get; set; }
		[DataMember(Name = "right_eye_quality_ok")]
		public bool RightEyeQualityOk { get; set; }
		[DataMember(Name = "right_eye_enrol_template")]
		public string RightEyeEnrolTemplate { get; set; }
		[DataMember(Name = "right_eye_duplicate_uuid")]
		public string RightEyeDuplicateUUID { get; set; }
		/// <summary>
		/// The five face-capture groups use the prefixes iris_off_face, far_off_face, far_on_face,
		/// near_off_face and near_on_face, each followed by the same suffixes. In every group the
		/// feature size is long, the frontal score, roll and score are float, and the eye width,
		/// eye x positions and LED state are int.
		/// </summary>
		[DataMember(Name = "iris_off_face")]
		public string IrisOffFace { get; set; }
		[DataMember(Name = "iris_off_face_eye_width")]
		public int IrisOffFaceEyeWidth { get; set; }
		[DataMember(Name = "iris_off_face_feature_size")]
		public long IrisOffFaceFeatureSize { get; set; }
		/// <summary>
		/// The key ends in frontal_score while the property name says FrontalFaceScore, and every
		/// face group does the same. Match incoming or outgoing data by the key, not by the
		/// property name.
		/// </summary>
		[DataMember(Name = "iris_off_face_frontal_score")]
		public float IrisOffFaceFrontalFaceScore { get; set; }
		[DataMember(Name = "iris_off_face_left_eye_x")]
		public int IrisOffFaceLeftEyeX { get; set; }
		[DataMember(Name = "iris_off_face_right_eye_x")]
		public int IrisOffFaceRightEyeX { get; set; }
		[DataMember(Name = "iris_off_face_roll")]
		public float IrisOffFaceRoll { get; set; }
		[DataMember(Name = "iris_off_face_score")]
		public float IrisOffFaceScore { get; set; }
		/// <summary>
		/// Key matching is case-sensitive, so keep the upper-case LED in this key and in the other
		/// LED_state keys exactly as it is.
		/// </summary>
		[DataMember(Name = "iris_off_face_LED_state")]
		public int IrisOffFaceLEDState { get; set; }
		[DataMember(Name = "iris_off_face_feature")]
		public string IrisOffFaceFeature { get; set; }
		[DataMember(Name = "iris_off_face_duplicate_uuid")]
		public string IrisOffFaceDuplicateUUID { get; set; }
		[DataMember(Name = "far_off_face")]
		public string FarOffFace { get; set; }
		[DataMember(Name = "far_off_face_eye_width")]
		public int FarOffFaceEyeWidth { get; set; }
		[DataMember(Name = "far_off_face_feature_size")]
		public long FarOffFaceFeatureSize { get; set; }
		[DataMember(Name = "far_off_face_frontal_score")]
		public float FarOffFaceFrontalFaceScore { get; set; }
		[DataMember(Name = "far_off_face_left_eye_x")]
		public int FarOffFaceLeftEyeX { get; set; }
		[DataMember(Name = "far_off_face_right_eye_x")]
		public int FarOffFaceRightEyeX { get; set; }
		[DataMember(Name = "far_off_face_roll")]
		public float FarOffFaceRoll { get; set; }
		[DataMember(Name = "far_off_face_score")]
		public float FarOffFaceScore { get; set; }
		[DataMember(Name = "far_off_face_LED_state")]
		public int FarOffFaceLEDState { get; set; }
		[DataMember(Name = "far_off_face_feature")]
		public string FarOffFaceFeature { get; set; }
		[DataMember(Name = "far_off_face_duplicate_uuid")]
		public string FarOffFaceDuplicateUUID { get; set; }
		[DataMember(Name = "far_on_face")]
		public string FarOnFace { get; set; }
		[DataMember(Name = "far_on_face_eye_width")]
		public int FarOnFaceEyeWidth { get; set; }
		[DataMember(Name = "far_on_face_feature_size")]
		public long FarOnFaceFeatureSize { get; set; }
		[DataMember(Name = "far_on_face_frontal_score")]
		public float FarOnFaceFrontalFaceScore { get; set; }
		[DataMember(Name = "far_on_face_left_eye_x")]
		public int FarOnFaceLeftEyeX { get; set; }
		[DataMember(Name = "far_on_face_right_eye_x")]
		public int FarOnFaceRightEyeX { get; set; }
		[DataMember(Name = "far_on_face_roll")]
		public float FarOnFaceRoll { get; set; }
		[DataMember(Name = "far_on_face_score")]
		public float FarOnFaceScore { get; set; }
		[DataMember(Name = "far_on_face_LED_state")]
		public int FarOnFaceLEDState { get; set; }
		[DataMember(Name = "far_on_face_feature")]
		public string FarOnFaceFeature { get; set; }
		[DataMember(Name = "far_on_face_duplicate_uuid")]
		public string FarOnFaceDuplicateUUID { get; set; }
		[DataMember(Name = "near_off_face")]
		public string NearOffFace { get; set; }
		[DataMember(Name = "near_off_face_eye_width")]
		public int NearOffFaceEyeWidth { get; set; }
		[DataMember(Name = "near_off_face_feature_size")]
		public long NearOffFaceFeatureSize { get; set; }
		[DataMember(Name = "near_off_face_frontal_score")]
		public float NearOffFaceFrontalFaceScore { get; set; }
		[DataMember(Name = "near_off_face_left_eye_x")]
		public int NearOffFaceLeftEyeX { get; set; }
		[DataMember(Name = "near_off_face_right_eye_x")]
		public int NearOffFaceRightEyeX { get; set; }
		[DataMember(Name = "near_off_face_roll")]
		public float NearOffFaceRoll { get; set; }
		[DataMember(Name = "near_off_face_score")]
		public float NearOffFaceScore { get; set; }
		[DataMember(Name = "near_off_face_LED_state")]
		public int NearOffFaceLEDState { get; set; }
		[DataMember(Name = "near_off_face_feature")]
		public string NearOffFaceFeature { get; set; }
		[DataMember(Name = "near_off_face_duplicate_uuid")]
		public string NearOffFaceDuplicateUUID { get; set; }
		[DataMember(Name = "near_on_face")]
		public string NearOnFace { get; set; }
		[DataMember(Name = "near_on_face_eye_width")]
		public int NearOnFaceEyeWidth { get; set; }
		[DataMember(Name = "near_on_face_feature_size")]
		public long NearOnFaceFeatureSize { get; set; }
		[DataMember(Name = "near_on_face_frontal_score")]
		public float NearOnFaceFrontalFaceScore { get; set; }
		[DataMember(Name = "near_on_face_left_eye_x")]
		public int NearOnFaceLeftEyeX { get; set; }
		[DataMember(Name = "near_on_face_right_eye_x")]
		public int NearOnFaceRightEyeX { get; set; }
		[DataMember(Name = "near_on_face_roll")]
		public float NearOnFaceRoll { get; set; }
		[DataMember(Name = "near_on_face_score")]
		public float NearOnFaceScore { get; set; }
		[DataMember(Name = "near_on_face_LED_state")]
		public int NearOnFaceLEDState { get; set; }
		[DataMember(Name = "near_on_face_feature")]
		public string NearOnFaceFeature { get; set; }
		[DataMember(Name = "near_on_face_duplicate_uuid")]
		public string NearOnFaceDuplicateUUID { get; set; }
		/// <summary>
		/// ErrorMessage and RecordVersion are not part of any eye or capture group and belong to
		/// the record as a whole. RecordVersion reads as 0 when its key is missing.
		/// </summary>
		[DataMember(Name = "error_message")]
		public string ErrorMessage { get; set; }
		[DataMember(Name = "record_version")]
		public int RecordVersion { get; set; }
	}
}
