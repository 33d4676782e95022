/*
 * Carries the result of one face and iris capture: a face image, an image per eye and left/right
 * measurements. The measurements cover boundaries, iris centres and radii, eye centres and
 * distances, plus an average distance, an int message and a switch flag. The members here only
 * store and return values, with no validation or derivation.
 */
using System.ServiceModel;
using System.Drawing;

namespace AlraTo.UMXClient.Entities
{
    public partial class FaceIrisCapture
    {
        /// <summary>
        /// Image references are kept without cloning. Image is IDisposable, so whoever owns a
        /// capture has to settle who disposes these three images.
        /// </summary>
        System.Drawing.Image _leftEye;
        System.Drawing.Image _rightEye;
        System.Drawing.Image _faceImage;
        /// <summary>
        /// CameraEyePosition has fields with the same names (AvgDistance and the left and right eye
        /// centres), but no code here converts between the two types.
        /// </summary>
        int _avgDistance;
        /// <summary>
        /// Boundaries are plain ints with no ordering enforced, so LeftBoundary is not required to
        /// be less than RightBoundary.
        /// </summary>
        int _leftBoundary;
        int _rightBoundary;
        /// <summary>
        /// Iris centres and eye centres are separate coordinate sets, and nothing ties an iris
        /// centre to its eye centre or to its radius.
        /// </summary>
        int _leftIrisCenterX;
        int _rightIrisCenterX;
        int _leftIrisCenterY;
        int _rightIrisCenterY;
        int _leftEyeCenterX;
        int _rightEyeCenterX;
        int _leftEyeCenterY;
        int _rightEyeCenterY;
        /// <summary>
        /// Radii are not checked, so zero or negative values are kept as given.
        /// </summary>
        int _leftIrisRadius;
        int _rightIrisRadius;
        /// <summary>
        /// Left and right distances are stored separately from AvgDistance and are not averaged
        /// into it here.
        /// </summary>
        int _leftDistance;
        int _rightDistance;
        /// <summary>
        /// An int code, not text, and this class gives no meaning to its values.
        /// </summary>
        int _message;
        /// <summary>
        /// Defaults to false until set, and nothing in this class reads it.
        /// </summary>
        bool _switchFlag;

        /// <summary>
        /// The getter returns the same Image object the setter received, so drawing on it or
        /// disposing it affects every holder of that reference.
        /// </summary>
        public Image LeftEye
        {
            get
            {
                return _leftEye;
            }

            set
            {
                _leftEye = value;
            }
        }

        public Image RightEye
        {
            get
            {
                return _rightEye;
            }

            set
            {
                _rightEye = value;
            }
        }

        public Image FaceImage
        {
            get
            {
                return _faceImage;
            }

            set
            {
                _faceImage = value;
            }
        }

        public int AvgDistance
        {
            get
            {
                return _avgDistance;
            }

            set
            {
                _avgDistance = value;
            }
        }

        public int LeftBoundary
        {
            get
            {
                return _leftBoundary;
            }

            set
            {
                _leftBoundary = value;
            }
        }

        public int RightBoundary
        {
            get
            {
                return _rightBoundary;
            }

            set
            {
                _rightBoundary = value;
            }
        }

        public int LeftIrisCenterX
        {
            get
            {
                return _leftIrisCenterX;
            }

            set
            {
                _leftIrisCenterX = value;
            }
        }

        public int RightIrisCenterX
        {
            get
            {
                return _rightIrisCenterX;
            }

            set
            {
                _rightIrisCenterX = value;
            }
        }

        public int LeftIrisCenterY
        {
            get
            {
                return _leftIrisCenterY;
            }

            set
            {
                _leftIrisCenterY = value;
            }
        }

        public int RightIrisCenterY
        {
            get
            {
                return _rightIrisCenterY;
            }

            set
            {
                _rightIrisCenterY = value;
            }
        }

        public int LeftEyeCenterX
        {
            get
            {
                return _leftEyeCenterX;
            }

            set
            {
                _leftEyeCenterX = value;
            }
        }

        public int RightEyeCenterX
        {
            get
            {
                return _rightEyeCenterX;
            }

            set
            {
                _rightEyeCenterX = value;
            }
        }

        public int LeftEyeCenterY
        {
            get
            {
                return _leftEyeCenterY;
            }

            set
            {
                _leftEyeCenterY = value;
            }
        }

        public int RightEyeCenterY
        {
            get
            {
                return _rightEyeCenterY;
            }

            set
            {
                _rightEyeCenterY = value;
            }
        }

        public int LeftIrisRadius
        {
            get
            {
                return _leftIrisRadius;
            }

            set
            {
                _leftIrisRadius = value;
            }
        }

        public int RightIrisRadius
        {
            get
            {
                return _rightIrisRadius;
            }

            set
            {
                _rightIrisRadius = value;
            }
        }

        public int LeftDistance
        {
            get
            {
                return _leftDistance;
            }

            set
            {
                _leftDistance = value;
            }
        }

        public int RightDistance
        {
            get
            {
                return _rightDistance;
            }

            set
            {
                _rightDistance = value;
            }
        }

        public int Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
            }
        }

        public bool SwitchFlag
        {
            get
            {
                return _switchFlag;
            }

            set
            {
                _switchFlag = value;
            }
        }
    }
}
