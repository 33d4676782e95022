/*
 * DESCRIBES A PREVIEW REPLY FOR THE DATA CONTRACT SERIALIZER, MAPPING EACH SNAKE_CASE WIRE NAME TO
 * A PROPERTY; NO PROPERTY HAS CHECKS OR LOGIC.
 */
using System.Runtime.Serialization;

namespace AlraTo.UMXClient.Packets
{
    /// <summary>
    /// ONLY MEMBERS MARKED WITH DATAMEMBER ARE READ OR WRITTEN, AND EACH ONE USES THE NAME GIVEN IN
    /// ITS ATTRIBUTE INSTEAD OF THE PROPERTY NAME.
    /// </summary>
    [DataContract]
    internal class PreviewResponse
    {
        /// <summary>
        /// THE EYE AND FACE IMAGES ARRIVE AS STRINGS AND ARE NOT DECODED HERE; A MISSING KEY LEAVES
        /// THE PROPERTY NULL.
        /// </summary>
        [DataMember(Name = "left_eye")]
        public string LeftEye { get; set; }
        [DataMember(Name = "right_eye")]
        public string RightEye { get; set; }
        [DataMember(Name = "face_image")]
        public string FaceImage { get; set; }
        /// <summary>
        /// NONE OF THESE MEMBERS IS MARKED AS REQUIRED, SO A KEY MISSING FROM THE REPLY LEAVES ITS
        /// NUMBER AT 0.
        /// </summary>
        [DataMember(Name = "avg_distance")]
        public int AvgDistance { get; set; }
        [DataMember(Name = "left_boundary")]
        public int LeftBoundary { get; set; }
        [DataMember(Name = "right_boundary")]
        public int RightBoundary { get; set; }
        [DataMember(Name = "left_iris_center_x")]
        public int LeftIrisCenterX { get; set; }
        [DataMember(Name = "right_iris_center_x")]
        public int RightIrisCenterX { get; set; }
        [DataMember(Name = "left_iris_center_y")]
        public int LeftIrisCenterY { get; set; }
        [DataMember(Name = "right_iris_center_y")]
        public int RightIrisCenterY { get; set; }
        [DataMember(Name = "left_eye_center_x")]
        public int LeftEyeCenterX { get; set; }
        [DataMember(Name = "right_eye_center_x")]
        public int RightEyeCenterX { get; set; }
        [DataMember(Name = "left_eye_center_y")]
        public int LeftEyeCenterY { get; set; }
        [DataMember(Name = "right_eye_center_y")]
        public int RightEyeCenterY { get; set; }
        [DataMember(Name = "left_iris_radius")]
        public int LeftIrisRadius { get; set; }
        [DataMember(Name = "right_iris_radius")]
        public int RightIrisRadius { get; set; }
        [DataMember(Name = "left_distance")]
        public int LeftDistance { get; set; }
        [DataMember(Name = "right_distance")]
        public int RightDistance { get; set; }
        /// <summary>
        /// MESSAGE IS AN INTEGER CODE, NOT TEXT.
        /// </summary>
        [DataMember(Name = "message")]
        public int Message { get; set; }
        /// <summary>
        /// A MISSING SWITCH_FLAG KEY LEAVES THIS FALSE.
        /// </summary>
        [DataMember(Name = "switch_flag")]
        public bool SwitchFlag { get; set; }
    }
}
