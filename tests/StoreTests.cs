/*
 * Exercises the data stored on the terminal through Client: door-input events and the relay,
 * UserInfo records, APB status, faces, and subjects with enrol templates. NewUser derives every
 * field from an index. A record read back can therefore be compared property by property against a
 * second copy built with the same index. Tests capture the record version or an event handler
 * before acting, and then assert on what the terminal reports afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Events;
using Xunit;

namespace AlraTo.UMXClient.Tests
{
    /// <summary>
    /// Door, user info, APB, faces and subjects.
    /// </summary>
    public class StoreTests : TerminalTest
    {
        /// <summary>
        /// For i = 5 this gives uuid user-5, card card-5, pin 1005 and Admin 1, while APBStatus is
        /// always 1 so the APB test can watch it drop to 0.
        /// </summary>
        private static UserInfo NewUser(int i)
        {
            return new UserInfo { UUID = "user-" + i, Card = "card-" + i, Pin = "" + (1000 + i), Admin = i % 2, GroupIndex = 3, ByPassCard = 1,
                Indivisual = 1, ThreeOutStatus = 2, ThreeOutAccessAllowed = 1, JobCode = 7, TimeScheduleCode = 8, APBStatus = 1, Message = "hello " + i };
        }

        [Fact]
        public void DoorStatusEventsCurrentStatusAndRelay()
        {
            // The handler keeps only the latest event, and it is attached before Connect so the
            // first door poll is already captured.
            DoorStatusEventArgs last = null;
            _client.DoorStatus += args => last = args;
            Assert.True(Connect(false, true));

            _terminal.SetDoorInputs(1, 0, 1);
            // WaitUntil never fails by itself, so the assertions after it do the checking once the
            // 100 ms door poll has reported the change.
            WaitUntil(() => last != null && last.DoorSensor == 1);
            Assert.Equal(1, last.Tamper);
            Assert.Equal(Client.UMXDoor.GPI1_High, _client.CurDoorStatus());
            _terminal.SetDoorInputs(1, 1, 0);
            // The status is asserted with no wait after the inputs change.
            Assert.Equal(Client.UMXDoor.GPI2_High, _client.CurDoorStatus());

            _client.Relay(true, 0);
            WaitUntil(() => last.Relay == 1);
            Assert.Equal(1, last.Relay);
            _client.Relay(false, 0);
            WaitUntil(() => last.Relay == 0);
            Assert.Equal(0, last.Relay);
            // With a nonzero second argument, the relay is expected to report 1 and then return to
            // 0 by itself.
            _client.Relay(false, 600);
            WaitUntil(() => last.Relay == 1);
            Assert.Equal(1, last.Relay);
            WaitUntil(() => last.Relay == 0);
            Assert.Equal(0, last.Relay);

            // Once the relay is disabled, every Relay call throws with this exact message.
            _terminal.SetRelayEnabled(false);
            ArgumentException e = Assert.Throws<ArgumentException>(() => _client.Relay(true, 0));
            Assert.Equal("Relay is disabled.", e.Message);
        }

        [Fact]
        public void UserInfoAddGetUpdateDelete()
        {
            Assert.True(Connect());
            for (int i = 0; i < 12; i++) _client.AddUserInfo(NewUser(i));

            List<UserInfo> all = _client.GetAllUserInfo();
            // The listing must keep insertion order, user-0 through user-11.
            Assert.Equal(Enumerable.Range(0, 12).Select(i => "user-" + i), all.Select(u => u.UUID));
            UserInfo byCard = _client.GetUserInfoByCard("card-5");
            UserInfo expected = NewUser(5);
            // Reflection compares every public property, so a property added to UserInfo is
            // checked without editing the test.
            foreach (var property in typeof(UserInfo).GetProperties())
            {
                Assert.Equal(property.GetValue(expected), property.GetValue(byCard));
            }

            expected.Message = "changed";
            _client.UpdateUserInfoByUUID(expected);
            Assert.Equal("changed", _client.GetUserInfoByUUID("user-5").Message);
            _client.DeleteUserInfoByUUID("user-5");
            Assert.Equal(11, _client.GetAllUserInfo().Count);

            // Adding a duplicate, or reading, finding or deleting a user after its deletion, each
            // throws ArgumentException with a message naming the uuid or card.
            Assert.Equal("UserInfo uuid user-1 already exists", Assert.Throws<ArgumentException>(() => _client.AddUserInfo(NewUser(1))).Message);
            Assert.Equal("UserInfo uuid user-5 does not exist", Assert.Throws<ArgumentException>(() => _client.GetUserInfoByUUID("user-5")).Message);
            Assert.Equal("UserInfo card card-5 does not exist", Assert.Throws<ArgumentException>(() => _client.GetUserInfoByCard("card-5")).Message);
            Assert.Equal("UserInfo uuid user-5 does not exist", Assert.Throws<ArgumentException>(() => _client.DeleteUserInfoByUUID("user-5")).Message);
        }

        [Fact]
        public void ApbStatusClearedForOneUserOrAll()
        {
            Assert.True(Connect());
            for (int i = 0; i < 3; i++) _client.AddUserInfo(NewUser(i));

            // Only user-1 drops to 0; the others keep the 1 from NewUser.
            _client.ClearAPBStatus("user-1");
            Assert.Equal(new[] { 1, 0, 1 }, _client.GetAllUserInfo().Select(u => u.APBStatus));
            _client.ClearAPBStatusAll();
            Assert.Equal(new[] { 0, 0, 0 }, _client.GetAllUserInfo().Select(u => u.APBStatus));
        }

        [Fact]
        public void FacesAddGetUpdateDelete()
        {
            Assert.True(Connect());
            // Every property is set so the round trip is checked on all of them.
            Face face = new Face { FaceUID = "face-1", SubId = 2, FaceEyeWidth = 60, FaceFeatureSize = 3, FaceFrontalScore = 0.75f, FaceLeftEyeX = 100,
                FaceRightEyeX = 160, FaceRoll = -1.5f, FaceScore = 0.5f, FaceLEDState = 1, EnrolFaceFeature = new EnrolFaceFeature(new byte[] { 1, 2, 3 }) };
            _client.AddFace(face);
            // The second face carries only its UID and SubId.
            _client.AddFace(new Face { FaceUID = "face-2", SubId = 1 });

            Assert.Equal(new[] { "face-1", "face-2" }, _client.GetFaces().Select(f => f.FaceUID));
            Assert.Single(_client.GetFaces("face-1"));
            Face stored = _client.GetFace("face-1", 2);
            // EnrolFaceFeature is left out of the reflection loop and checked through its
            // FaceFeature bytes below.
            foreach (var property in typeof(Face).GetProperties().Where(p => p.Name != "EnrolFaceFeature"))
            {
                Assert.Equal(property.GetValue(face), property.GetValue(stored));
            }
            Assert.Equal(new byte[] { 1, 2, 3 }, stored.EnrolFaceFeature.FaceFeature);

            face.FaceScore = 0.9f;
            _client.UpdateFace(face);
            Assert.Equal(0.9f, _client.GetFace("face-1", 2).FaceScore);
            // Faces are addressed by UID together with SubId.
            _client.DeleteFace("face-1", 2);
            Assert.Equal(new[] { "face-2" }, _client.GetFaces().Select(f => f.FaceUID));
        }

        [Fact]
        public void SubjectsAddGetUpdateDeleteAndFindTemplates()
        {
            Assert.True(Connect());
            // The version is captured first; each add and each update raises it by one, giving +12
            // after twelve adds and +13 after the update.
            int version = _client.GetRecordVersion();
            for (int i = 0; i < 12; i++)
            {
                // Template bytes start with the index, so subject-3 has left {3, 1} and right {3,
                // 2}.
                _client.AddSubject(new Subject { SubjectUID = "subject-" + i, FirstName = "First" + i, LastName = "Last", WiegandCode = i,
                    AccessAllowed = true, EnrolTemplate = new EnrolTemplate(new byte[] { (byte)i, 1 }, new byte[] { (byte)i, 2 }) });
            }
            Assert.Equal(version + 12, _client.GetRecordVersion());

            Assert.Equal(12, _client.GetSubjects().Count);
            Subject subject = _client.GetSubject("subject-3");
            Assert.Equal("First3", subject.FirstName);
            Assert.Equal(3, subject.WiegandCode);
            Assert.Equal(new byte[] { 3, 1 }, subject.EnrolTemplate.LeftEyeTemplate);
            Assert.Equal(new byte[] { 3, 2 }, subject.EnrolTemplate.RightEyeTemplate);
            // The user list joins first and last name with a space.
            Assert.Contains(_client.GetUserList(), u => u.UserUUID == "subject-3" && u.UserName == "First3 Last");

            subject.FirstName = "Renamed";
            _client.UpdateSubject(subject);
            Assert.Equal("Renamed", _client.GetSubject("subject-3").FirstName);
            Assert.Equal(version + 13, _client.GetRecordVersion());

            // A left template alone, with no right one, is enough to find subject-3; no match
            // returns an empty string.
            Assert.Equal("subject-3", _client.IsExistTemplate(new Subject { EnrolTemplate = new EnrolTemplate(new byte[] { 3, 1 }, null) }));
            Assert.Equal("", _client.IsExistTemplate(new Subject { EnrolTemplate = new EnrolTemplate(new byte[] { 99 }, new byte[] { 98 }) }));

            _client.DeleteSubject("subject-3");
            Assert.Equal(11, _client.GetSubjects().Count);
            _client.VacuumSerivce();
            // DeleteAllUsers empties both the subjects and the user list.
            _client.DeleteAllUsers();
            Assert.Empty(_client.GetSubjects());
            Assert.Empty(_client.GetUserList());
        }
    }
}
