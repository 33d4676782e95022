/*
 * Wraps the device's subject and user calls. Each public method checks the connection, then makes
 * one call, or a loop of paged calls, through the shared connection's Client with its Lock, and
 * passes any exception to the connection's HandleException. Subjects go out through ConvertSubject
 * and come back through ConvertSubjectData. These pair UserUUID with SubjectUID and carry the eye
 * templates as Base64 text through ToBase64 and FromBase64. The listing methods keep asking for
 * the next page until a reply is null, has null Items or has HasMore false.
 */
using System;
using System.Collections.Generic;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
    /// <summary>
    /// Subjects are converted between Subject and SubjectData field by field, with the iris
    /// templates as Base64 on the wire.
    /// </summary>
    internal class SubjectOperations : OperationsBase
    {
        /// <summary>
        /// Page size asked for when listing users.
        /// </summary>
        private const int _userListPageSize = 100;

        /// <summary>
        /// The connection is shared, not owned: this class never opens, locks or closes it. Every
        /// request sends the connection's current Lock, which stays null until a lock has been
        /// taken on that connection.
        /// </summary>
        public SubjectOperations(UMXLockingConnection emaLockingConnection)
        {
            _emaLockingConnection = emaLockingConnection;
        }

        public int GetRecordVersion()
        {
            // On failure this -1 is not returned, because HandleException on the connection throws
            // on every path.
            int recordVersion = -1;
            // CheckConnection runs outside the try, so its exception reaches the caller directly
            // rather than through HandleException.
            CheckConnection();
            try
            {
                recordVersion = _emaLockingConnection.Client.GetSubjectRecordVersion(_emaLockingConnection.Lock).RecordVersion;
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return recordVersion;
        }

        public List<User> GetUserList()
        {
            List<User> users = new List<User>();
            CheckConnection();
            try
            {
                // Pages are numbered from 1. For example, 250 users give requests for pages 1, 2
                // and 3 of 100 each, and the third reply (50 items) should clear HasMore.
                int page = 1;
                bool retrieveNext = true;
                while (retrieveNext)
                {
                    // page++ sends the current page number and then advances it for the next
                    // round.
                    CommonCollectionResponse<UserSimpleData> commonCollectionResponse = _emaLockingConnection.Client.GetUserList(_emaLockingConnection.Lock, page++, _userListPageSize);
                    // Cleared before the check, so a null reply or null Items ends the loop
                    // instead of requesting more pages.
                    retrieveNext = false;
                    if (commonCollectionResponse != null && commonCollectionResponse.Items != null)
                    {
                        foreach (UserSimpleData userSimpleData in commonCollectionResponse.Items)
                        {
                            User user = new User();
                            // Only the UUID and name come from the list reply; any other User
                            // members keep their defaults.
                            user.UserUUID = userSimpleData.UserUUID;
                            user.UserName = userSimpleData.UserName;
                            users.Add(user);
                        }
                        // Only the most recent page's HasMore decides whether another request is
                        // made.
                        retrieveNext = commonCollectionResponse.HasMore;
                    }
                }
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            // Reached only when every page succeeded; a failure part way through rethrows, and the
            // users gathered so far are dropped.
            return users;
        }

        public void AddSubject(Subject subject)
        {
            CheckConnection();
            try
            {
                // The conversion runs inside the try, so a conversion exception also passes
                // through HandleException. That method rethrows it unchanged because it is not a
                // web or timeout error.
                _emaLockingConnection.Client.AddSubject(_emaLockingConnection.Lock, ConvertSubject(subject));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        public List<Subject> GetSubjects()
        {
            List<Subject> subjects = new List<Subject>();
            CheckConnection();
            try
            {
                int page = 1;
                bool retrieveNext = true;
                while (retrieveNext)
                {
                    // No page size is passed here, unlike GetUserList, so the size of each page is
                    // left to the client call and the device.
                    CommonCollectionResponse<SubjectData> commonCollectionResponse = _emaLockingConnection.Client.GetSubjects(_emaLockingConnection.Lock, page++);
                    retrieveNext = false;
                    if (commonCollectionResponse != null && commonCollectionResponse.Items != null)
                    {
                        foreach (SubjectData subjectData in commonCollectionResponse.Items)
                        {
                            subjects.Add(ConvertSubjectData(subjectData));
                        }
                        retrieveNext = commonCollectionResponse.HasMore;
                    }
                }
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return subjects;
        }

        public Subject GetSubject(string subjectUID)
        {
            Subject subject = null;
            CheckConnection();
            try
            {
                // The reply's templates are decoded here, so text that is not valid Base64 raises
                // FormatException, which HandleException rethrows.
                subject = ConvertSubjectData(_emaLockingConnection.Client.GetSubject(_emaLockingConnection.Lock, subjectUID));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return subject;
        }

        public void UpdateSubject(Subject subject)
        {
            CheckConnection();
            try
            {
                // SubjectUID is sent twice: once as the key argument, and again inside the body as
                // UserUUID through ConvertSubject.
                _emaLockingConnection.Client.UpdateSubject(_emaLockingConnection.Lock, subject.SubjectUID, ConvertSubject(subject));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        public void DeleteSubject(string subjectUID)
        {
            CheckConnection();
            try
            {
                _emaLockingConnection.Client.DeleteSubject(_emaLockingConnection.Lock, subjectUID);
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        public void VacuumService()
        {
            CheckConnection();
            try
            {
                _emaLockingConnection.Client.VacuumService(_emaLockingConnection.Lock);
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        /// <summary>
        /// Returns the UUID of a stored subject with the same template, or "" when there is none.
        /// </summary>
        public string IsExistTemplate(Subject subject)
        {
            string dupUUID = "";
            CheckConnection();
            try
            {
                // Templates are sent as Base64, as in AddSubject, and only DupUUID is read from
                // the reply.
                dupUUID = _emaLockingConnection.Client.IsExistTemplate(_emaLockingConnection.Lock, ConvertSubject(subject)).DupUUID;
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return dupUUID;
        }

        private SubjectData ConvertSubject(Subject subject)
        {
            SubjectData subjectData = new SubjectData();

            // The names differ between the two types: SubjectUID on the client side is UserUUID on
            // the wire. ConvertSubjectData maps it back.
            subjectData.UserUUID = subject.SubjectUID;
            subjectData.RecordVersion = subject.RecordVersion;
            subjectData.FirstName = subject.FirstName;
            subjectData.LastName = subject.LastName;
            subjectData.MatchUntil = subject.MatchUntil;
            subjectData.WiegandFacility = subject.WiegandFacility;
            subjectData.WiegandSite = subject.WiegandSite;
            subjectData.WiegandCode = subject.WiegandCode;
            subjectData.WiegandCustom = subject.WiegandCustom;
            // With no EnrolTemplate, both template fields of the SubjectData are left unset.
            if (subject.EnrolTemplate != null)
            {
                subjectData.LeftEyeTemplate = ToBase64(subject.EnrolTemplate.LeftEyeTemplate);
                subjectData.RightEyeTemplate = ToBase64(subject.EnrolTemplate.RightEyeTemplate);
            }
            subjectData.AccessAllowed = subject.AccessAllowed;

            return subjectData;
        }

        private Subject ConvertSubjectData(SubjectData subjectData)
        {
            Subject subject = new Subject();

            subject.SubjectUID = subjectData.UserUUID;
            subject.RecordVersion = subjectData.RecordVersion;
            subject.FirstName = subjectData.FirstName;
            subject.LastName = subjectData.LastName;
            subject.MatchUntil = subjectData.MatchUntil;
            subject.WiegandFacility = subjectData.WiegandFacility;
            subject.WiegandSite = subjectData.WiegandSite;
            subject.WiegandCode = subjectData.WiegandCode;
            subject.WiegandCustom = subjectData.WiegandCustom;
            // An EnrolTemplate is always built, even when neither template came back. In that case
            // it holds two null arrays rather than being null itself.
            subject.EnrolTemplate = new EnrolTemplate(FromBase64(subjectData.LeftEyeTemplate), FromBase64(subjectData.RightEyeTemplate));
            subject.AccessAllowed = subjectData.AccessAllowed;

            return subject;
        }

        private static string ToBase64(byte[] bytes)
        {
            // A null array becomes null. An empty array becomes "", which FromBase64 turns into
            // null, so a zero-length template does not survive a round trip.
            return bytes == null ? null : Convert.ToBase64String(bytes);
        }

        private static byte[] FromBase64(string text)
        {
            // Both null and "" map to null, so an absent template and an empty one look the same
            // after decoding.
            return string.IsNullOrEmpty(text) ? null : Convert.FromBase64String(text);
        }
    }
}
