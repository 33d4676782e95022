/*
 * Holds the left and right eye template byte arrays for enrolment as a pair, both set by the
 * constructor.
 */
namespace AlraTo.UMXClient.Entities
{
    public class EnrolTemplate
    {
        byte[] _leftEyeTemplate;
        byte[] _rightEyeTemplate;

        /// <summary>
        /// Both arrays are stored by reference without checks, so either may be null, and later
        /// changes to a caller's array show through the properties.
        /// </summary>
        public EnrolTemplate(byte[] leftEyeTemplate, byte[] rightEyeTemplate)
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
