/*
 * Carries eight values as one object. The constructor takes all of them at once, and each property
 * reads or writes its own private field with no checks or conversion. There is no parameterless
 * constructor, so every instance starts with all eight values supplied, and the setters let any of
 * them change afterwards.
 */
namespace AlraTo.UMXClient.Entities
{
    public class FaceFeatureInfo
    {
        int m_eyeWidth;
        long m_featureSize;
        float m_frontalFaceScore;
        int m_leftEyeX;
        int m_rightEyeX;
        float m_roll;
        float m_score;
        int m_ledState;

        /// <summary>
        /// Assigns through the properties rather than the fields, so any logic placed in a setter
        /// also runs here. Arguments are stored as given, with no range checks.
        /// </summary>
        public FaceFeatureInfo(int eyeWidth, long featureSize, float frontalFaceScore, int leftEyeX, int rightEyeX, float roll, float score, int ledState)
        {
            EyeWidth = eyeWidth;
            FeatureSize = featureSize;
            FrontalFaceScore = frontalFaceScore;
            LeftEyeX = leftEyeX;
            RightEyeX = rightEyeX;
            Roll = roll;
            Score = score;
            LEDState = ledState;
        }

        public int EyeWidth
        {
            get { return m_eyeWidth; }
            set { m_eyeWidth = value; }
        }

        public long FeatureSize
        {
            get { return m_featureSize; }
            set { m_featureSize = value; }
        }

        public float FrontalFaceScore
        {
            get { return m_frontalFaceScore; }
            set { m_frontalFaceScore = value; }
        }

        public int LeftEyeX
        {
            get { return m_leftEyeX; }
            set { m_leftEyeX = value; }
        }

        public int RightEyeX
        {
            get { return m_rightEyeX; }
            set { m_rightEyeX = value; }
        }

        public float Roll
        {
            get { return m_roll; }
            set { m_roll = value; }
        }

        public float Score
        {
            get { return m_score; }
            set { m_score = value; }
        }

        public int LEDState
        {
            get { return m_ledState; }
            set { m_ledState = value; }
        }
    }
}
