/*
 * Runs a polling loop on a BackgroundWorker thread that, on every tenth 10 ms tick, fetches the
 * camera preview and then the stored biometric records from the terminal through the two
 * operations objects given to the constructor. A preview with at least one image is turned into a
 * FaceIrisCapture and raised through PreviewImageEvent. The first biometric record ends the loop:
 * it is converted into a CaptureCompletedEventArgs, kept for the caller, and the worker result is
 * set to true. Running out of time raises TimeOutEvent and sets the result to false, while
 * cancellation sets false plus Cancel. The _imageData, _rawData and _verticalFlip flags are read
 * at each conversion, so a change during a run affects only later conversions.
 */
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Events;
using AlraTo.UMXClient.Operations;
using AlraTo.UMXClient.Packets;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;

namespace AlraTo.UMXClient
{
    /// <summary>
    /// Background worker that polls the camera preview and the biometric data until a capture
    /// record arrives, the wait time passes, or cancellation is requested.
    /// </summary>
    class CaptureThread : BackgroundWorker
    {
        /// <summary>
        /// Raised synchronously on the worker thread each time a poll finds a preview image, so a
        /// handler that touches UI controls has to marshal to its own thread, and a slow handler
        /// delays the next poll and the time-out check.
        /// </summary>
        internal delegate void PreviewImageEventHandler(PreviewImageEventArgs previewImageEventArgs);
        /// <summary>
        /// Raised only on the time-out path, just before DoWork returns; success and cancellation
        /// do not raise it.
        /// </summary>
        internal delegate void TimeOutEventHandler();
        internal event PreviewImageEventHandler PreviewImageEvent;
        internal event TimeOutEventHandler TimeOutEvent;

        /// <summary>
        /// Set by Client before each start.
        /// </summary>
        internal CameraOperations _cameraOperations;
        /// <summary>
        /// When false, every image byte array is null, but templates and face features go through
        /// FromBase64 directly and are still decoded.
        /// </summary>
        internal bool _rawData = true;
        /// <summary>
        /// Applies only to decoded Image objects; the raw byte arrays keep the orientation they
        /// were received in.
        /// </summary>
        internal bool _verticalFlip = false;
        /// <summary>
        /// When false, every Image in previews and capture records is null and no image decoding
        /// happens at all.
        /// </summary>
        internal bool _imageData = true;

        BiometricOperations _biometricOperations;
        DeviceInfoOperations _deviceInfoOperations;
        /// <summary>
        /// Assigned only on the success path of DoWork; callers read it through the
        /// CaptureCompletedEventArgs property once the worker has completed.
        /// </summary>
        CaptureCompletedEventArgs _captureCompletedEventArgs = null;

        internal CaptureThread(BiometricOperations biometricOperations, DeviceInfoOperations deviceInfoOperations)
        {
            _biometricOperations = biometricOperations;
            _deviceInfoOperations = deviceInfoOperations;
            // DoWork is wired once here, so the same instance can be started again with
            // RunWorkerAsync after a run has completed.
            DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
        }

        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The cast below is an unboxing, so a boxed int or float throws InvalidCastException,
            // which BackgroundWorker reports as the completion Error.
            BackgroundWorker worker = sender as BackgroundWorker;
            // RunWorkerAsync must be given a boxed double of seconds, as for CardThread.
            TimeSpan waitTime = TimeSpan.FromSeconds((double)e.Argument);
            // The stopwatch starts only after the argument is read, and the time spent in terminal
            // calls and event handlers counts against the wait.
            Stopwatch sw = Stopwatch.StartNew();
            // Together with pollTicks this gives one terminal poll every ten iterations of the
            // loop.
            Int32 sleepTime = 10;
            // The camera is asked about every 100 ms.
            Int32 pollTicks = 100 / sleepTime;

            // Cancellation is tested only at the top of each iteration, so a CancelAsync issued
            // during a terminal call or a handler takes effect only after that call returns.
            while (!worker.CancellationPending)
            {
                // Pre-decrement trace: pollTicks starts at 10 and reaches 0 on the tenth
                // iteration. The first poll therefore comes after nine sleeps (about 90 ms), so a
                // wait shorter than that ends before any poll is made.
                if (--pollTicks == 0)
                {
                    // Resetting inside the branch keeps the cadence at one poll per ten
                    // iterations.
                    pollTicks = 100 / sleepTime;

                    // A null result, as returned after a handled exception, simply skips the
                    // preview event for this poll.
                    PreviewResponse preview = _deviceInfoOperations.GetPreviewData();
                    // A preview whose three images are all null or empty raises no event, even
                    // when its distance and centre fields are filled.
                    if (preview != null && (!String.IsNullOrEmpty(preview.LeftEye) || !String.IsNullOrEmpty(preview.RightEye) || !String.IsNullOrEmpty(preview.FaceImage)))
                    {
                        PreviewImageEventArgs previewImageEventArgs = new PreviewImageEventArgs();
                        previewImageEventArgs.FaceIrisCapture = CreateFaceIrisCapture(preview);
                        if (PreviewImageEvent != null) PreviewImageEvent(previewImageEventArgs);
                    }

                    // The preview is fetched before the biometric data, so the last preview is
                    // still delivered on the poll that finds the capture.
                    CommonCollectionResponse<BiometricData> biometricDatas = _biometricOperations.GetBiometricData();
                    // Only the first record is reported.
                    if (biometricDatas != null && biometricDatas.Items != null && biometricDatas.Items.Length > 0)
                    {
                        // An exception during conversion, such as bad Base64 or a timestamp
                        // DateTime.Parse rejects, escapes DoWork before Result is set and reaches
                        // the completion handler as Error.
                        _captureCompletedEventArgs = CreateCaptureCompletedEventArgs(biometricDatas.Items[0]);
                        e.Result = true;
                        // Returning here skips both the sleep and the time-out test, so a record
                        // found on the last poll still counts as a success.
                        return;
                    }
                }

                Thread.Sleep(sleepTime);

                // The time-out is tested after every sleep, not only on poll iterations, so the
                // loop ends shortly after waitTime passes, apart from any time spent in terminal
                // calls.
                if (sw.Elapsed > waitTime)
                {
                    // Cancel stays false here, so the completion handler sees Cancelled false and
                    // a Result of false, which tells a time-out apart from a cancel.
                    e.Result = false;
                    // Raised on the worker thread; the handler may stop the camera.
                    if (TimeOutEvent != null) TimeOutEvent();
                    return;
                }
            }

            e.Result = false;
            // A completion marked Cancelled throws InvalidOperationException when its Result is
            // read, so handlers must test Cancelled first.
            e.Cancel = true;
        }

        private FaceIrisCapture CreateFaceIrisCapture(PreviewResponse preview)
        {
            // Only the three images are decoded; every other field is copied as received. Result
            // is always Success because this is called only for a preview with at least one image.
            FaceIrisCapture faceIrisCapture = new FaceIrisCapture();

            faceIrisCapture.LeftEye = CreateImage(preview.LeftEye);
            faceIrisCapture.RightEye = CreateImage(preview.RightEye);
            faceIrisCapture.FaceImage = CreateImage(preview.FaceImage);
            faceIrisCapture.AvgDistance = preview.AvgDistance;
            faceIrisCapture.LeftBoundary = preview.LeftBoundary;
            faceIrisCapture.RightBoundary = preview.RightBoundary;
            faceIrisCapture.LeftIrisCenterX = preview.LeftIrisCenterX;
            faceIrisCapture.RightIrisCenterX = preview.RightIrisCenterX;
            faceIrisCapture.LeftIrisCenterY = preview.LeftIrisCenterY;
            faceIrisCapture.RightIrisCenterY = preview.RightIrisCenterY;
            faceIrisCapture.LeftEyeCenterX = preview.LeftEyeCenterX;
            faceIrisCapture.RightEyeCenterX = preview.RightEyeCenterX;
            faceIrisCapture.LeftEyeCenterY = preview.LeftEyeCenterY;
            faceIrisCapture.RightEyeCenterY = preview.RightEyeCenterY;
            faceIrisCapture.LeftIrisRadius = preview.LeftIrisRadius;
            faceIrisCapture.RightIrisRadius = preview.RightIrisRadius;
            faceIrisCapture.LeftDistance = preview.LeftDistance;
            faceIrisCapture.RightDistance = preview.RightDistance;
            faceIrisCapture.Message = preview.Message;
            faceIrisCapture.SwitchFlag = preview.SwitchFlag;
            faceIrisCapture.Result = PreviewImageResult.Success;

            return faceIrisCapture;
        }

        private CaptureCompletedEventArgs CreateCaptureCompletedEventArgs(BiometricData data)
        {
            CaptureCompletedEventArgs args = new CaptureCompletedEventArgs();

            args.Completed = true;
            args.EncounterId = data.EncounterId;
            // DateTime.Parse uses the current culture and throws on text it cannot read, which
            // aborts the whole conversion.
            args.Timestamp = DateTime.Parse(data.Timestamp);
            args.SerialNumber = data.SerialNumber;

            // Each image slot decodes the same Base64 text twice when both flags are on: once into
            // an Image, subject to _imageData and _verticalFlip, and once into raw bytes, subject
            // to _rawData.
            args.LeftEye = CreateImage(data.LeftEye);
            args.LeftEye8bitBmpByteArray = CreateByteArray(data.LeftEye);
            args.LeftEyeImageQualityMetrics = new ImageQualityMetrics(data.LeftEyeUsableIrisArea, data.LeftEyeQualityScore, data.LeftEyeQualityOk);
            args.LeftEyeDuplicateUUID = data.LeftEyeDuplicateUUID;

            args.RightEye = CreateImage(data.RightEye);
            args.RightEye8bitBmpByteArray = CreateByteArray(data.RightEye);
            args.RightEyeImageQualityMetrics = new ImageQualityMetrics(data.RightEyeUsableIrisArea, data.RightEyeQualityScore, data.RightEyeQualityOk);
            args.RightEyeDuplicateUUID = data.RightEyeDuplicateUUID;

            // A missing eye template gives a null array inside a non-null EnrolTemplate.
            args.EnrolTemplate = new EnrolTemplate(FromBase64(data.LeftEyeEnrolTemplate), FromBase64(data.RightEyeEnrolTemplate));

            args.IrisOffFace = CreateImage(data.IrisOffFace);
            args.IrisOffFace24bitBmpByteArray = CreateByteArray(data.IrisOffFace);

            args.FarOffFace = CreateImage(data.FarOffFace);
            args.FarOffFace24bitBmpByteArray = CreateByteArray(data.FarOffFace);
            args.FarOffFaceFeatureInfo = new FaceFeatureInfo(data.FarOffFaceEyeWidth, data.FarOffFaceFeatureSize, data.FarOffFaceFrontalFaceScore, data.FarOffFaceLeftEyeX, data.FarOffFaceRightEyeX, data.FarOffFaceRoll, data.FarOffFaceScore, data.FarOffFaceLEDState);
            args.EnrolFarOffFaceFeature = new EnrolFaceFeature(FromBase64(data.FarOffFaceFeature));
            args.FarOffFaceDuplicateUUID = data.FarOffFaceDuplicateUUID;

            args.FarOnFace = CreateImage(data.FarOnFace);
            args.FarOnFace8bitBmpByteArray = CreateByteArray(data.FarOnFace);
            args.FarOnFaceFeatureInfo = new FaceFeatureInfo(data.FarOnFaceEyeWidth, data.FarOnFaceFeatureSize, data.FarOnFaceFrontalFaceScore, data.FarOnFaceLeftEyeX, data.FarOnFaceRightEyeX, data.FarOnFaceRoll, data.FarOnFaceScore, data.FarOnFaceLEDState);
            args.EnrolFarOnFaceFeature = new EnrolFaceFeature(FromBase64(data.FarOnFaceFeature));
            args.FarOnFaceDuplicateUUID = data.FarOnFaceDuplicateUUID;

            args.NearOffFace = CreateImage(data.NearOffFace);
            args.NearOffFace24bitBmpByteArray = CreateByteArray(data.NearOffFace);
            args.NearOffFaceFeatureInfo = new FaceFeatureInfo(data.NearOffFaceEyeWidth, data.NearOffFaceFeatureSize, data.NearOffFaceFrontalFaceScore, data.NearOffFaceLeftEyeX, data.NearOffFaceRightEyeX, data.NearOffFaceRoll, data.NearOffFaceScore, data.NearOffFaceLEDState);
            args.EnrolNearOffFaceFeature = new EnrolFaceFeature(FromBase64(data.NearOffFaceFeature));
            args.NearOffFaceDuplicateUUID = data.NearOffFaceDuplicateUUID;

            args.NearOnFace = CreateImage(data.NearOnFace);
            args.NearOnFace8bitBmpByteArray = CreateByteArray(data.NearOnFace);
            args.NearOnFaceFeatureInfo = new FaceFeatureInfo(data.NearOnFaceEyeWidth, data.NearOnFaceFeatureSize, data.NearOnFaceFrontalFaceScore, data.NearOnFaceLeftEyeX, data.NearOnFaceRightEyeX, data.NearOnFaceRoll, data.NearOnFaceScore, data.NearOnFaceLEDState);
            args.EnrolNearOnFaceFeature = new EnrolFaceFeature(FromBase64(data.NearOnFaceFeature));
            args.NearOnFaceDuplicateUUID = data.NearOnFaceDuplicateUUID;

            args.ErrorMessage = data.ErrorMessage;
            args.RecordVersion = data.RecordVersion;

            return args;
        }

        /// <summary>
        /// Decodes a Base64 image, flipped vertically when asked; null when ImageData is off or the
        /// image is missing.
        /// </summary>
        private Image CreateImage(string imageAsBase64)
        {
            if (!_imageData || String.IsNullOrEmpty(imageAsBase64)) return null;

            // The MemoryStream is left open because an Image from Image.FromStream needs its
            // stream for as long as the Image lives. Invalid Base64 throws FormatException, and
            // bytes that are not a readable image throw ArgumentException.
            Image image = Image.FromStream(new MemoryStream(Convert.FromBase64String(imageAsBase64)));
            // The flip changes this Image in place; the byte arrays built from the same text are
            // unaffected.
            if (_verticalFlip) image.RotateFlip(RotateFlipType.RotateNoneFlipY);
            return image;
        }

        /// <summary>
        /// The raw bytes of a Base64 image; null when RawData is off or the image is missing.
        /// </summary>
        private byte[] CreateByteArray(string imageAsBase64)
        {
            // The empty case is left to FromBase64, which maps both null and empty text to null.
            if (!_rawData) return null;

            return FromBase64(imageAsBase64);
        }

        private static byte[] FromBase64(string text)
        {
            // Null and "" both give null rather than an empty array.
            return String.IsNullOrEmpty(text) ? null : Convert.FromBase64String(text);
        }

        /// <summary>
        /// Holds the capture record after a successful capture, and null until then.
        /// </summary>
        internal CaptureCompletedEventArgs CaptureCompletedEventArgs
        {
            get
            {
                return _captureCompletedEventArgs;
            }
        }
    }
}
