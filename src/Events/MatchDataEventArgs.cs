using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using AlraTo.UMXClient.Entities;

namespace AlraTo.UMXClient.Events
{
    /// <summary>
    /// Public match result, with the same fields as the internal match data.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    public class MatchDataEventArgs
    {
        #region Properties

        /// <summary>
        /// Whether the match operation finished; the other properties are only meaningful when this
        /// is true.
        /// </summary>
        public bool Completed { get; set; }

        // Match result
        public string EncounterId { get; set; }

        /// <summary>
        /// Time the match result was produced.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Serial number of the device that reported the match.
        /// </summary>
        public string SerialNumber { get; set; }

        public string UUID { get; set; }

        /// <summary>
        /// Log entry number for this match.
        /// </summary>
        public int LogId { get; set; }

        // Analytics
        /// <summary>
        /// The left eye bitmap image in 640 x 480 (width x height) pixels.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "System.Int32", Justification = "LeftEye is left eye")]
        public Image LeftEye { get; set; }

        /// <summary>
        /// The left eye bitmap image in 640 x 480 (width x height) pixels.
        /// </summary>
        public byte[] LeftEye8bitBmpByteArray { get; set; }

        /// <summary>
        /// The quality metrics for the left eye image.
        /// </summary>
        public ImageQualityMetrics LeftEyeImageQualityMetrics { get; set; }

        /// <summary>
        /// The right eye bitmap image in 640 x 480 (width x height) pixels.
        /// </summary>
        public Image RightEye { get; set; }

        /// <summary>
        /// The right eye bitmap image in 640 x 480 (width x height) pixels.
        /// </summary>
        public byte[] RightEye8bitBmpByteArray { get; set; }

        /// <summary>
        /// The quality metrics for the right eye image.
        /// </summary>
        public ImageQualityMetrics RightEyeImageQualityMetrics { get; set; }

        /// <summary>
        /// The iris template for the subject.
        /// </summary>
        public IrisTemplate IrisTemplate { get; set; }

        //
        // Vision API
        //

        public Image IrisOffFace { get; set; }

        /// <summary>
        /// The face captures come in two encodings: the off-face images are stored as 24-bit
        /// bitmaps, the on-face ones as 8-bit.
        /// </summary>
        public byte[] IrisOffFace24bitBmpByteArray { get; set; }

        /// <summary>
        /// Feature info and features are kept per capture, so each face image has its own pair.
        /// </summary>
        public FaceFeatureInfo IrisOffFaceFeatureInfo { get; set; }

        public FaceFeature IrisOffFaceFeature { get; set; }

        public Image FarOffFace { get; set; }

        public byte[] FarOffFace24bitBmpByteArray { get; set; }

        public FaceFeatureInfo FarOffFaceFeatureInfo { get; set; }

        public FaceFeature FarOffFaceFeature { get; set; }

        public Image FarOnFace { get; set; }

        /// <summary>
        /// Stored as an 8-bit bitmap, unlike the 24-bit off-face captures.
        /// </summary>
        public byte[] FarOnFace8bitBmpByteArray { get; set; }

        public FaceFeatureInfo FarOnFaceFeatureInfo { get; set; }

        public FaceFeature FarOnFaceFeature { get; set; }

        public Image NearOffFace { get; set; }

        /// <summary>
        /// Near and far captures follow the same pattern: off-face is 24-bit, on-face is 8-bit.
        /// </summary>
        public byte[] NearOffFace24bitBmpByteArray { get; set; }

        public FaceFeatureInfo NearOffFaceFeatureInfo { get; set; }

        public FaceFeature NearOffFaceFeature { get; set; }

        public Image NearOnFace { get; set; }

        /// <summary>
        /// Stored as an 8-bit bitmap.
        /// </summary>
        public byte[] NearOnFace8bitBmpByteArray { get; set; }

        public FaceFeatureInfo NearOnFaceFeatureInfo { get; set; }

        public FaceFeature NearOnFaceFeature { get; set; }

        #endregion
    }
}
