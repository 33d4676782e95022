/*
 * Wraps the camera and device control requests of the terminal client, passing the connection's
 * lock with each request. Each method calls CheckConnection before its try block and routes any
 * exception from the request itself to the connection's HandleException. If that returns,
 * CaptureWideView falls through to false and the other methods simply return. Start sends the two
 * YUVSub2 fields as they stand at the moment it is called.
 */
using System;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
    /// <summary>
    ///     Handles ema operations for the camera control routes.
    /// </summary>
    internal class CameraOperations : OperationsBase
    {
        /// <summary>
        /// Sent as the yuvsub2 and face_yuvsub2 flags when the camera is started.
        /// </summary>
        internal bool YUVSub2Mode = true;
        /// <summary>
        /// Both flags are read at each Start call, so changing them affects only the next start.
        /// </summary>
        internal bool FaceYUVSub2Mode = true;

        public CameraOperations(UMXLockingConnection emaLockingConnection)
        {
            _emaLockingConnection = emaLockingConnection;
        }

        /// <summary>
        /// Starts capturing; faceFullResolution goes in the streaming_mode slot.
        /// </summary>
        public void Start(bool faceMode, bool glassesMode, bool bothEyeMode, bool eitherEyeMode, bool faceFullResolution, bool recogMode)
        {
            // CheckConnection is outside the try, so anything it throws bypasses HandleException.
            CheckConnection();

            try
            {
                // Argument order matters here: faceFullResolution goes right after eitherEyeMode,
                // ahead of recogMode and the two YUVSub2 flags.
                _emaLockingConnection.Client.StartCamera(_emaLockingConnection.Lock, faceMode, glassesMode, bothEyeMode, eitherEyeMode,
                    faceFullResolution, recogMode, YUVSub2Mode, FaceYUVSub2Mode);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }

        public void Stop()
        {
            CheckConnection();

            try
            {
                _emaLockingConnection.Client.StopCamera(_emaLockingConnection.Lock);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns false when the wide view capture fails or after a handled exception.
        /// </summary>
        public bool CaptureWideView()
        {
            CheckConnection();

            try
            {
                CameraControlResponse response = _emaLockingConnection.Client.CaptureWideViewImage(_emaLockingConnection.Lock);
                // A null response is treated the same as an unsuccessful capture.
                return response != null && response.Success;
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
            return false;
        }

        public void PowerOff()
        {
            CheckConnection();

            try
            {
                // Nothing is returned, so the caller cannot tell from this method whether the
                // terminal accepted the request.
                _emaLockingConnection.Client.PowerOff(_emaLockingConnection.Lock);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }

        public void Reboot()
        {
            CheckConnection();

            try
            {
                _emaLockingConnection.Client.Reboot(_emaLockingConnection.Lock);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }

        /// <summary>
        /// The date is a path segment, so it must hold no '/'.
        /// </summary>
        public void SetDeviceTime(string date)
        {
            CheckConnection();

            try
            {
                _emaLockingConnection.Client.SetDeviceTime(_emaLockingConnection.Lock, date);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }

        /// <summary>
        /// Asks the terminal to match the templates, sent as Base64, against its subjects.
        /// </summary>
        public void MatchTemplate(EnrolTemplate irisTemplate, string uuid, string name, string seqUid)
        {
            CheckConnection();

            try
            {
                // A null irisTemplate throws on the lines below inside the try and goes to
                // HandleException like a failed request.
                SubjectData subjectData = new SubjectData();
                subjectData.UserUUID = uuid;
                subjectData.FirstName = name;
                // An eye whose template array is null is left unset in SubjectData, so a template
                // for one eye sends only that eye.
                if (irisTemplate.LeftEyeTemplate != null) subjectData.LeftEyeTemplate = Convert.ToBase64String(irisTemplate.LeftEyeTemplate);
                if (irisTemplate.RightEyeTemplate != null) subjectData.RightEyeTemplate = Convert.ToBase64String(irisTemplate.RightEyeTemplate);

                // seqUid is sent separately from SubjectData, as the first argument after the
                // lock.
                _emaLockingConnection.Client.MatchTemplate(_emaLockingConnection.Lock, seqUid, subjectData);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }
    }
}
