/*
 * Carries one FaceIrisCapture as the payload of a preview-image event.
 */
using AlraTo.UMXClient.Entities;

namespace AlraTo.UMXClient.Events
{
    /// <summary>
    /// 取像頭截圖取得的影像
    /// </summary>
    public class PreviewImageEventArgs
    {
        public FaceIrisCapture FaceIrisCapture { set; get; }
    }
}
