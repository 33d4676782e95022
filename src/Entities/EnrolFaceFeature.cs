/*
 * Wraps a byte array of face feature data for enrolment. The constructor stores the array
 * reference as given, without copying or checking it, so null is accepted.
 */
using System.ServiceModel;

namespace AlraTo.UMXClient.Entities
{
    public class EnrolFaceFeature
    {
        byte[] _faceFeature;

        public EnrolFaceFeature(byte[] faceFeature)
        {
            this.FaceFeature = faceFeature;
        }

        public byte[] FaceFeature
        {
            get
            {
                return _faceFeature;
            }

            set
            {
                _faceFeature = value;
            }
        }
    }
}
