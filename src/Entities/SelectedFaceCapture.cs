using System.ServiceModel;
using System.Drawing;

namespace AlraTo.UMXClient.Entities
{
    /// <summary>
    /// The face images picked from a capture, plus a raw byte copy of the non-infrared image.
    /// </summary>
    public class SelectedFaceCapture
    {

        //faceOff	Face image without infrared of face capture (half scale)
        System.Drawing.Image _faceOff;

        /// <summary>
        /// Kept apart from FaceOff and never derived from it here; the two are set independently.
        /// </summary>
        byte[] _faceOff24bitBmpByteArray;

        //faceOn	Face image with infrared of face capture (half scale)
        System.Drawing.Image _faceOn;

        public Image FaceOff
        {
            get
            {
                return _faceOff;
            }

            set
            {
                _faceOff = value;
            }
        }

        public byte[] FaceOff24bitBmpByteArray
        {
            get
            {
                return _faceOff24bitBmpByteArray;
            }

            set
            {
                _faceOff24bitBmpByteArray = value;
            }
        }

        public Image FaceOn
        {
            get
            {
                return _faceOn;
            }

            set
            {
                _faceOn = value;
            }
        }
    }
}
