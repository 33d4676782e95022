/*
 * Holds one record as a flat set of named values, grouped into a header, per-eye measurements for
 * the left and right eye, and five capture groups (iris_off, far_off, far_on, near_off, near_on).
 * It is exchanged through the System.Runtime.Serialization data contract serializers, which read
 * and write the public properties under the names given in their DataMember attributes. Each
 * property is a plain get/set over one private field, with no validation, conversion or
 * cross-field checks. No property depends on another or needs to be set in any order, so a record
 * can be filled in piecemeal.
 */
using System;
using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
    /// <summary>
    /// DataContract makes the contract opt-in: only members marked DataMember are written or read.
    /// The private fields below carry no attribute, so each one travels only through its property.
    /// When deserializing, a key missing from the payload leaves its field at the type default:
    /// null for strings, 0 for numbers, false for booleans.
    /// </summary>
    [DataContract]
    internal class MatchData
    {
        /// <summary>
        /// The five header values come first. Timestamp is kept as a string, so nothing here parses
        /// it, checks its format or converts its time zone; whatever text arrives is passed through
        /// unchanged.
        /// </summary>
        private String _encounterId;
        private String _timestamp;
        private String _serialNumber;
        private String _UUID;
        /// <summary>
        /// LogId is the only Int32 in the header. A wire number outside the Int32 range cannot be
        /// stored in this field.
        /// </summary>
        private Int32 _logId;
        /// <summary>
        /// Each eye has five values: a string, the usable iris area and quality score as Double, a
        /// Boolean quality flag, and a template string. The left and right sets have the same
        /// shape. A change to one side's members needs the matching change on the other side if the
        /// two are to stay symmetric.
        /// </summary>
        private String _leftEye;
        private Double _leftEyeUsableIrisArea;
        private Double _leftEyeQualityScore;
        private Boolean _leftEyeQualityOk;
        private String _leftEyeIrisTemplate;
        private String _rightEye;
        private Double _rightEyeUsableIrisArea;
        private Double _rightEyeQualityScore;
        private Boolean _rightEyeQualityOk;
        private String _rightEyeIrisTemplate;
        /// <summary>
        /// The five capture groups each have ten fields in the same order. Each group has a base
        /// string, eye width, feature size, frontal score, left and right eye X, roll, score, LED
        /// state and a feature string. The groups share no code, so a new field added to one group
        /// is not added to the others.
        /// </summary>
        private String _irisOffFace;
        private Int32 _irisOffFaceEyeWidth;
        /// <summary>
        /// FeatureSize is Int64 in every group, while eye width, eye X positions and LED state are
        /// Int32. Scores and roll are Single here, but the per-eye area and quality values are
        /// Double.
        /// </summary>
        private Int64 _irisOffFaceFeatureSize;
        private Single _irisOffFaceFrontalFaceScore;
        private Int32 _irisOffFaceLeftEyeX;
        private Int32 _irisOffFaceRightEyeX;
        private Single _irisOffFaceRoll;
        private Single _irisOffFaceScore;
        private Int32 _irisOffFaceLEDState;
        private String _irisOffFaceFeature;
        private String _farOffFace;
        private Int32 _farOffFaceEyeWidth;
        private Int64 _farOffFaceFeatureSize;
        private Single _farOffFaceFrontalFaceScore;
        private Int32 _farOffFaceLeftEyeX;
        private Int32 _farOffFaceRightEyeX;
        private Single _farOffFaceRoll;
        private Single _farOffFaceScore;
        private Int32 _farOffFaceLEDState;
        private String _farOffFaceFeature;
        private String _farOnFace;
        private Int32 _farOnFaceEyeWidth;
        private Int64 _farOnFaceFeatureSize;
        private Single _farOnFaceFrontalFaceScore;
        private Int32 _farOnFaceLeftEyeX;
        private Int32 _farOnFaceRightEyeX;
        private Single _farOnFaceRoll;
        private Single _farOnFaceScore;
        private Int32 _farOnFaceLEDState;
        private String _farOnFaceFeature;
        private String _nearOffFace;
        private Int32 _nearOffFaceEyeWidth;
        private Int64 _nearOffFaceFeatureSize;
        private Single _nearOffFaceFrontalFaceScore;
        private Int32 _nearOffFaceLeftEyeX;
        private Int32 _nearOffFaceRightEyeX;
        private Single _nearOffFaceRoll;
        private Single _nearOffFaceScore;
        private Int32 _nearOffFaceLEDState;
        private String _nearOffFaceFeature;
        private String _nearOnFace;
        private Int32 _nearOnFaceEyeWidth;
        private Int64 _nearOnFaceFeatureSize;
        private Single _nearOnFaceFrontalFaceScore;
        private Int32 _nearOnFaceLeftEyeX;
        private Int32 _nearOnFaceRightEyeX;
        private Single _nearOnFaceRoll;
        private Single _nearOnFaceScore;
        private Int32 _nearOnFaceLEDState;
        private String _nearOnFaceFeature;

        /// <summary>
        /// The DataMember Name is the key on the wire. Renaming the C# property leaves the
        /// exchanged format unchanged. Editing the Name string changes the key, and a peer still
        /// using the old key no longer matches this member.
        /// </summary>
        [DataMember(Name = "encounter_id")]
        public String EncounterId
        {
            get { return _encounterId; }
            // The setter stores the value as given. A null or empty string is accepted and is
            // serialized like any other value.
            set { _encounterId = value; }
        }

        [DataMember(Name = "timestamp")]
        public String Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        [DataMember(Name = "serial_number")]
        public String SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        /// <summary>
        /// UUID is held as a plain string. Nothing here checks that it is well formed, and it is
        /// not converted to a Guid.
        /// </summary>
        [DataMember(Name = "uuid")]
        public String UUID
        {
            get { return _UUID; }
            set { _UUID = value; }
        }

        /// <summary>
        /// If log_id is absent from the payload, LogId stays 0. That cannot be told apart from a
        /// record that really carried 0.
        /// </summary>
        [DataMember(Name = "log_id")]
        public Int32 LogId
        {
            get { return _logId; }
            set { _logId = value; }
        }

        [DataMember(Name = "left_eye")]
        public String LeftEye
        {
            get { return _leftEye; }
            set { _leftEye = value; }
        }

        /// <summary>
        /// The per-eye numeric values are Double, unlike the Single scores in the capture groups.
        /// Changing either type alters the precision written to the wire.
        /// </summary>
        [DataMember(Name = "left_eye_usable_iris_area")]
        public Double LeftEyeUsableIrisArea
        {
            get { return _leftEyeUsableIrisArea; }
            set { _leftEyeUsableIrisArea = value; }
        }

        [DataMember(Name = "left_eye_quality_score")]
        public Double LeftEyeQualityScore
        {
            get { return _leftEyeQualityScore; }
            set { _leftEyeQualityScore = value; }
        }

        /// <summary>
        /// A missing left_eye_quality_ok key leaves this false, the same as an explicit false. Code
        /// reading the flag cannot tell the two apart.
        /// </summary>
        [DataMember(Name = "left_eye_quality_ok")]
        public Boolean LeftEyeQualityOk
        {
            get { return _leftEyeQualityOk; }
            set { _leftEyeQualityOk = value; }
        }

        /// <summary>
        /// The template is held as an opaque string. This class never inspects, decodes or sizes
        /// it.
        /// </summary>
        [DataMember(Name = "left_eye_iris_template")]
        public String LeftEyeIrisTemplate
        {
            get { return _leftEyeIrisTemplate; }
            set { _leftEyeIrisTemplate = value; }
        }

        [DataMember(Name = "right_eye")]
        public String RightEye
        {
            get { return _rightEye; }
            set { _rightEye = value; }
        }

        [DataMember(Name = "right_eye_usable_iris_area")]
        public Double RightEyeUsableIrisArea
        {
            get { return _rightEyeUsableIrisArea; }
            set { _rightEyeUsableIrisArea = value; }
        }

        [DataMember(Name = "right_eye_quality_score")]
        public Double RightEyeQualityScore
        {
            get { return _rightEyeQualityScore; }
            set { _rightEyeQualityScore = value; }
        }

        /// <summary>
        /// The right-eye flag follows the same default rule as the left one: it is false when the
        /// key is absent.
        /// </summary>
        [DataMember(Name = "right_eye_quality_ok")]
        public Boolean RightEyeQualityOk
        {
            get { return _rightEyeQualityOk; }
            set { _rightEyeQualityOk = value; }
        }

        [DataMember(Name = "right_eye_iris_template")]
        public String RightEyeIrisTemplate
        {
            get { return _rightEyeIrisTemplate; }
            set { _rightEyeIrisTemplate = value; }
        }

        /// <summary>
        /// The iris_off group starts here. It is the first of five groups whose keys follow the
        /// pattern prefix plus suffix, for example iris_off_face plus _eye_width.
        /// </summary>
        [DataMember(Name = "iris_off_face")]
        public String IrisOffFace
        {
            get { return _irisOffFace; }
            set { _irisOffFace = value; }
        }

        [DataMember(Name = "iris_off_face_eye_width")]
        public Int32 IrisOffFaceEyeWidth
        {
            get { return _irisOffFaceEyeWidth; }
            set { _irisOffFaceEyeWidth = value; }
        }

        [DataMember(Name = "iris_off_face_feature_size")]
        public Int64 IrisOffFaceFeatureSize
        {
            get { return _irisOffFaceFeatureSize; }
            set { _irisOffFaceFeatureSize = value; }
        }

        /// <summary>
        /// The wire key ends in _frontal_score, while the property is named FrontalFaceScore.
        /// Searching payloads by property name will not find it, so use the key.
        /// </summary>
        [DataMember(Name = "iris_off_face_frontal_score")]
        public Single IrisOffFaceFrontalFaceScore
        {
            get { return _irisOffFaceFrontalFaceScore; }
            set { _irisOffFaceFrontalFaceScore = value; }
        }

        [DataMember(Name = "iris_off_face_left_eye_x")]
        public Int32 IrisOffFaceLeftEyeX
        {
            get { return _irisOffFaceLeftEyeX; }
            set { _irisOffFaceLeftEyeX = value; }
        }

        [DataMember(Name = "iris_off_face_right_eye_x")]
        public Int32 IrisOffFaceRightEyeX
        {
            get { return _irisOffFaceRightEyeX; }
            set { _irisOffFaceRightEyeX = value; }
        }

        [DataMember(Name = "iris_off_face_roll")]
        public Single IrisOffFaceRoll
        {
            get { return _irisOffFaceRoll; }
            set { _irisOffFaceRoll = value; }
        }

        [DataMember(Name = "iris_off_face_score")]
        public Single IrisOffFaceScore
        {
            get { return _irisOffFaceScore; }
            set { _irisOffFaceScore = value; }
        }

        /// <summary>
        /// The key spells LED in upper case. JSON member names are matched case-sensitively, so a
        /// payload using led_state would leave this value at 0.
        /// </summary>
        [DataMember(Name = "iris_off_face_LED_state")]
        public Int32 IrisOffFaceLEDState
        {
            get { return _irisOffFaceLEDState; }
            set { _irisOffFaceLEDState = value; }
        }

        [DataMember(Name = "iris_off_face_feature")]
        public String IrisOffFaceFeature
        {
            get { return _irisOffFaceFeature; }
            set { _irisOffFaceFeature = value; }
        }

        /// <summary>
        /// The far_off group repeats the iris_off layout exactly, with only the key prefix changed.
        /// </summary>
        [DataMember(Name = "far_off_face")]
        public String FarOffFace
        {
            get { return _farOffFace; }
            set { _farOffFace = value; }
        }

        [DataMember(Name = "far_off_face_eye_width")]
        public Int32 FarOffFaceEyeWidth
        {
            get { return _farOffFaceEyeWidth; }
            set { _farOffFaceEyeWidth = value; }
        }

        [DataMember(Name = "far_off_face_feature_size")]
        public Int64 FarOffFaceFeatureSize
        {
            get { return _farOffFaceFeatureSize; }
            set { _farOffFaceFeatureSize = value; }
        }

        /// <summary>
        /// As in every group, the frontal score key drops the word face that the property name
        /// contains.
        /// </summary>
        [DataMember(Name = "far_off_face_frontal_score")]
        public Single FarOffFaceFrontalFaceScore
        {
            get { return _farOffFaceFrontalFaceScore; }
            set { _farOffFaceFrontalFaceScore = value; }
        }

        [DataMember(Name = "far_off_face_left_eye_x")]
        public Int32 FarOffFaceLeftEyeX
        {
            get { return _farOffFaceLeftEyeX; }
            set { _farOffFaceLeftEyeX = value; }
        }

        [DataMember(Name = "far_off_face_right_eye_x")]
        public Int32 FarOffFaceRightEyeX
        {
            get { return _farOffFaceRightEyeX; }
            set { _farOffFaceRightEyeX = value; }
        }

        [DataMember(Name = "far_off_face_roll")]
        public Single FarOffFaceRoll
        {
            get { return _farOffFaceRoll; }
            set { _farOffFaceRoll = value; }
        }

        [DataMember(Name = "far_off_face_score")]
        public Single FarOffFaceScore
        {
            get { return _farOffFaceScore; }
            set { _farOffFaceScore = value; }
        }

        /// <summary>
        /// The LED state is stored as a raw Int32. This class gives none of its values any meaning
        /// and accepts any integer.
        /// </summary>
        [DataMember(Name = "far_off_face_LED_state")]
        public Int32 FarOffFaceLEDState
        {
            get { return _farOffFaceLEDState; }
            set { _farOffFaceLEDState = value; }
        }

        [DataMember(Name = "far_off_face_feature")]
        public String FarOffFaceFeature
        {
            get { return _farOffFaceFeature; }
            set { _farOffFaceFeature = value; }
        }

        /// <summary>
        /// The far_on group follows, with the same ten members as far_off but under the far_on_face
        /// prefix.
        /// </summary>
        [DataMember(Name = "far_on_face")]
        public String FarOnFace
        {
            get { return _farOnFace; }
            set { _farOnFace = value; }
        }

        [DataMember(Name = "far_on_face_eye_width")]
        public Int32 FarOnFaceEyeWidth
        {
            get { return _farOnFaceEyeWidth; }
            set { _farOnFaceEyeWidth = value; }
        }

        [DataMember(Name = "far_on_face_feature_size")]
        public Int64 FarOnFaceFeatureSize
        {
            get { return _farOnFaceFeatureSize; }
            set { _farOnFaceFeatureSize = value; }
        }

        /// <summary>
        /// The key is far_on_face_frontal_score, not far_on_face_frontal_face_score, matching the
        /// pattern of the other groups.
        /// </summary>
        [DataMember(Name = "far_on_face_frontal_score")]
        public Single FarOnFaceFrontalFaceScore
        {
            get { return _farOnFaceFrontalFaceScore; }
            set { _farOnFaceFrontalFaceScore = value; }
        }

        [DataMember(Name = "far_on_face_left_eye_x")]
        public Int32 FarOnFaceLeftEyeX
        {
            get { return _farOnFaceLeftEyeX; }
            set { _farOnFaceLeftEyeX = value; }
        }

        [DataMember(Name = "far_on_face_right_eye_x")]
        public Int32 FarOnFaceRightEyeX
        {
            get { return _farOnFaceRightEyeX; }
            set { _farOnFaceRightEyeX = value; }
        }

        [DataMember(Name = "far_on_face_roll")]
        public Single FarOnFaceRoll
        {
            get { return _farOnFaceRoll; }
            set { _farOnFaceRoll = value; }
        }

        [DataMember(Name = "far_on_face_score")]
        public Single FarOnFaceScore
        {
            get { return _farOnFaceScore; }
            set { _farOnFaceScore = value; }
        }

        /// <summary>
        /// This key uses the same upper-case LED spelling as the other four groups.
        /// </summary>
        [DataMember(Name = "far_on_face_LED_state")]
        public Int32 FarOnFaceLEDState
        {
            get { return _farOnFaceLEDState; }
            set { _farOnFaceLEDState = value; }
        }

        [DataMember(Name = "far_on_face_feature")]
        public String FarOnFaceFeature
        {
            get { return _farOnFaceFeature; }
            set { _farOnFaceFeature = value; }
        }

        /// <summary>
        /// The near_off group follows, with the same ten-member layout under the near_off_face
        /// prefix.
        /// </summary>
        [DataMember(Name = "near_off_face")]
        public String NearOffFace
        {
            get { return _nearOffFace; }
            set { _nearOffFace = value; }
        }

        [DataMember(Name = "near_off_face_eye_width")]
        public Int32 NearOffFaceEyeWidth
        {
            get { return _nearOffFaceEyeWidth; }
            set { _nearOffFaceEyeWidth = value; }
        }

        [DataMember(Name = "near_off_face_feature_size")]
        public Int64 NearOffFaceFeatureSize
        {
            get { return _nearOffFaceFeatureSize; }
            set { _nearOffFaceFeatureSize = value; }
        }

        /// <summary>
        /// Here too the frontal score key omits face, so the property and key names differ in the
        /// same way as elsewhere.
        /// </summary>
        [DataMember(Name = "near_off_face_frontal_score")]
        public Single NearOffFaceFrontalFaceScore
        {
            get { return _nearOffFaceFrontalFaceScore; }
            set { _nearOffFaceFrontalFaceScore = value; }
        }

        [DataMember(Name = "near_off_face_left_eye_x")]
        public Int32 NearOffFaceLeftEyeX
        {
            get { return _nearOffFaceLeftEyeX; }
            set { _nearOffFaceLeftEyeX = value; }
        }

        [DataMember(Name = "near_off_face_right_eye_x")]
        public Int32 NearOffFaceRightEyeX
        {
            get { return _nearOffFaceRightEyeX; }
            set { _nearOffFaceRightEyeX = value; }
        }

        [DataMember(Name = "near_off_face_roll")]
        public Single NearOffFaceRoll
        {
            get { return _nearOffFaceRoll; }
            set { _nearOffFaceRoll = value; }
        }

        /// <summary>
        /// The score is Single, like the frontal score and roll of each group, so values round to
        /// single precision when stored.
        /// </summary>
        [DataMember(Name = "near_off_face_score")]
        public Single NearOffFaceScore
        {
            get { return _nearOffFaceScore; }
            set { _nearOffFaceScore = value; }
        }

        [DataMember(Name = "near_off_face_LED_state")]
        public Int32 NearOffFaceLEDState
        {
            get { return _nearOffFaceLEDState; }
            set { _nearOffFaceLEDState = value; }
        }

        [DataMember(Name = "near_off_face_feature")]
        public String NearOffFaceFeature
        {
            get { return _nearOffFaceFeature; }
            set { _nearOffFaceFeature = value; }
        }

        /// <summary>
        /// The near_on group is the last of the five groups, with the same ten-member layout under
        /// the near_on_face prefix.
        /// </summary>
        [DataMember(Name = "near_on_face")]
        public String NearOnFace
        {
            get { return _nearOnFace; }
            set { _nearOnFace = value; }
        }

        [DataMember(Name = "near_on_face_eye_width")]
        public Int32 NearOnFaceEyeWidth
        {
            get { return _nearOnFaceEyeWidth; }
            set { _nearOnFaceEyeWidth = value; }
        }

        [DataMember(Name = "near_on_face_feature_size")]
        public Int64 NearOnFaceFeatureSize
        {
            get { return _nearOnFaceFeatureSize; }
            set { _nearOnFaceFeatureSize = value; }
        }

        /// <summary>
        /// The frontal score key keeps the same shortened form as the four groups above.
        /// </summary>
        [DataMember(Name = "near_on_face_frontal_score")]
        public Single NearOnFaceFrontalFaceScore
        {
            get { return _nearOnFaceFrontalFaceScore; }
            set { _nearOnFaceFrontalFaceScore = value; }
        }

        [DataMember(Name = "near_on_face_left_eye_x")]
        public Int32 NearOnFaceLeftEyeX
        {
            get { return _nearOnFaceLeftEyeX; }
            set { _nearOnFaceLeftEyeX = value; }
        }

        [DataMember(Name = "near_on_face_right_eye_x")]
        public Int32 NearOnFaceRightEyeX
        {
            get { return _nearOnFaceRightEyeX; }
            set { _nearOnFaceRightEyeX = value; }
        }

        [DataMember(Name = "near_on_face_roll")]
        public Single NearOnFaceRoll
        {
            get { return _nearOnFaceRoll; }
            set { _nearOnFaceRoll = value; }
        }

        [DataMember(Name = "near_on_face_score")]
        public Single NearOnFaceScore
        {
            get { return _nearOnFaceScore; }
            set { _nearOnFaceScore = value; }
        }

        /// <summary>
        /// As in the other groups, an absent near_on_face_LED_state key leaves this at 0.
        /// </summary>
        [DataMember(Name = "near_on_face_LED_state")]
        public Int32 NearOnFaceLEDState
        {
            get { return _nearOnFaceLEDState; }
            set { _nearOnFaceLEDState = value; }
        }

        /// <summary>
        /// No DataMember sets Order, so the data contract serializer writes members in alphabetical
        /// order of their keys, not in declaration order. Adding a member can change where others
        /// appear in the output. Readers that match by key are not affected.
        /// </summary>
        [DataMember(Name = "near_on_face_feature")]
        public String NearOnFaceFeature
        {
            get { return _nearOnFaceFeature; }
            set { _nearOnFaceFeature = value; }
        }
    }
}
