/*
 * Describes one detected face as a mutable record: an identifier and sub id, eye positions and
 * width, roll, several scores, an LED state, the feature size and an attached EnrolFaceFeature. No
 * property validates or derives anything, so each value is exactly what was last assigned, and
 * unset values keep defaults of null or zero.
 */
using System.ServiceModel;

namespace AlraTo.UMXClient.Entities
{
    public class Face
    {
        string _faceUID;
        int _subId;
        int _faceEyeWidth;
        /// <summary>
        /// The only long field among these numbers. It is not computed from
        /// EnrolFaceFeature.FaceFeature, so the two are set independently and can disagree.
        /// </summary>
        long _faceFeatureSize;
        float _faceFrontalScore;
        /// <summary>
        /// Only the X coordinates of the eyes are kept here, unlike FaceIrisCapture, which also
        /// holds Y values.
        /// </summary>
        int _faceLeftEyeX;
        int _faceRightEyeX;
        float _faceRoll;
        float _faceScore;
        /// <summary>
        /// Stored as a plain int code, and this class defines no meaning for its values.
        /// </summary>
        int _faceLEDState;
        /// <summary>
        /// Holds a reference to the feature object, not a copy of its bytes. It is null until
        /// assigned, and the same object may be shared with other holders.
        /// </summary>
        EnrolFaceFeature _enrolFaceFeature;

        public string FaceUID
        {
            get
            {
                return _faceUID;
            }

            set
            {
                _faceUID = value;
            }
        }

        public int SubId
        {
            get
            {
                return _subId;
            }

            set
            {
                _subId = value;
            }
        }

        public int FaceEyeWidth 
        { 
            get 
            { 
                return _faceEyeWidth;
            } 
                
            set 
            { 
                _faceEyeWidth = value;
            } 
        }

        public long FaceFeatureSize
        {
            get
            {
                return _faceFeatureSize;
            }

            set
            {
                _faceFeatureSize = value;
            }
        }

        public float FaceFrontalScore
        {
            get
            {
                return _faceFrontalScore;
            }

            set
            {
                _faceFrontalScore = value;
            }
        }

        public int FaceLeftEyeX
        {
            get
            {
                return _faceLeftEyeX;
            }

            set
            {
                _faceLeftEyeX = value;
            }
        }

        public int FaceRightEyeX
        {
            get
            {
                return _faceRightEyeX;
            }

            set
            {
                _faceRightEyeX = value;
            }
        }

        public float FaceRoll
        {
            get
            {
                return _faceRoll;
            }

            set
            {
                _faceRoll = value;
            }
        }

        public float FaceScore
        {
            get
            {
                return _faceScore;
            }

            set
            {
                _faceScore = value;
            }
        }

        public int FaceLEDState
        {
            get
            {
                return _faceLEDState;
            }

            set
            {
                _faceLEDState = value;
            }
        }

        public EnrolFaceFeature EnrolFaceFeature
        {
            get
            {
                return _enrolFaceFeature;
            }

            set
            {
                _enrolFaceFeature = value;
            }
        }
    }
}
