/*
 * Tests match logging and manual recognition against the terminal. Subjects are enrolled with
 * small, distinct templates, and matches run through MatchTemplate or RequestManualRecStart.
 * Results are read from the MatchLog and MatchData events, or from the stored logs. The logs get
 * consecutive ids from 1 and can be listed from an id, listed newest first, fetched singly, or
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Events;
using Xunit;

namespace AlraTo.UMXClient.Tests
{
    /// <summary>
    /// Logs, match template and manual recognition.
    /// </summary>
    public class MatchTests : TerminalTest
    {
        /// <summary>
        /// The left template is {b,1} and the right {b,2}, so each byte value gives a distinct pair
        /// and Template(1) again equals the template enrolled for "allowed".
        /// </summary>
        private static EnrolTemplate Template(byte b)
        {
            return new EnrolTemplate(new byte[] { b, 1 }, new byte[] { b, 2 });
        }

        private void AddSubjects()
        {
            // One subject is allowed access and one denied, so a match can end as Allowed, Denied
            // or, for any other template, Unknown.
            _client.AddSubject(new Subject { SubjectUID = "allowed", FirstName = "Al", AccessAllowed = true, EnrolTemplate = Template(1) });
            _client.AddSubject(new Subject { SubjectUID = "denied", FirstName = "De", AccessAllowed = false, EnrolTemplate = Template(2) });
        }

        [Fact]
        public void MatchTemplateRaisesMatchLogAndMatchData()
        {
            List<MatchLogEventArgs> logs = new List<MatchLogEventArgs>();
            List<MatchDataEventArgs> datas = new List<MatchDataEventArgs>();
            _client.MatchLog += args => logs.Add(args);
            _client.MatchData += args => datas.Add(args);
            Assert.True(Connect(true));
            AddSubjects();

            // Each match raises both events once. The encounter id passed in comes back as
            // EncounterId, and the submitted template comes back as IrisTemplate.
            _client.MatchTemplate(Template(1), "allowed", "Al", "seq-1");
            WaitUntil(() => logs.Count == 1 && datas.Count == 1);
            Assert.Equal(MatchType.Allowed, logs[0].Type);
            Assert.Equal("allowed", logs[0].SubjectUID);
            Assert.Equal(Serial, logs[0].SerialNumber);
            Assert.Equal("seq-1", datas[0].EncounterId);
            Assert.Equal("allowed", datas[0].UUID);
            Assert.Equal(new byte[] { 1, 1 }, datas[0].IrisTemplate.LeftEyeTemplate);

            _client.MatchTemplate(Template(2), "denied", "De", "seq-2");
            WaitUntil(() => logs.Count == 2 && datas.Count == 2);
            Assert.Equal(MatchType.Denied, logs[1].Type);
            Assert.Equal("denied", logs[1].SubjectUID);

            // Template(9) belongs to no one, so the type is Unknown and no subject id is reported,
            // while the encounter id still comes back.
            _client.MatchTemplate(Template(9), "nobody", "No", "seq-3");
            WaitUntil(() => logs.Count == 3 && datas.Count == 3);
            Assert.Equal(MatchType.Unknown, logs[2].Type);
            Assert.Null(logs[2].SubjectUID);
            Assert.Equal("seq-3", datas[2].EncounterId);

            // In Slave mode, matching by template is rejected.
            _client.SetMode(Client.UMXMode.Slave);
            Assert.Throws<InvalidCaptureModeException>(() => _client.MatchTemplate(Template(1), "allowed", "Al", "seq-4"));
        }

        [Fact]
        public void ManualRecognitionUsesTheCameraImages()
        {
            MatchLogEventArgs log = null;
            MatchDataEventArgs data = null;
            _client.MatchLog += args => log = args;
            _client.MatchData += args => data = args;
            WriteCameraImages();
            Assert.True(Connect(true));

            // No subject is enrolled, so recognition from the camera images ends as Unknown. It
            // still returns every image, with face.bmp passed back unchanged, and the log it
            // writes keeps the matched face image.
            _client.RequestManualRecStart(true);
            WaitUntil(() => log != null && data != null);

            Assert.Equal(MatchType.Unknown, log.Type);
            Assert.NotNull(data.LeftEye);
            Assert.NotNull(data.RightEye);
            Assert.NotNull(data.FarOffFace);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_cameraFolder, "face.bmp")), data.IrisOffFace24bitBmpByteArray);
            Assert.Equal(16, data.LeftEye.Width);
            Assert.True(data.LeftEyeImageQualityMetrics.QualityScore > 0);
            Assert.NotNull(_client.GetLatestLogs(1)[0].MatchedFaceImage);
        }

        [Fact]
        public void LogsListedByRangeLatestAndDeleted()
        {
            Assert.True(Connect());
            AddSubjects();
            // Even i uses Template(1) and matches allowed; odd i uses Template(2) and matches
            // denied. The UID and name arguments do not decide the result, so log 1 is allowed and
            // logs 2 and 4 are denied.
            for (int i = 0; i < 12; i++) _client.MatchTemplate(Template((byte)(1 + i % 2)), "s", "s", "seq-" + i);

            List<Log> logs = _client.GetLogs();
            Assert.Equal(Enumerable.Range(1, 12), logs.Select(l => l.LogUID));
            Assert.Equal("Recognition", logs[0].EventType);
            // AdditionalData holds the match type and the subject id joined by a slash.
            Assert.Equal("Allowed/allowed", logs[0].AdditionalData);
            Assert.Equal("denied", logs[1].SubjectUID);
            Assert.InRange(logs[0].Timestamp, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            // GetLogs(n) starts at id n: from 5 it returns ids 5 to 12, and from 13, past the last
            // id, it returns null rather than an empty list.
            Assert.Equal(Enumerable.Range(5, 8), _client.GetLogs(5).Select(l => l.LogUID));
            Assert.Null(_client.GetLogs(13));
            Assert.Equal("Denied/denied", _client.GetLog(4).AdditionalData);
            // The latest logs come newest first.
            Assert.Equal(new[] { 12, 11, 10 }, _client.GetLatestLogs(3).Select(l => l.LogUID));

            _client.DeleteLogById(4);
            Assert.DoesNotContain(_client.GetLogs(), l => l.LogUID == 4);
            _client.DeleteLogs();
            Assert.Empty(_client.GetLogs());

            // After all logs are deleted, a new match is still logged. DeleteLogDB then empties
            // the logs again.
            _client.MatchTemplate(Template(1), "allowed", "Al", "seq-13");
            Assert.Single(_client.GetLogs());
            _client.VacuumSerivceLog();
            _client.DeleteLogDB();
            Assert.Empty(_client.GetLogs());
        }
    }
}
