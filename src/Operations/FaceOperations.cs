/*
 * Adds, reads, updates and deletes face records on the terminal, keyed by a face UID plus a sub
 * id. Each method checks the connection, issues its requests under the connection's lock and sends
 * exceptions to HandleException. If that returns, the readers hand back null or a list that may be
 * partial. Lists are filled through AddFaces, which also decides whether the paged read continues,
 * and each record passes through ConvertFace or ConvertFaceData.
 */
using System;
using System.Collections.Generic;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
    /// <summary>
    /// Faces are converted between Face and FaceData field by field, with the enrolment feature as
    /// Base64 on the wire.
    /// </summary>
    internal class FaceOperations : OperationsBase
    {
        public FaceOperations(UMXLockingConnection emaLockingConnection)
        {
            _emaLockingConnection = emaLockingConnection;
        }

        public void AddFace(Face face)
        {
            CheckConnection();
            try
            {
                // A null face throws inside ConvertFace, within the try.
                _emaLockingConnection.Client.AddFace(_emaLockingConnection.Lock, ConvertFace(face));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        /// <summary>
        /// Every face, read page by page.
        /// </summary>
        public List<Face> GetFaces()
        {
            List<Face> faces = new List<Face>();
            CheckConnection();
            try
            {
                // Pages are numbered from 1, and page++ sends the current number before advancing,
                // so requests go 1, 2, 3 until AddFaces returns false.
                int page = 1;
                bool retrieveNext = true;
                while (retrieveNext)
                {
                    // If HandleException returns partway through, the faces collected from earlier
                    // pages are still returned.
                    retrieveNext = AddFaces(faces, _emaLockingConnection.Client.GetFaces(_emaLockingConnection.Lock, page++));
                }
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return faces;
        }

        /// <summary>
        /// Every face stored under one UUID.
        /// </summary>
        public List<Face> GetFaces(string faceUID)
        {
            List<Face> faces = new List<Face>();
            CheckConnection();
            try
            {
                // Only one response is read here; its HasMore flag is ignored.
                AddFaces(faces, _emaLockingConnection.Client.GetFaces(_emaLockingConnection.Lock, faceUID));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return faces;
        }

        public Face GetFace(string faceUID, int subId)
        {
            Face face = null;
            CheckConnection();
            try
            {
                // A null response makes ConvertFaceData throw inside the try, and the method then
                // returns null.
                face = ConvertFaceData(_emaLockingConnection.Client.GetFace(_emaLockingConnection.Lock, faceUID, subId));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return face;
        }

        public void UpdateFace(Face face)
        {
            CheckConnection();
            try
            {
                // The face's own FaceUID and SubId select the record to update, and ConvertFace
                // also copies them into the body.
                _emaLockingConnection.Client.UpdateFace(_emaLockingConnection.Lock, face.FaceUID, face.SubId, ConvertFace(face));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        public void DeleteFace(string faceUID, int subId)
        {
            CheckConnection();
            try
            {
                _emaLockingConnection.Client.DeleteFace(_emaLockingConnection.Lock, faceUID, subId);
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        /// <summary>
        /// Adds one page to faces and tells whether another page follows.
        /// </summary>
        private bool AddFaces(List<Face> faces, CommonCollectionResponse<FaceData> commonCollectionResponse)
        {
            // A null response counts as the last page, which stops the paging loop instead of
            // repeating the request.
            if (commonCollectionResponse == null || commonCollectionResponse.Items == null) return false;

            foreach (FaceData faceData in commonCollectionResponse.Items)
            {
                faces.Add(ConvertFaceData(faceData));
            }
            // A page with no items but HasMore true still leads to a request for the next page.
            return commonCollectionResponse.HasMore;
        }

        private FaceData ConvertFace(Face face)
        {
            FaceData faceData = new FaceData();

            faceData.FaceUID = face.FaceUID;
            faceData.SubId = face.SubId;
            faceData.FaceEyeWidth = face.FaceEyeWidth;
            faceData.FaceFeatureSize = face.FaceFeatureSize;
            faceData.FaceFrontalScore = face.FaceFrontalScore;
            faceData.FaceLeftEyeX = face.FaceLeftEyeX;
            faceData.FaceRightEyeX = face.FaceRightEyeX;
            faceData.FaceRoll = face.FaceRoll;
            faceData.FaceScore = face.FaceScore;
            faceData.FaceLEDState = face.FaceLEDState;
            // Without feature bytes, FaceFeature stays unset in the outgoing data.
            if (face.EnrolFaceFeature != null && face.EnrolFaceFeature.FaceFeature != null)
            {
                faceData.FaceFeature = Convert.ToBase64String(face.EnrolFaceFeature.FaceFeature);
            }

            return faceData;
        }

        private Face ConvertFaceData(FaceData faceData)
        {
            Face face = new Face();

            face.FaceUID = faceData.FaceUID;
            face.SubId = faceData.SubId;
            face.FaceEyeWidth = faceData.FaceEyeWidth;
            face.FaceFeatureSize = faceData.FaceFeatureSize;
            face.FaceFrontalScore = faceData.FaceFrontalScore;
            face.FaceLeftEyeX = faceData.FaceLeftEyeX;
            face.FaceRightEyeX = faceData.FaceRightEyeX;
            face.FaceRoll = faceData.FaceRoll;
            face.FaceScore = faceData.FaceScore;
            face.FaceLEDState = faceData.FaceLEDState;
            // Empty text is treated like null, so a zero-byte feature sent as "" comes back with
            // EnrolFaceFeature null rather than an empty array. Malformed Base64 throws
            // FormatException.
            if (faceData.FaceFeature != null && faceData.FaceFeature.Length > 0)
            {
                face.EnrolFaceFeature = new EnrolFaceFeature(Convert.FromBase64String(faceData.FaceFeature));
            }

            return face;
        }
    }
}
