/*
 * Wraps a face feature byte array in a single property. The constructor stores the given reference
 * as is, with no copy and no null check.
 */
using System.ServiceModel;

namespace AlraTo.UMXClient.Entities
{
    public class FaceFeature
    {
        byte[] _faceFeatureByteArray;

        public FaceFeature(byte[] faceFeature)
        {
            FaceFeatureByte = faceFeature;
        }

        public byte[] FaceFeatureByte
        {
            get
            {
                return _faceFeatureByteArray;
            }

            set
            {
                _faceFeatureByteArray = value;
            }
        }
    }
}
