/*
 * Exercises the client's capture, card-reading, file and firmware-upload calls against the test
 * terminal. Each test subscribes its event handlers first and then connects. Where a call needs
 * it, the test switches to Slave mode, because capture and card reads throw
 * InvalidCaptureModeException before that. Results arrive through events, so tests poll with
 * WaitUntil on fields the handlers set, and they reset those fields before running a second time.
 * Device state is checked either through the client's load calls or by reading files and firmware
 * straight from the terminal.
 */
using System;
using System.IO;
using System.Linq;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Events;
using Xunit;

namespace AlraTo.UMXClient.Tests
{
    /// <summary>
    /// Capture, card reading, images and files, firmware upload.
    /// </summary>
    public class CaptureTests : TerminalTest
    {
        [Fact]
        public void CaptureRaisesPreviewThenCompletedWithTheDerivedTemplate()
        {
            // The handlers only store their arguments. The asserts run after WaitUntil sees the
            // completion event, and by then the preview must already have been raised.
            PreviewImageEventArgs preview = null;
            CaptureCompletedEventArgs completed = null;
            _client.PreviewImage += args => preview = args;
            _client.CaptureCompleted += args => completed = args;
            // The camera images are written before connecting. The completed event later returns
            // left_eye.bmp byte for byte.
            WriteCameraImages();
            Assert.True(Connect());
            // The default mode after Connect rejects capture. StartCapture works only after the
            // switch to Slave.
            Assert.Throws<InvalidCaptureModeException>(() => _client.StartCapture(5));
            _client.SetMode(Client.UMXMode.Slave);

            _client.StartCapture(5);
            WaitUntil(() => completed != null);

            Assert.Equal(PreviewImageResult.Success, preview.FaceIrisCapture.Result);
            Assert.Equal(16, preview.FaceIrisCapture.LeftEye.Width);
            Assert.NotNull(preview.FaceIrisCapture.FaceImage);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_cameraFolder, "left_eye.bmp")), completed.LeftEye8bitBmpByteArray);
            Assert.Equal(8, completed.RightEye.Height);
            Assert.NotNull(completed.FarOffFace);
            Assert.True(completed.LeftEyeImageQualityMetrics.QualityScore > 0);
            Assert.Equal(Serial, completed.SerialNumber);
            // No subject is enrolled yet, so the duplicate check finds nothing and reports an
            // empty string, not null.
            Assert.Equal("", completed.LeftEyeDuplicateUUID);
            _client.AddSubject(new Subject { SubjectUID = "enrolled", EnrolTemplate = completed.EnrolTemplate });
            // The lookup passes only the left-eye template, with a null right eye, and still finds
            // the subject enrolled from the captured template.
            Assert.Equal("enrolled", _client.IsExistTemplate(new Subject { EnrolTemplate = new EnrolTemplate(completed.EnrolTemplate.LeftEyeTemplate, null) }));

            completed = null;
            // With raw and image data turned off, the completed event carries no images. The
            // left-eye duplicate check still runs, and it now finds the subject enrolled above
            // from the same camera images.
            _client.RawData = false;
            _client.ImageData = false;
            _client.StartCapture(5);
            WaitUntil(() => completed != null);
            Assert.Null(completed.LeftEye);
            Assert.Null(completed.LeftEye8bitBmpByteArray);
            Assert.Equal("enrolled", completed.LeftEyeDuplicateUUID);
        }

        [Fact]
        public void CaptureWithoutImagesRunsUntilStoppedOrTimedOut()
        {
            bool timedOut = false;
            _client.CaptureTimedOut += () => timedOut = true;
            Assert.True(Connect());
            _client.SetMode(Client.UMXMode.Slave);

            // A long timeout keeps the capture running, so the mode change can be rejected while
            // it is active and StopCapture then ends it.
            _client.StartCapture(30);
            Assert.True(_client.IsCaptureStarted());
            // Changing mode during a capture throws InvalidOperationException rather than
            // returning false.
            Assert.Throws<InvalidOperationException>(() => _client.SetMode(Client.UMXMode.Recog));
            _client.StopCapture();
            WaitUntil(() => !_client.IsCaptureStarted());
            Assert.False(_client.IsCaptureStarted());

            // With no images provided, the short timeout raises CaptureTimedOut. Mode changes
            // succeed again once the started flag has cleared.
            _client.StartCapture(0.5);
            WaitUntil(() => timedOut);
            Assert.True(timedOut);
            WaitUntil(() => !_client.IsCaptureStarted());
            Assert.True(_client.SetMode(Client.UMXMode.Recog));
        }

        [Fact]
        public void CardReadCompletesOrTimesOut()
        {
            string card = null;
            bool timedOut = false;
            _client.CardReadCompleted += args => card = args;
            _client.CardReadTimedOut += () => timedOut = true;
            Assert.True(Connect());
            // Card reads need Slave mode, just like capture.
            Assert.Throws<InvalidCaptureModeException>(() => _client.StartReadCard(5));
            _client.SetMode(Client.UMXMode.Slave);

            _client.StartReadCard(5);
            Assert.True(_client.IsCardReadStarted());
            // The terminal simulates a presented card. The read then finishes by itself, with the
            // card number as the event argument.
            _terminal.PresentCard("12345678");
            WaitUntil(() => card != null);
            Assert.Equal("12345678", card);
            WaitUntil(() => !_client.IsCardReadStarted());

            // With no card presented, the short timeout raises CardReadTimedOut and clears the
            // started flag.
            _client.StartReadCard(0.5);
            WaitUntil(() => timedOut);
            Assert.True(timedOut);
            WaitUntil(() => !_client.IsCardReadStarted());
            Assert.False(_client.IsCardReadStarted());
        }

        [Fact]
        public void FilesAndImagesAreStoredUnderTheirNames()
        {
            Assert.True(Connect());
            byte[] iris = { 1, 2, 3, 4 };
            byte[] holiday = { 5, 6, 7 };

            // Per-user files take the user id as a third argument, while the shared holiday file
            // takes none. A file type never saved for that user loads as null.
            _client.SaveFileToDevice(Client.UMXFile.LeftIris, iris, "u1");
            _client.SaveFileToDevice(Client.UMXFile.Holiday, holiday);
            Assert.Equal(iris, _client.LoadFileFromDevice(Client.UMXFile.LeftIris, "u1"));
            Assert.Equal(holiday, _client.LoadFileFromDevice(Client.UMXFile.Holiday));
            Assert.Null(_client.LoadFileFromDevice(Client.UMXFile.RightIris, "u1"));

            // Saving a per-user file without a user id writes nothing: the bare _lefteye.bmp path
            // stays absent and loading it returns null.
            _client.SaveFileToDevice(Client.UMXFile.LeftIris, iris);
            Assert.Null(_terminal.GetFile("/usr/local/share/ALRATO/Images/_lefteye.bmp"));
            Assert.Null(_client.LoadFileFromDevice(Client.UMXFile.LeftIris));

            // Image saves store the given bytes unchanged under fixed names, whatever width and
            // height are passed.
            _client.SaveBMP8ImageToDevice(Client.UMXImage.LeftIris, iris, 2, 2);
            _client.SaveBMP24ImageToDevice(Client.UMXImage.FarOffFace, holiday, 1, 1);
            Assert.Equal(iris, _terminal.GetFile("/usr/local/share/ALRATO/Images/lefteye.bmp"));
            Assert.Equal(holiday, _terminal.GetFile("/usr/local/share/ALRATO/Images/faroff.bmp"));
        }

        [Fact]
        public void FirmwareIsUploadedInChunks()
        {
            string path = Path.Combine(_cameraFolder, "firmware.bin");
            // Taking 786432 bytes as one chunk, as the comments below do, this file is two full
            // chunks plus a 1000-byte final chunk. The seeded Random makes the content repeatable.
            byte[] firmware = new byte[786432 * 2 + 1000];
            new Random(7).NextBytes(firmware);
            File.WriteAllBytes(path, firmware);
            int progress = 0, highest = 0;
            string done = null, completed = null;
            // Tracking the highest value as well as the last one shows that progress ends at 100
            // and never goes above it.
            _client.ProgressStatus += p => { progress = p; highest = Math.Max(highest, p); };
            _client.DoneStatus += s => done = s;
            _client.UploadCompleted += s => completed = s;

            // An empty file name sends nothing, so it needs no connection.
            _client.UploadFW("", false);
            Assert.True(Connect());
            _client.UploadFW(path, false);
            // The upload runs asynchronously, so the test waits for UploadCompleted with a longer
            // limit.
            WaitUntil(() => completed != null, 30000);

            Assert.Equal("Success", completed);
            Assert.Equal("Success", done);
            Assert.Equal(100, progress);
            Assert.Equal(100, highest);
            // The terminal's reassembled firmware must equal the file byte for byte, which checks
            // both the chunk order and the short last chunk.
            Assert.Equal(firmware, _terminal.Firmware);

            // A file of exactly two chunks ends with a full chunk; a later call sends its own file.
            firmware = new byte[786432 * 2];
            new Random(8).NextBytes(firmware);
            path = Path.Combine(_cameraFolder, "firmware2.bin");
            File.WriteAllBytes(path, firmware);
            // The handlers from the first upload stay subscribed, so the fields are cleared to
            // detect the next completion.
            completed = done = null;
            _client.UploadFW(path, true);
            WaitUntil(() => completed != null, 30000);

            Assert.Equal("Success", completed);
            Assert.Equal("Success", done);
            Assert.Equal(firmware, _terminal.Firmware);

            // An empty file is sent as an empty final chunk, and the upload ends.
            path = Path.Combine(_cameraFolder, "empty.bin");
            File.WriteAllBytes(path, new byte[0]);
            completed = done = null;
            _client.UploadFW(path, false);
            WaitUntil(() => completed != null, 5000);

            Assert.Equal("Success", completed);
            Assert.Empty(_terminal.Firmware);
        }
    }
}
