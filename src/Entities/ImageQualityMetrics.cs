/*
 * Bundles three quality readings for an iris image: usable iris area, a quality score and a pass
 * flag, all set together by the constructor.
 */
using System.ServiceModel;

namespace AlraTo.UMXClient.Entities
{
    public class ImageQualityMetrics
    {
        double _usableIrisArea;
        double _qualityScore;
        bool _qualityOk;

        /// <summary>
        /// QualityOk is stored as passed, not derived from the two numbers, so it can disagree with
        /// the score or area. No range is enforced on either double.
        /// </summary>
        public ImageQualityMetrics(double usableIrisArea, double qualityScore, bool qualityOk)
        {
            UsableIrisArea = usableIrisArea;
            QualityScore = qualityScore;
            QualityOk = qualityOk;
        }

        public double UsableIrisArea {
            get
            {
                return _usableIrisArea;
            }

            set
            {
                _usableIrisArea = value;
            }
        }

        public double QualityScore {
            get
            {
                return _qualityScore;
            }

            set
            {
                _qualityScore = value;
            }
        }

        public bool QualityOk {
            get
            {
                    return _qualityOk;
            }

            set
            {
                _qualityOk = value;
            }
        }
    }
}
