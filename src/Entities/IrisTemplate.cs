/*
 * Pairs left and right eye template byte arrays. Its shape matches EnrolTemplate, but they are
 * separate types with no conversion between them here.
 */
namespace AlraTo.UMXClient.Entities
{
    public class IrisTemplate
    {
        byte[] _leftEyeTemplate;
        byte[] _rightEyeTemplate;
        
        /// <summary>
        /// Arrays are kept by reference with no null or length checks, so either eye's template may
        /// be missing.
        /// </summary>
        public IrisTemplate(byte[] leftEyeTemplate,byte[] rightEyeTemplate)
        {
            LeftEyeTemplate = leftEyeTemplate;
            RightEyeTemplate = rightEyeTemplate;
        }

        public byte[] LeftEyeTemplate
        {
            get
            {
                return _leftEyeTemplate;
            }

            set
            {
                _leftEyeTemplate = value;
            }
        }

        public byte[] RightEyeTemplate
        {
            get
            {
                return _rightEyeTemplate;
            }

            set
            {
                _rightEyeTemplate = value;
            }
        }
    }
}
