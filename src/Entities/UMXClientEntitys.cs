/*
 * Holds the outcome of one camera capture: a PreviewImageResult code plus optional face, left iris
 * and right iris images, filled in by whoever takes the capture.
 */
using System.ServiceModel;

using System.Drawing;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Entities
{
    /// <summary>
    /// 取像頭截圖取得的結果
    /// </summary>
    public enum PreviewImageResult
    {
        Success,
        CameraOpenFail,
        FaceNotFound,
        QualityLow,
        TakeCaptureFail,
        TakeLeftIrisPreviewFail,
        TakeRightIrisPreviewFail,
        TakeCaptureCancel
    }

    /// <summary>
    /// 臉部虹膜影像結構
    /// </summary>
    public partial class FaceIrisCapture
    {

        /// <summary>
        /// Success is the enum's zero value, so a newly constructed FaceIrisCapture reports Success
        /// until Result is set.
        /// </summary>
        public PreviewImageResult Result { get; set; }
        public Image FaceImg { get; set; }
        public Image LeftIrisImg { get; set; }
        public Image RightIrisImg { get; set; }

        public FaceIrisCapture()
        {

        }
    }
}
