/*
 * Wraps one locking connection to a networked capture device and exposes its operations as
 * synchronous calls, most of them serialised on thisLock, plus events raised from background
 * workers. Connect or StealConnect opens the connection, takes the device lock and checks the
 * serial number. It then writes a slave-mode timeout setting and starts the match, door and
 * heartbeat polling workers that were asked for; Disconnect and Close stop these workers and
 * release the lock. Each device call builds a fresh operations object over the shared
 * _emaLockingConnection. Capture, card reading and firmware upload run on BackgroundWorker-style
 * threads whose completion handlers turn result, error or cancellation into the public events. Two
 * helpers turn raw bottom-up BMP byte arrays into System.Drawing bitmaps.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Events;
using AlraTo.UMXClient.Operations;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient
{
    /// <summary>
    /// UMXClient i3 capture
    /// </summary>
    public sealed class Client
    {
        #region enums

        /// <summary>
        /// GetMode, SetMode and the mode checks in StartCapture, StartReadCard, StopReadCard,
        /// StopCapture and MatchTemplate compare the device's CameraMode string with these member
        /// names through ToString. Renaming a member therefore changes the text written to the
        /// device and the text matched from it.
        /// </summary>
        public enum UMXMode {Recog, Enrol, Slave };
        /// <summary>
        /// The integer value is what SaveBMP8ImageToDevice and SaveBMP24ImageToDevice send as the
        /// image index, so the declared order matters: LeftIris is 0 and NearOnFace is 6.
        /// </summary>
        public enum UMXImage { LeftIris, RightIris, IrisFace, FarOffFace, FarOnFace,
            NearOffFace, NearOnFace };
        /// <summary>
        /// Cast to int and sent as the file index by SaveFileToDevice and LoadFileFromDevice. The
        /// first seven members share positions with UMXImage, and EnrollLogo is 7. Inserting or
        /// reordering members changes the index sent for every member after the change.
        /// </summary>
        public enum UMXFile {LeftIris, RightIris, IrisFace, FarOffFace, FarOnFace,
            NearOffFace, NearOnFace, EnrollLogo, ScreenSaverLogo, JobCodeList, TimeSchedule, Holiday, ShiftSchedule, TNASchedule };
        public enum UMXFace {FarOffFace, FarOnFace, NearOffFace, NearOnFace, UpOffFace, UpOnFace };
        public enum UMXMessage { UMXCAM_MESSAGE_NONE, UMXCAM_MESSAGE_MOVE_DOWN,
            UMXCAM_MESSAGE_MOVE_UP, UMXCAM_MESSAGE_OPEN_EYES_WIDE, UMXCAM_MESSAGE_TAKE_OFF_GLASSES };
        /// <summary>
        /// Several names share a value: GREEN and GREEN_MAX are both 450, BLUE and BLUE_MAX are
        /// both 650, BLUE_4 and BLUE_MIN are both 500, and GREEN_MIN and RED are both 350.
        /// Enum.ToString on such a value may return either name, so compare these values
        /// numerically, not by name.
        /// </summary>
        public enum UMXDistance { CAMERA_ENROLL_GREEN = 450, CAMERA_ENROLL_GREEN_MAX = 450, CAMERA_ENROLL_GREEN_2 = 420,
            CAMERA_ENROLL_GREEN_3 = 380, CAMERA_ENROLL_GREEN_MIN = 350, CAMERA_ENROLL_BLUE = 650, CAMERA_ENROLL_BLUE_MAX = 650,
            CAMERA_ENROLL_BLUE_2 = 600, CAMERA_ENROLL_BLUE_3 = 550, CAMERA_ENROLL_BLUE_4 = 500, CAMERA_ENROLL_BLUE_MIN = 500,
            CAMERA_ENROLL_RED = 350, CAMERA_ENROLL_NONE = 0 };
        /// <summary>
        /// CurDoorStatus maps device codes -1, 0, 1, 2 and 3 to Exception through GPI2_High in that
        /// order. Any other code becomes Unknown.
        /// </summary>
        public enum UMXDoor {Exception, GPI1_Low, GPI1_High, GPI2_Low, GPI2_High, Unknown};

        #endregion

        #region string literals

        /// <summary>
        /// Exposed read-only through the static Left, Right and IrisFace properties below.
        /// </summary>
        private const string _left = "left";
        private const string _right = "right";
        private const string _irisFace = "irisFace";

        #endregion

        #region bitmap header sizes

        /// <summary>
        /// Offset of the first pixel byte in an 8-bit BMP: a 14-byte file header, a 40-byte info
        /// header and a 256-entry palette of 4 bytes each, so 14 + 40 + 1024 = 1078.
        /// CreateBitmapFrom8bppBmpImage skips this many bytes.
        /// </summary>
        private const int BMP_HEADER_SIZE = 1078;
        /// <summary>
        /// Offset of the first pixel byte in a 24-bit BMP, which has no palette: 14 + 40 = 54. Used
        /// by CreateBitmapFrom24bppBmpImage.
        /// </summary>
        private const int BMP24_HEADER_SIZE = 54;

        #endregion

        #region Events and Delegates

        /// <summary>
        /// Raised from _captureThread_RunWorkerCompleted only when the worker finished without
        /// error, was not cancelled and returned true.
        /// </summary>
        public delegate void CaptureCompletedEventHandler(CaptureCompletedEventArgs captureCompletedEventArgs);
        public event CaptureCompletedEventHandler CaptureCompleted;

        /// <summary>
        /// Raised from the capture worker's TimeOutEvent, after StopCapture when CaptureWideView
        /// returns false. It is only raised when someone has subscribed.
        /// </summary>
        public delegate void CaptureTimedOutEventHandler();
        public event CaptureTimedOutEventHandler CaptureTimedOut;

        /// <summary>
        /// Receives the exception that the capture worker's run ended with.
        /// </summary>
        public delegate void CaptureErrorEventHandler(Exception error);
        public event CaptureErrorEventHandler CaptureError;

        /// <summary>
        /// Carries the string the card worker stores in CardReadCompletedEventArgs, under the same
        /// conditions as CaptureCompleted.
        /// </summary>
        public delegate void CardReadCompletedEventHandler(string cardReadCompletedEventArgs);
        public event CardReadCompletedEventHandler CardReadCompleted;

        /// <summary>
        /// Raised only after StopReadCard has run, and only when a subscriber exists at timeout.
        /// </summary>
        public delegate void CardReadTimedOutEventHandler();
        public event CardReadTimedOutEventHandler CardReadTimedOut;

        public delegate void CardReadErrorEventHandler(Exception error);
        public event CardReadErrorEventHandler CardReadError;

        /// <summary>
        /// Carries the worker's UploadCompletedEventArgs string. The upload worker's own timeout
        /// raises no public event.
        /// </summary>
        public delegate void UploadCompletedEventHandler(string uploadCompletedEventArgs);
        public event UploadCompletedEventHandler UploadCompleted;

        public delegate void UploadErrorEventHandler(Exception error);
        public event UploadErrorEventHandler UploadError;

        /// <summary>
        /// Filled field by field from the match monitor's FoundMatchLog event; the event is skipped
        /// when no one has subscribed.
        /// </summary>
        public delegate void MatchLogEventHandler(MatchLogEventArgs matchLogEventArgs);
        public event MatchLogEventHandler MatchLog;

        /// <summary>
        /// Filled field by field from the match monitor's FoundMatchData event. A field added to
        /// the monitor's args must also be copied in _matchMonitorThread_FoundMatchData.
        /// </summary>
        public delegate void MatchDataEventHandler(MatchDataEventArgs matchDataEventArgs);
        public event MatchDataEventHandler MatchData;

        /// <summary>
        /// Fed by the door monitor worker, which polls at the period read from the
        /// door_polling_period file.
        /// </summary>
        public delegate void DoorStatusEventHandler(DoorStatusEventArgs doorStatusEventArgs);
        public event DoorStatusEventHandler DoorStatus;

        /// <summary>
        /// Forwards the capture worker's preview args object unchanged.
        /// </summary>
        public delegate void PreviewImageEventHandler(PreviewImageEventArgs previewImageEventArgs);
        public event PreviewImageEventHandler PreviewImage;

        /// <summary>
        /// Forwards the upload worker's integer progress value unchanged.
        /// </summary>
        public delegate void ProgressStatusEventHandler(int progressStatusEventArgs);
        public event ProgressStatusEventHandler ProgressStatus;

        public delegate void DoneStatusEventHandler(string doneStatusEventArgs);
        public event DoneStatusEventHandler DoneStatus;

        #endregion

        #region sdk

        #region ic card register
        /// <summary>
        /// RawData, ImageData and VerticalFlip are copied into the capture worker on every
        /// StartCapture call. A change made while a capture runs therefore only takes effect at the
        /// next StartCapture.
        /// </summary>
        public bool RawData = true;
        public bool ImageData = true;
        public bool VerticalFlip = false;
        /// <summary>
        /// Copied onto the capture worker's CameraOperations on every StartCapture, before Start is
        /// called on that object.
        /// </summary>
        public bool YUVSub2Mode = true;
        public bool FaceYUVSub2Mode = true;
        #endregion

        #region string literal

        public static string Left { get { return _left; } }
        public static string Right { get { return _right; } }
        public static string IrisFace { get { return _irisFace; } }

        #endregion

        #region int literals

        /// <summary>
        /// Values 0 to 3 match the first four UMXFace positions: FarOffFace 0, FarOnFace 1,
        /// NearOffFace 2, NearOnFace 3. They do not match UMXImage, where FarOffFace is 3.
        /// </summary>
        private const int _farOff = 0;
        private const int _farOn = 1;
        private const int _nearOff = 2;
        private const int _nearOn = 3;

        #region utility

        public static int FarOff { get { return _farOff; } }
        public static int FarOn { get { return _farOn; } }
        public static int NearOff { get { return _nearOff; } }
        public static int NearOn { get { return _nearOn; } }

        #endregion

        #endregion

        #region members

        /// <summary>
        /// Set by Connect or StealConnect; Close and Disconnect stop the heartbeat worker only
        /// while it is true.
        /// </summary>
        private bool _heartBeatOn = false;
        /// <summary>
        /// Every worker field is created on first use and then reused. The Stop helpers for the
        /// monitors and heartbeat null their field, so the next Start builds a fresh worker.
        /// </summary>
        private UploadThread _uploadThread = null;
        private CaptureThread _captureThread = null;
        private CardThread _cardThread = null;
        private MatchMonitorThread _matchMonitorThread = null;
        private DoorStatusMonitorThread _doorStatusMonitorThread = null;
        
        private HeartBeatThread _heartBeatThread = null;
        /// <summary>
        /// Holds the expected serial number from the constructor, and after CheckSerialNumber the
        /// one the device reported. Monitor workers capture the value current when they are
        /// created.
        /// </summary>
        private string _ipAddress;
        private string _serialNumber;
        /// <summary>
        /// When false, CheckSerialNumber accepts any device and adopts its serial number.
        /// </summary>
        private bool _checkSNEnabled;

        /// <summary>
        /// The single connection created in the constructor. Every operations object and every
        /// worker goes through it. Close and Disconnect close it but leave the field set, so later
        /// calls reuse the same object.
        /// </summary>
        private UMXLockingConnection _emaLockingConnection = null;

        #endregion

        #region utility

        /// <summary>
        /// Called by Connect and StealConnect only after the lock is held. On a mismatch with
        /// checking enabled, it releases the lock and closes the connection before throwing
        /// InvalidSerialNumberException with the expected number, so the caller is left
        /// disconnected. Otherwise it stores the device's serial number.
        /// </summary>
        internal void CheckSerialNumber()
        {
            CameraConfigurationOperations cfgOp = new CameraConfigurationOperations(_emaLockingConnection);

            CameraConfiguration cfg = cfgOp.GetCameraData();

            // String != is an ordinal, case-sensitive comparison, so a difference in case or in
            // surrounding whitespace counts as a mismatch.
            if (_checkSNEnabled && cfg.SerialNumber != _serialNumber)
            {
                _emaLockingConnection.Unlock();
                _emaLockingConnection.Close();
                throw new InvalidSerialNumberException(_serialNumber);
            }

            _serialNumber = cfg.SerialNumber;
        }

        /// <summary>
        /// On first use it builds the door worker with a polling period read from a
        /// door_polling_period file beside the executing assembly. When the worker already exists,
        /// it only starts it again.
        /// </summary>
        internal void StartDoorStatusMonitorThread()
        {
            if (_doorStatusMonitorThread == null)
            {

                //<door_state_modified>
                // To support for previous version. 1.4.0
                //
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\door_polling_period";
                // A missing file is created and seeded with "1000". Later runs keep any value an
                // operator has written there.
                if (File.Exists(path) == false)
                {
                    FileStream fs = File.Create(path);
                    fs.Close();
                    File.WriteAllText(path, "1000");
                }
                // Int32.Parse below accepts leading and trailing whitespace, so a trailing newline
                // in the file is fine. Any non-numeric content throws FormatException out of
                // Connect.
                string door_polling_period_str = File.ReadAllText(path);
                //</door_state_modified>

                _doorStatusMonitorThread = new DoorStatusMonitorThread(new ConfigOperations(_emaLockingConnection), _serialNumber, Int32.Parse(door_polling_period_str));
                // Cancellation support lets StopDoorStatusMonitorThread call CancelAsync.
                _doorStatusMonitorThread.WorkerSupportsCancellation = true;
                // Subscribed once, when the worker is created, so restarting the same worker does
                // not add duplicate handlers.
                _doorStatusMonitorThread.CurDoorStatus += _doorStatusMonitorThread_CurDoorStatus;
            }

            _doorStatusMonitorThread.RunWorkerAsync();
        }

        // <door_state_modified>
        // 2015/08/18
        //
        private void _doorStatusMonitorThread_CurDoorStatus(AlraTo.UMXClient.Events.CurDoorStatusEventArgs curDoorStatusEventArgs)
        {
            // Copies the four door signals into the public args type; nothing is built when
            // DoorStatus has no subscribers.
            if (DoorStatus != null)
            {
                DoorStatusEventArgs doorStatusEventArgs = new DoorStatusEventArgs();
                doorStatusEventArgs.DoorSensor = curDoorStatusEventArgs.DoorSensor;
                doorStatusEventArgs.RTE = curDoorStatusEventArgs.RTE;
                doorStatusEventArgs.Relay = curDoorStatusEventArgs.Relay;
                doorStatusEventArgs.Tamper = curDoorStatusEventArgs.Tamper;
                DoorStatus(doorStatusEventArgs);
            }
        }
        // </door_state_modified>

        internal void StopDoorStatusMonitorThread()
        {
            // CancelAsync only requests cancellation and does not wait. The old worker may still
            // be finishing after its reference is dropped here.
            if (_doorStatusMonitorThread != null)
            {
                if (_doorStatusMonitorThread.IsBusy)
                {
                    _doorStatusMonitorThread.CancelAsync();                    
                }
                _doorStatusMonitorThread = null;
            }
        }

        /// <summary>
        /// Same lazy creation as the door monitor, with no event wiring: the heartbeat worker
        /// raises nothing that the client forwards.
        /// </summary>
        internal void StartHeartBeatThread()
        {
            if (_heartBeatThread == null)
            {                
                _heartBeatThread = new HeartBeatThread(new HeartBeatOperations(_emaLockingConnection));

                _heartBeatThread.WorkerSupportsCancellation = true;
            }

            _heartBeatThread.RunWorkerAsync();
        }

        /// <summary>
        /// Only called while _heartBeatOn is true. A busy worker is asked to cancel and its
        /// reference is dropped without waiting.
        /// </summary>
        internal void StopHeartBeatThread()
        {
            if (_heartBeatThread != null)
            {
                if (_heartBeatThread.IsBusy)
                {
                    _heartBeatThread.CancelAsync();
                }
                _heartBeatThread = null;
            }
        }

        /// <summary>
        /// The monitor receives a log view and a match view over the shared connection, plus the
        /// serial number current at creation. A later change to _serialNumber reaches only a worker
        /// built after StopMatchMonitorThread.
        /// </summary>
        internal void StartMatchMonitorThread()
        {
            if (_matchMonitorThread == null)
            {
                _matchMonitorThread = new MatchMonitorThread(new LogOperations(_emaLockingConnection), new MatchOperations(_emaLockingConnection), _serialNumber);
                _matchMonitorThread.WorkerSupportsCancellation = true;
                _matchMonitorThread.FoundMatchLog += _matchMonitorThread_FoundMatchLog;
                _matchMonitorThread.FoundMatchData += _matchMonitorThread_FoundMatchData;
            }

            _matchMonitorThread.RunWorkerAsync();
        }

        /// <summary>
        /// Always writes a console line, even without subscribers. It then copies every field one
        /// to one into MatchDataEventArgs, including the bitmap byte arrays as references.
        /// </summary>
        void _matchMonitorThread_FoundMatchData(FoundMatchDataEventArgs foundMatchDataEventArgs)
        {
            Console.WriteLine("Found match data " + foundMatchDataEventArgs.Timestamp);
            if (MatchData != null)
            {
                MatchDataEventArgs matchDataEventArgs = new MatchDataEventArgs();

                matchDataEventArgs.Completed = foundMatchDataEventArgs.Completed;
                matchDataEventArgs.EncounterId = foundMatchDataEventArgs.EncounterId;
                matchDataEventArgs.Timestamp = foundMatchDataEventArgs.Timestamp;
                matchDataEventArgs.SerialNumber = foundMatchDataEventArgs.SerialNumber;
                matchDataEventArgs.UUID = foundMatchDataEventArgs.UUID;
                matchDataEventArgs.LogId = foundMatchDataEventArgs.LogId;

                matchDataEventArgs.LeftEye = foundMatchDataEventArgs.LeftEye;
                matchDataEventArgs.LeftEye8bitBmpByteArray = foundMatchDataEventArgs.LeftEye8bitBmpByteArray;
                matchDataEventArgs.LeftEyeImageQualityMetrics = foundMatchDataEventArgs.LeftEyeImageQualityMetrics;

                matchDataEventArgs.RightEye = foundMatchDataEventArgs.RightEye;
                matchDataEventArgs.RightEye8bitBmpByteArray = foundMatchDataEventArgs.RightEye8bitBmpByteArray;
                matchDataEventArgs.RightEyeImageQualityMetrics = foundMatchDataEventArgs.RightEyeImageQualityMetrics;

                matchDataEventArgs.IrisTemplate = foundMatchDataEventArgs.IrisTemplate;

                matchDataEventArgs.IrisOffFace = foundMatchDataEventArgs.IrisOffFace;
                matchDataEventArgs.IrisOffFace24bitBmpByteArray = foundMatchDataEventArgs.IrisOffFace24bitBmpByteArray;

                matchDataEventArgs.FarOffFace = foundMatchDataEventArgs.FarOffFace;
                matchDataEventArgs.FarOffFace24bitBmpByteArray = foundMatchDataEventArgs.FarOffFace24bitBmpByteArray;
                matchDataEventArgs.FarOffFaceFeatureInfo = foundMatchDataEventArgs.FarOffFaceFeatureInfo;
                matchDataEventArgs.FarOffFaceFeature = foundMatchDataEventArgs.FarOffFaceFeature;

                matchDataEventArgs.FarOnFace = foundMatchDataEventArgs.FarOnFace;
                matchDataEventArgs.FarOnFace8bitBmpByteArray = foundMatchDataEventArgs.FarOnFace8bitBmpByteArray;
                matchDataEventArgs.FarOnFaceFeatureInfo = foundMatchDataEventArgs.FarOnFaceFeatureInfo;
                matchDataEventArgs.FarOnFaceFeature = foundMatchDataEventArgs.FarOnFaceFeature;

                matchDataEventArgs.NearOffFace = foundMatchDataEventArgs.NearOffFace;
                matchDataEventArgs.NearOffFace24bitBmpByteArray = foundMatchDataEventArgs.NearOffFace24bitBmpByteArray;
                matchDataEventArgs.NearOffFaceFeatureInfo = foundMatchDataEventArgs.NearOffFaceFeatureInfo;
                matchDataEventArgs.NearOffFaceFeature = foundMatchDataEventArgs.NearOffFaceFeature;

                matchDataEventArgs.NearOnFace = foundMatchDataEventArgs.NearOnFace;
                matchDataEventArgs.NearOnFace8bitBmpByteArray = foundMatchDataEventArgs.NearOnFace8bitBmpByteArray;
                matchDataEventArgs.NearOnFaceFeatureInfo = foundMatchDataEventArgs.NearOnFaceFeatureInfo;
                matchDataEventArgs.NearOnFaceFeature = foundMatchDataEventArgs.NearOnFaceFeature;

                MatchData(matchDataEventArgs);
            }
        }

        /// <summary>
        /// Logs the match info and timestamp to the console, then copies the five log fields into
        /// the public args.
        /// </summary>
        void _matchMonitorThread_FoundMatchLog(FoundMatchLogEventArgs foundMatchLogEventArgs)
        {
            Console.WriteLine("Found match " + foundMatchLogEventArgs.Info + " " + foundMatchLogEventArgs.Timestamp);
            if (MatchLog != null)
            {
                MatchLogEventArgs matchLogEventArgs = new MatchLogEventArgs();

                matchLogEventArgs.Type = foundMatchLogEventArgs.Type;
                matchLogEventArgs.SubjectUID = foundMatchLogEventArgs.SubjectUID;
                matchLogEventArgs.Info = foundMatchLogEventArgs.Info;
                matchLogEventArgs.Timestamp = foundMatchLogEventArgs.Timestamp;
                matchLogEventArgs.SerialNumber = foundMatchLogEventArgs.SerialNumber;

                MatchLog(matchLogEventArgs);
            }
        }

        /// <summary>
        /// Cancels without waiting and clears the field, as the other Stop helpers do.
        /// </summary>
        internal void StopMatchMonitorThread()
        {
            if (_matchMonitorThread != null)
            {
                if (_matchMonitorThread.IsBusy)
                {
                    _matchMonitorThread.CancelAsync();
                }
                _matchMonitorThread = null;
            }
        }

        #endregion

        #region construction / destruction

        /// <summary>
        /// Only stores the settings and creates the connection object. Opening and locking happen
        /// later in Connect or StealConnect.
        /// </summary>
        public Client(string ipAddress, string serialNumber, bool checkSNEnabled)
        {
            this._ipAddress = ipAddress;
            this._serialNumber = serialNumber;
            this._checkSNEnabled = checkSNEnabled;

            this._emaLockingConnection = new UMXLockingConnection(_ipAddress);
        }

        #endregion

        #region comm operations

        /// <summary>
        /// Shared monitor for the public device calls, so only one such call uses the connection at
        /// a time. The UserInfo methods further down do not take it. C# lock is re-entrant, so a
        /// locked method can call another locked method on the same thread.
        /// </summary>
        object thisLock = new object();

        #region firmware upload

        /// <summary>
        /// Tells the device an upload is coming through configOperations.UploadFW, then hands the
        /// file to the upload worker. The device call is made before the worker starts.
        /// </summary>
        public void UploadFW(string filename, bool forceUpdate)
        {
            lock (thisLock)
            {
                // Only the empty string returns early here, and it returns before the device is
                // contacted.
                if (filename == "") return;

                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                configOperations.UploadFW(forceUpdate);

                // Handlers are attached only when the worker is first created, so repeated uploads
                // do not raise each event twice.
                if (_uploadThread == null)
                {
                    _uploadThread = new UploadThread(new ConfigOperations(_emaLockingConnection));

                    _uploadThread.WorkerSupportsCancellation = true;
                    _uploadThread.RunWorkerCompleted += _uploadThread_RunWorkerCompleted;
                    _uploadThread.ProgressStatusEvent += _uploadThread_ProgressStatusEvent;
                    _uploadThread.DoneStatusEvent += _uploadThread_DoneStatusEvent;
                    _uploadThread.TimeOutEvent += _uploadThread_TimeOutEvent;
                }

                // Filename and Forceupgrade are copied into the worker on every call, so each
                // upload sends its own file.
                _uploadThread.Filename = filename;
                _uploadThread.Forceupgrade = forceUpdate;

                _uploadThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Left empty, so an upload timeout produces no public event.
        /// </summary>
        private void _uploadThread_TimeOutEvent()
        {
        }

        private void _uploadThread_ProgressStatusEvent(int progressStatusEventArgs)
        {
            if (ProgressStatus != null)
            {
                ProgressStatus(progressStatusEventArgs);
            }
        }

        private void _uploadThread_DoneStatusEvent(string doneStatusEventArgs)
        {
            if (DoneStatus != null)
            {
                DoneStatus(doneStatusEventArgs);
            }
        }

        /// <summary>
        /// Order of checks: an error goes to UploadError; a cancellation raises nothing; otherwise
        /// Result is cast to bool, and only true raises UploadCompleted.
        /// </summary>
        private void _uploadThread_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                if (UploadError != null)
                {
                    UploadError(e.Error);
                }
            }
            else if (!e.Cancelled)
            {
                if ((bool)e.Result)
                {
                    if (UploadCompleted != null)
                    {
                        UploadCompleted(_uploadThread.UploadCompletedEventArgs);
                    }
                }
            }
        }

        #endregion

        #region mode

        /// <summary>
        /// Stops the match and door monitors and, if it was started, the heartbeat. It then unlocks
        /// if the lock is held and closes the connection. Unlike Disconnect, it does not detach the
        /// capture worker's handlers and it returns nothing.
        /// </summary>
        public void Close()
        {
            lock (thisLock)
            {
                StopMatchMonitorThread();

                StopDoorStatusMonitorThread();

                if (_heartBeatOn) StopHeartBeatThread();

                if (_emaLockingConnection != null)
                {
                    if (_emaLockingConnection.State == UMXLockState.Locked)
                    {
                        _emaLockingConnection.Unlock();
                    }
                    _emaLockingConnection.Close();
                }
            }
        }

        /// <summary>
        /// Opens with the given timeout (default -1) and tries to take the device lock. When the
        /// lock is not obtained it returns false and leaves the connection open. When it is
        /// obtained, it checks the serial number, writes the slave-mode timeout, starts the
        /// requested workers and returns true.
        /// </summary>
        public bool Connect(bool matchPolling = true, bool doorPolling = true, bool heartBeatOn = false, int timeout = -1)
        {
            lock (thisLock)
            {
                bool rtn = false;

                _emaLockingConnection.Open(timeout);

                _emaLockingConnection.TryLock();

                if (_emaLockingConnection.State == UMXLockState.Locked)
                {
                    // May throw after closing the connection; see CheckSerialNumber.
                    CheckSerialNumber();

                    _heartBeatOn = heartBeatOn;

                    ConfigOperations configOp = new ConfigOperations(_emaLockingConnection);

                    // To change slavemodetimeout (0x4c009 = 0 -> retore default, 60000 ->  specific time (ms))
                    // cancel by heartbeat from slave mode
                    string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\slave_mode_timeout";
                    // The first run creates slave_mode_timeout beside the assembly, holding
                    // "60000" when heartbeat is on and "0" otherwise. A failed write is swallowed
                    // and leaves the file empty, and an empty file makes Int32.Parse throw on the
                    // next heartbeat connect.
                    if (File.Exists(path) == false)
                    {
                        FileStream fs = File.Create(path);
                        fs.Close();
                        try
                        {
                            if (_heartBeatOn == true) File.WriteAllText(path, "60000"); else File.WriteAllText(path, "0");
                        }
                        catch (Exception)
                        {
                        }
                    }
                    string str_timeout = "";
                    // With heartbeat on, the file's value is used, except that 0 is replaced by
                    // 60000: a file holding "0" sends 60000, and one holding "30000" sends 30000.
                    // With heartbeat off, 0 is always sent and the file is not read.
                    if (_heartBeatOn == true)
                    {
                        str_timeout = File.ReadAllText(path);
                        if (Int32.Parse(str_timeout) == 0)
                            str_timeout = "60000";
                    }
                    else
                        str_timeout = "0";

                    configOp.SetConfigInt("launcher.device.hidden.slavemodetimeout", Int32.Parse(str_timeout));

                    // Workers start only after the timeout has been written, in the order match,
                    // door, heartbeat.
                    if (matchPolling) StartMatchMonitorThread();

                    if (doorPolling) StartDoorStatusMonitorThread();

                    if (_heartBeatOn) StartHeartBeatThread();

                    rtn = true;
                }
                return rtn;
            }
        }

        /// <summary>
        /// Same sequence as Connect except that StealLock replaces TryLock. The two bodies are
        /// otherwise identical, so a change to one should be made to the other.
        /// </summary>
        public bool StealConnect(bool matchPolling = true, bool doorPolling = true, bool heartBeatOn = false, int timeout = -1)
        {
            lock (thisLock)
            {
                bool rtn = false;

                _emaLockingConnection.Open(timeout);

                _emaLockingConnection.StealLock();

                if (_emaLockingConnection.State == UMXLockState.Locked)
                {
                    CheckSerialNumber();

                    _heartBeatOn = heartBeatOn;

                    ConfigOperations configOp = new ConfigOperations(_emaLockingConnection);

                    // To change slavemodetimeout (0x4c009 = 0 -> retore default, 60000 ->  specific time (ms))
                    // cancel by heartbeat from slave mode
                    string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\slave_mode_timeout";
                    if (File.Exists(path) == false)
                    {
                        FileStream fs = File.Create(path);
                        fs.Close();
                        try
                        {
                            if (_heartBeatOn == true) File.WriteAllText(path, "60000"); else File.WriteAllText(path, "0");
                        }
                        catch (Exception)
                        {
                        }
                    }
                    string str_timeout = "";
                    if (_heartBeatOn == true)
                    {
                        str_timeout = File.ReadAllText(path);
                        if (Int32.Parse(str_timeout) == 0)
                            str_timeout = "60000";
                    }
                    else
                        str_timeout = "0";

                    configOp.SetConfigInt("launcher.device.hidden.slavemodetimeout", Int32.Parse(str_timeout));

                    if (matchPolling) StartMatchMonitorThread();

                    if (doorPolling) StartDoorStatusMonitorThread();

                    if (_heartBeatOn) StartHeartBeatThread();

                    rtn = true;
                }
                return rtn;
            }
        }

        /// <summary>
        /// Like Close, but it also cancels the capture worker and unsubscribes its completion and
        /// preview handlers before dropping it, so a late finish raises no CaptureCompleted or
        /// PreviewImage. Card and upload workers are left alone. It returns true whenever the
        /// connection object exists.
        /// </summary>
        public bool Disconnect()
        {
            lock (thisLock)
            {
                bool rtn = false;
                StopMatchMonitorThread();

                StopDoorStatusMonitorThread();

                if (_heartBeatOn) StopHeartBeatThread();

                if (_captureThread != null)
                {
                    if (_captureThread.IsBusy) _captureThread.CancelAsync();
                    _captureThread.RunWorkerCompleted -= _captureThread_RunWorkerCompleted;
                    _captureThread.PreviewImageEvent -= _captureThread_PreviewImageEvent;
                    _captureThread = null;
                }

                if (_emaLockingConnection != null)
                {
                    if (_emaLockingConnection.State == UMXLockState.Locked)
                    {
                        _emaLockingConnection.Unlock();
                    }
                    _emaLockingConnection.Close();
                    rtn = true;
                }
                return rtn;
            }
        }

        /// <summary>
        /// Reports only whether the device lock is held, not whether the network link is still
        /// alive.
        /// </summary>
        public bool IsConnected()
        {
            lock (thisLock)
            {                
                if (_emaLockingConnection != null && _emaLockingConnection.State == UMXLockState.Locked)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // works for Recog mode only
        // template is BASE64 encoded
        // pre-requisite is the existence of the Subject, to be added to 'subject' table.
        public void MatchTemplate(EnrolTemplate irisTemplate, string uuid, string name, string seqUid)
        {
            // Throws InvalidCaptureModeException unless the device reports Recog mode. Match data
            // is cleared before the template is sent.
            lock (thisLock)
            {
                CameraConfigurationOperations cameraConfigurationOperations = new CameraConfigurationOperations(_emaLockingConnection);
                CameraConfiguration cameraConfiguration = cameraConfigurationOperations.GetCameraData();

                if (cameraConfiguration.CameraMode != UMXMode.Recog.ToString())
                {
                    throw new InvalidCaptureModeException(cameraConfiguration.CameraMode);
                }

                MatchOperations matchOperations = new MatchOperations(_emaLockingConnection);
                matchOperations.ClearMatchData();

                CameraOperations cameraOperations = new CameraOperations(_emaLockingConnection);
                cameraOperations.MatchTemplate(irisTemplate, uuid, name, seqUid);
            }
        }

        // card
        public bool IsCardReadStarted()
        {
            // True only while a card worker exists and is busy.
            lock (thisLock)
            {
                if (IsCardThreadRunning())
                    return true;
                else
                    return false;
            }
        }

        // works for Slave mode only
        public void StartReadCard(double timeout)
        {
            // Requires Slave mode. The device is told to start reading before the worker begins
            // waiting, and the timeout is passed as the worker's argument. Handlers are wired
            // once, when the worker is created.
            lock (thisLock)
            {
                CameraConfigurationOperations cameraConfigurationOperations = new CameraConfigurationOperations(_emaLockingConnection);
                CameraConfiguration cameraConfiguration = cameraConfigurationOperations.GetCameraData();

                if (cameraConfiguration.CameraMode != UMXMode.Slave.ToString())
                {
                    throw new InvalidCaptureModeException(cameraConfiguration.CameraMode);
                }

                ControlOperations controlOperations = new ControlOperations(_emaLockingConnection);
                controlOperations.StartReadCard();

                if (_cardThread == null)
                {
                    _cardThread = new CardThread(new ControlOperations(_emaLockingConnection));

                    _cardThread.WorkerSupportsCancellation = true;
                    _cardThread.RunWorkerCompleted += _cardThread_RunWorkerCompleted;
                    _cardThread.TimeOutEvent += _cardThread_TimeOutEvent;
                }

                _cardThread.RunWorkerAsync(timeout);
            }
        }

        /// <summary>
        /// Cancels the worker, then sleeps one second while holding thisLock, which blocks every
        /// other locked call for that time. If the mode is no longer Slave it throws after
        /// cancelling, and the device stop is not sent.
        /// </summary>
        public void StopReadCard()
        {
            lock (thisLock)
            {
                if (_cardThread != null)
                {
                    if (_cardThread.IsBusy) _cardThread.CancelAsync();
                }

                System.Threading.Thread.Sleep(1000);

                CameraConfigurationOperations cameraConfigurationOperations = new CameraConfigurationOperations(_emaLockingConnection);
                CameraConfiguration cameraConfiguration = cameraConfigurationOperations.GetCameraData();

                if (cameraConfiguration.CameraMode != UMXMode.Slave.ToString())
                {
                    throw new InvalidCaptureModeException(cameraConfiguration.CameraMode);
                }

                ControlOperations controlOperations = new ControlOperations(_emaLockingConnection);
                controlOperations.StopReadCard();
            }
        }

        private bool IsCardThreadRunning()
        {
            if (_cardThread == null) return false;

            if (!_cardThread.IsBusy) return false;

            return true;
        }

        /// <summary>
        /// The device read is stopped only when a CardReadTimedOut subscriber exists. With no
        /// subscriber this handler does nothing.
        /// </summary>
        private void _cardThread_TimeOutEvent()
        {
            if (CardReadTimedOut != null)
            {
                StopReadCard();

                CardReadTimedOut();
            }
        }

        /// <summary>
        /// Same error, cancellation and bool result rules as the upload completion handler, ending
        /// in CardReadCompleted.
        /// </summary>
        private void _cardThread_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                if (CardReadError != null)
                {
                    CardReadError(e.Error);
                }
            }
            else if (!e.Cancelled)
            {
                if ((bool)e.Result)
                {
                    if (CardReadCompleted != null)
                    {
                        CardReadCompleted(_cardThread.CardReadCompletedEventArgs);
                    }
                }
            }
        }

        // capture
        public bool IsCaptureStarted()
        {
            // True only while the capture worker exists and is busy; SetMode relies on the same
            // test.
            lock (thisLock)
            {
                if (IsCaptureThreadRunning())
                    return true;
                else
                    return false;
            }
        }

        // RawData can be true in slave mode only
        // ImageData can be true in slave mode only
        // Image Number can be '0' in slave mode on only (snapper), this will be fixed to '0' in backend
        // NearOff, NearOn, FarOff, FarOn in enrol mode only
        public void StartCapture(double timeout, bool faceMode = false, bool glassesMode = false, bool bothEyeMode = false,
            bool eitherEyeMode = false, bool faceFullResolution = false, bool recogMode = false)
        {
            // Requires Slave mode and clears stored biometric data first. The worker and its own
            // CameraOperations are created once. On each call the YUV flags are copied in, the
            // camera is started with the mode flags, the capture flags are copied, and the worker
            // runs with the timeout.
            lock (thisLock)
            {
                CameraConfigurationOperations cameraConfigurationOperations = new CameraConfigurationOperations(_emaLockingConnection);
                CameraConfiguration cameraConfiguration = cameraConfigurationOperations.GetCameraData();

                if (cameraConfiguration.CameraMode != UMXMode.Slave.ToString())
                {
                    throw new InvalidCaptureModeException(cameraConfiguration.CameraMode);
                }

                BiometricOperations biometricOperations = new BiometricOperations(_emaLockingConnection);
                biometricOperations.ClearBiometricData();

                if (_captureThread == null)
                {
                    _captureThread = new CaptureThread(new BiometricOperations(_emaLockingConnection), new DeviceInfoOperations(_emaLockingConnection));
                    _captureThread._cameraOperations = new CameraOperations(_emaLockingConnection);

                    _captureThread.WorkerSupportsCancellation = true;
                    _captureThread.RunWorkerCompleted += _captureThread_RunWorkerCompleted;
                    _captureThread.PreviewImageEvent += _captureThread_PreviewImageEvent;
                    _captureThread.TimeOutEvent += _captureThread_TimeOutEvent;
                }

                _captureThread._cameraOperations.YUVSub2Mode = YUVSub2Mode;
                _captureThread._cameraOperations.FaceYUVSub2Mode = FaceYUVSub2Mode;

                _captureThread._cameraOperations.Start(faceMode, glassesMode, bothEyeMode, eitherEyeMode, faceFullResolution, recogMode);

                _captureThread._rawData = RawData;
                _captureThread._verticalFlip = VerticalFlip;
                _captureThread._imageData = ImageData;

                _captureThread.RunWorkerAsync(timeout);
            }
        }

        /// <summary>
        /// Acts only when a CaptureTimedOut subscriber exists. Depending on the CaptureWideView
        /// result, it raises the event directly or runs StopCapture first, which takes thisLock and
        /// sleeps for a second.
        /// </summary>
        private void _captureThread_TimeOutEvent()
        {
            if (CaptureTimedOut != null)
            {
                CameraOperations cameraOperations = new CameraOperations(_emaLockingConnection);

                if (cameraOperations.CaptureWideView()) // Capture failed, stop still
                {
                    CaptureTimedOut();
                }
                else
                {
                    StopCapture();

                    CaptureTimedOut();
                }
            }
        }

        /// <summary>
        /// Forwards previews only while a subscriber exists.
        /// </summary>
        private void _captureThread_PreviewImageEvent(PreviewImageEventArgs previewImageEventArgs)
        {
            if (PreviewImage != null)
            {
                PreviewImage(previewImageEventArgs);
            }
        }

        /// <summary>
        /// Error goes to CaptureError; a cancelled run raises nothing; a false result raises
        /// nothing; true raises CaptureCompleted with the worker's stored args.
        /// </summary>
        private void _captureThread_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                if (CaptureError != null)
                {
                    CaptureError(e.Error);
                }
            }
            else if (!e.Cancelled)
            {
                if ((bool) e.Result)
                {
                    if (CaptureCompleted != null)
                    {
                        CaptureCompleted(_captureThread.CaptureCompletedEventArgs);
                    }
                }
            }
        }

        // Device
        public void PowerOff() 
        {
            // Sends the command through a new CameraOperations under thisLock, as Reboot does
            // below.
            lock (thisLock)
            {
                CameraOperations cameraOperations = new CameraOperations(_emaLockingConnection);
                cameraOperations.PowerOff();
            }
        }

        public void Reboot() 
        {
            lock (thisLock)
            {
                CameraOperations cameraOperations = new CameraOperations(_emaLockingConnection);
                cameraOperations.Reboot();
            }
        }

        /// <summary>
        /// The date string is passed through unchanged; its format is decided by
        /// CameraOperations.SetDeviceTime.
        /// </summary>
        public void SetDeviceTime(string date) 
        {
            lock (thisLock)
            {
                CameraOperations cameraOperations = new CameraOperations(_emaLockingConnection);
                cameraOperations.SetDeviceTime(date);
            }
        }

        /// <summary>
        /// Same pattern as StopReadCard: cancel, wait one second while holding the lock, check for
        /// Slave mode, then tell the camera to stop.
        /// </summary>
        public void StopCapture()
        {
            lock (thisLock)
            {
                if (_captureThread != null)
                {
                    if (_captureThread.IsBusy) _captureThread.CancelAsync();
                }

                System.Threading.Thread.Sleep(1000);

                CameraConfigurationOperations cameraConfigurationOperations = new CameraConfigurationOperations(_emaLockingConnection);
                CameraConfiguration cameraConfiguration = cameraConfigurationOperations.GetCameraData();

                if (cameraConfiguration.CameraMode != UMXMode.Slave.ToString())
                {
                    throw new InvalidCaptureModeException(cameraConfiguration.CameraMode);
                }

                CameraOperations cameraOperations = new CameraOperations(_emaLockingConnection);
                cameraOperations.Stop();
            }
        }

        /// <summary>
        /// Reads the version text from the device under thisLock.
        /// </summary>
        public string GetVersion()
        {
            lock (thisLock)
            {
                DeviceInfoOperations deviceInfoOperations = new DeviceInfoOperations(_emaLockingConnection);
                return deviceInfoOperations.GetVersion();
            }
        }

        /// <summary>
        /// Returns the integer reported by SubjectOperations.GetRecordVersion.
        /// </summary>
        public int GetRecordVersion()
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                return subjectOperations.GetRecordVersion();
            }
        }

        // UserInfo
        // Add
        public void AddUserInfo(UserInfo userinfo)
        {
            // This group of six UserInfo methods runs without thisLock, unlike the face and
            // subject calls around it.
            UserInfoOperations userInfoOperations = new UserInfoOperations(_emaLockingConnection);
            userInfoOperations.AddUserInfo(userinfo);
        }

        // Retrieve
        public List<UserInfo> GetAllUserInfo()
        {
            UserInfoOperations userInfoOperations = new UserInfoOperations(_emaLockingConnection);
            return userInfoOperations.GetAllUserInfo();
        }

        // Retrieve by UUID
        public UserInfo GetUserInfoByUUID(string uuid)
        {
            UserInfoOperations userInfoOperations = new UserInfoOperations(_emaLockingConnection);
            return userInfoOperations.GetUserInfoByUUID(uuid);
        }

        // Retrieve by Card
        public UserInfo GetUserInfoByCard(string card)
        {
            UserInfoOperations userInfoOperations = new UserInfoOperations(_emaLockingConnection);
            return userInfoOperations.GetUserInfoByCard(card);
        }

        // Update by UUID
        public void UpdateUserInfoByUUID(UserInfo userInfo)
        {
            UserInfoOperations userInfoOperations = new UserInfoOperations(_emaLockingConnection);
            userInfoOperations.UpdateUserInfoByUUID(userInfo);
        }

        // Delete by UUID
        public void DeleteUserInfoByUUID(string uuid)
        {
            UserInfoOperations userInfoOperations = new UserInfoOperations(_emaLockingConnection);
            userInfoOperations.DeleteUserInfoByUUID(uuid);
        }

        // Face
        public void AddFace(Face face)
        {
            // Each face call opens a new FaceOperations under thisLock; faces are addressed by
            // faceUID and subId.
            lock (thisLock)
            {
                FaceOperations faceOperations = new FaceOperations(_emaLockingConnection);
                faceOperations.AddFace(face);
            }
        }

        public List<Face> GetFaces()
        {
            lock (thisLock)
            {
                FaceOperations faceOperations = new FaceOperations(_emaLockingConnection);
                return faceOperations.GetFaces();
            }
        }

        public List<Face> GetFaces(string faceUID)
        {
            lock (thisLock)
            {
                FaceOperations faceOperations = new FaceOperations(_emaLockingConnection);
                return faceOperations.GetFaces(faceUID);
            }
        }

        public Face GetFace(string faceUID, int subId)
        {
            lock (thisLock)
            {
                FaceOperations faceOperations = new FaceOperations(_emaLockingConnection);
                return faceOperations.GetFace(faceUID, subId);
            }
        }

        public void DeleteFace(string faceUID, int subId)
        {
            lock (thisLock)
            {
                FaceOperations faceOperations = new FaceOperations(_emaLockingConnection);
                faceOperations.DeleteFace(faceUID, subId);
            }
        }

        public void UpdateFace(Face face)
        { 
            lock (thisLock)
            {
                FaceOperations faceOperations = new FaceOperations(_emaLockingConnection);
                faceOperations.UpdateFace(face);
            }
        }

        public List<User> GetUserList() 
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                return subjectOperations.GetUserList();
            }
        }

        /// <summary>
        /// Passes the literal "-delete all-" to DeleteSubject as the subject UID; how it is
        /// interpreted is up to SubjectOperations.
        /// </summary>
        public void DeleteAllUsers()
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                subjectOperations.DeleteSubject("-delete all-");
            }
        }

        public void VacuumSerivce()
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                subjectOperations.VacuumService();
            }
        }

        /// <summary>
        /// Returns the string answer from SubjectOperations for the given subject.
        /// </summary>
        public string IsExistTemplate(Subject subject)
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                return subjectOperations.IsExistTemplate(subject);
            }
        }

        public void AddSubject(Subject subject) 
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                subjectOperations.AddSubject(subject);
            }
        }

        public List<Subject> GetSubjects() 
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                return subjectOperations.GetSubjects();
            }
        }

        public Subject GetSubject(string subjectUID) 
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                return subjectOperations.GetSubject(subjectUID);
            }
        }

        public void DeleteSubject(string subjectUID) 
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                subjectOperations.DeleteSubject(subjectUID);
            }
        }

        public void UpdateSubject(Subject subject) 
        {
            lock (thisLock)
            {
                SubjectOperations subjectOperations = new SubjectOperations(_emaLockingConnection);
                subjectOperations.UpdateSubject(subject);
            }
        }

        /// <summary>
        /// The enum is sent as an int, for example UMXImage.NearOnFace as 6, together with the raw
        /// bytes and the stated size.
        /// </summary>
        public void SaveBMP8ImageToDevice(UMXImage index, byte[] image, int width, int height)
        {
            lock (thisLock)
            {
                BiometricOperations biometricOperations = new BiometricOperations(_emaLockingConnection);
                biometricOperations.SaveBMP8ImageToDevice((int) index, image, width, height);
            }
        }

        public void SaveBMP24ImageToDevice(UMXImage index, byte[] image, int width, int height)
        {
            lock (thisLock)
            {
                BiometricOperations biometricOperations = new BiometricOperations(_emaLockingConnection);
                biometricOperations.SaveBMP24ImageToDevice((int)index, image, width, height);
            }
        }

        // Save Face, IrisFace image
        public void SaveFileToDevice(UMXFile index, byte[] file, string uuid="")
        {
            // A null byte array returns silently without contacting the device. The enum is sent
            // as an int, for example UMXFile.EnrollLogo as 7.
            lock (thisLock)
            {
                if (file == null) return;

                BiometricOperations biometricOperations = new BiometricOperations(_emaLockingConnection);
                biometricOperations.SaveFileToDevice((int)index, file, uuid);
            }
        }

        // Load Face
        public byte[] LoadFileFromDevice(UMXFile index, string uuid="")
        {
            // Returns whatever bytes BiometricOperations loads for that index and uuid.
            lock (thisLock)
            {
                BiometricOperations biometricOperations = new BiometricOperations(_emaLockingConnection);
                return biometricOperations.LoadFileFromDevice((int)index, uuid);
            }
        }

        public void VacuumSerivceLog()
        {
            lock (thisLock)
            {
                LogOperations logOperations = new LogOperations(_emaLockingConnection);
                logOperations.VacuumServiceLog();
            }
        }

        public List<Log> GetLogs()
        {
            lock (thisLock)
            {
                LogOperations logOperations = new LogOperations(_emaLockingConnection);

                return logOperations.GetLogs();
            }
        }

        // Return range from fromId to latest log if found, otherwise return null if fromId is greater than the latest logId
        public List<Log> GetLogs(int fromId)
        {
            // Finds the newest log first. No logs gives null, and a newest UID below fromId gives
            // null. Otherwise it fetches fromId through the newest UID: with a newest UID of 120,
            // fromId 100 gives logs 100 to 120, fromId 120 gives one log, and fromId 130 gives
            // null.
            lock (thisLock)
            {
                LogOperations logOperations = new LogOperations(_emaLockingConnection);

                List<Log> logs = logOperations.GetLatestLogs(1);

                if (logs.Count <= 0) return null;

                // ie, this happens when database table has been reset
                if (logs[0].LogUID < fromId) return null;

                return logOperations.GetLogs(fromId, logs[0].LogUID);
            }
        }

        public Log GetLog(int logUID)
        {
            lock (thisLock)
            {
                LogOperations logOperations = new LogOperations(_emaLockingConnection);

                return logOperations.GetLog(logUID);
            }
        }

        public List<Log> GetLatestLogs(int pageSize)
        {
            lock (thisLock)
            {
                LogOperations logOperations = new LogOperations(_emaLockingConnection);

                return logOperations.GetLatestLogs(pageSize);
            }
        }

        // delete all logs
        public void DeleteLogs()
        {
            // Reads every log and deletes the range from the first entry's UID to the last entry's
            // UID, in the order GetLogs returns them. An empty list deletes nothing.
            lock (thisLock)
            {
                LogOperations logOperations = new LogOperations(_emaLockingConnection);

                List<Log> logs = logOperations.GetLogs();

                if (logs.Count > 0)
                {
                    logOperations.DeleteLog(logs[0].LogUID, logs[logs.Count - 1].LogUID);
                }
            }
        }

        // Does cadscade delete --> data and photos
        public void DeleteLogById(int logUID)
        {
            // Deletes one log by UID; the existing note says its data and photos go with it.
            lock (thisLock)
            {
                LogOperations logOperations = new LogOperations(_emaLockingConnection);

                logOperations.DeleteLogById(logUID);
            }
        }

        public void DeleteLogDB()
        {
            lock (thisLock)
            {
                LogOperations logOperations = new LogOperations(_emaLockingConnection);

                logOperations.DeleteLogDB();
            }
        }

        /// <summary>
        /// Throws InvalidOperationException while a capture is busy. Otherwise it reads the whole
        /// camera configuration, replaces only the mode string and writes it back. It returns true
        /// or throws, never false.
        /// </summary>
        public bool SetMode(UMXMode emaMode)
        {
            lock (thisLock)
            {
                bool rtn = false;
                if (!IsCaptureThreadRunning())
                {
                    CameraConfigurationOperations cameraConfigurationOperations = new CameraConfigurationOperations(_emaLockingConnection);
                    CameraConfiguration cameraConfiguration = cameraConfigurationOperations.GetCameraData();
                    cameraConfiguration.CameraMode = emaMode.ToString();
                    cameraConfigurationOperations.SetMode(cameraConfiguration);
                    rtn = true;
                }
                else
                {
                    throw new InvalidOperationException("Cannot change mode whilst capturing.  Stop camera first.");
                }
                return rtn;
            }
        }

        /// <summary>
        /// Any mode string other than Recog or Enrol, including an unexpected value, is reported as
        /// Slave.
        /// </summary>
        public UMXMode GetMode()
        {
            lock (thisLock)
            {
                CameraConfigurationOperations cameraConfigurationOperations = new CameraConfigurationOperations(_emaLockingConnection);
                CameraConfiguration cameraConfiguration = cameraConfigurationOperations.GetCameraData();

                if (cameraConfiguration.CameraMode == UMXMode.Recog.ToString()) return UMXMode.Recog;
                else if (cameraConfiguration.CameraMode == UMXMode.Enrol.ToString()) return UMXMode.Enrol;
                else return UMXMode.Slave;
            }
        }

        private bool IsCaptureThreadRunning()
        {
            if (_captureThread == null) return false;

            if (!_captureThread.IsBusy) return false;

            return true;
        }


        public UMXDoor CurDoorStatus()
        {
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                // The device's integer code is mapped case by case; every code outside -1 to 3
                // falls to Unknown.
                switch (configOperations.CurDoorStatus())
                {
                    case -1:
                        return UMXDoor.Exception;
                    case 0:
                        return UMXDoor.GPI1_Low;
                    case 1:
                        return UMXDoor.GPI1_High;
                    case 2:
                        return UMXDoor.GPI2_Low;
                    case 3:
                        return UMXDoor.GPI2_High;
                    default:
                        return UMXDoor.Unknown;
                }
            }
        }

        // Api to cancel to 'forced' property
        public void Relay(bool forced, int duration) 
        {
            // forced and duration are passed through unchanged; their units are defined by
            // ConfigOperations.Relay.
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                configOperations.Relay(forced, duration);
            }
        }

        // Get Config
        public string GetConfigString(string title) 
        {
            lock (thisLock)
            {
                // Each getter and setter passes the key text unchanged, in the same form Connect
                // uses for launcher.device.hidden.slavemodetimeout.
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                return configOperations.GetConfigString(title);
            }
        }

        public int GetConfigInt(string title)
        {
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                return configOperations.GetConfigInt(title);
            }
        }

        public float GetConfigFloat(string title)
        {
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                return configOperations.GetConfigFloat(title);
            }
        }
        
        public bool GetConfigBool(string title)
        {
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                return configOperations.GetConfigBool(title);
            }
        }

        // Set Config
        public void SetConfigString(string title, string value) 
        {
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                configOperations.SetConfigString(title, value);
            }
        }

        public void SetConfigInt(string title, int value)
        {
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                configOperations.SetConfigInt(title, value);
            }
        }

        public void SetConfigFloat(string title, float value)
        {
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                configOperations.SetConfigFloat(title, value);
            }
        }

        public void SetConfigBool(string title, bool value)
        {
            lock (thisLock)
            {
                ConfigOperations configOperations = new ConfigOperations(_emaLockingConnection);
                configOperations.SetConfigBool(title, value);
            }
        }

        /// <summary>
        /// Clears status for every user; ClearAPBStatus below does the same for one uuid.
        /// </summary>
        public void ClearAPBStatusAll() 
        {
            lock (thisLock)
            {
                ControlOperations controlOperations = new ControlOperations(_emaLockingConnection);
                controlOperations.ClearAPBStatusAll();
            }
        }

        public void ClearAPBStatus(string uuid)
        {
            lock (thisLock)
            {
                ControlOperations controlOperations = new ControlOperations(_emaLockingConnection);
                controlOperations.ClearAPBStatus(uuid);
            }
        }

        public void RequestManualRecStart(bool recStart)
        {
            lock (thisLock)
            {
                ControlOperations controlOperations = new ControlOperations(_emaLockingConnection);

                // Only RecogStart is set; every other ControlData member keeps its default value.
                ControlData controlData = new ControlData();

                controlData.RecogStart = recStart;

                controlOperations.RequestManualRequest(controlData);
            }
        }

        #endregion

        #region data marshalling

        #region server -> client

        //8bit Windows Bitmap No Padding  
        public unsafe Bitmap CreateBitmapFrom8bppBmpImage(int Width, int Height, byte[] baryArr8bppBmp)
        {
            // Copies pixels from bottom-up BMP rows into top-down bitmap rows. Source row ny
            // starts at BMP_HEADER_SIZE + Width*ny, and Height-1 is copied first. For 640x480, the
            // first row read starts at 1078 + 640*479 = 307638, and the array must hold at least
            // 1078 + 640*480 = 308278 bytes. Taking thisLock here only makes the conversion wait
            // behind device calls.
            lock (thisLock)
            {
                Bitmap bmp = null;
                try
                {
                    bmp = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                    System.Drawing.Imaging.BitmapData bmpData =
                        bmp.LockBits(new Rectangle(0, 0, Width, Height),
                                     System.Drawing.Imaging.ImageLockMode.WriteOnly,
                                     System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                    // The destination pointer advances contiguously and never skips stride
                    // padding. Rows line up only when Width is a multiple of 4, because an 8bpp
                    // bitmap's stride is rounded up to 4 bytes.
                    byte* Im = (byte*)bmpData.Scan0.ToPointer();

                    for (int y, ny = Height - 1; ny >= 0; --ny)
                    {
                        y = Width * ny;
                        for (int x = 0; x < Width; ++x)
                        {
                            *Im = baryArr8bppBmp[BMP_HEADER_SIZE + y + x];
                            ++Im;
                        }
                    }
                    bmp.UnlockBits(bmpData);
                    // A new 8bpp indexed bitmap does not start with a gray palette, so the ramp is
                    // applied after UnlockBits.
                    SetGrayscalePalette(bmp);

                    return bmp;
                }
                catch
                {
                    // Any failure, such as a short array or a bad size, returns null instead of
                    // throwing, so callers must check for null. The half-made bitmap is released.
                    if (bmp != null) bmp.Dispose();
                    return null;
                }
            }
        }

        //24bit Windows Bitmap No Padding 
        public unsafe Bitmap CreateBitmapFrom24bppBmpImage(int Width, int Height, byte[] baryArr24bppBmp)
        {
            lock (thisLock)
            {
                Bitmap bmp = null;
                try
                {
                    // Each source row is Width*3 bytes, starting at BMP24_HEADER_SIZE +
                    // Width*3*ny. For Width 640, the last source row starts at 54 + 1920*479 =
                    // 919734. Bytes are copied in file order, which is BGR, the same layout
                    // Format24bppRgb uses in memory.
                    bmp = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, Width, Height),
                                    System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    // As in the 8-bit helper, rows are written back to back. This matches the
                    // bitmap stride only when Width*3 is a multiple of 4, that is, when Width is a
                    // multiple of 4.
                    byte* Im = (byte*)bmpData.Scan0.ToPointer();

                    for (int y, ny = Height - 1; ny >= 0; --ny)
                    {
                        y = Width * 3 * ny;
                        for (int x = 0; x < (Width * 3); ++x)
                        {
                            *Im = baryArr24bppBmp[BMP24_HEADER_SIZE + y + x];
                            ++Im;
                        }
                    }
                    bmp.UnlockBits(bmpData);
                    return bmp;
                }
                catch
                {
                    // Same failure rule as the 8-bit helper: dispose any partly built bitmap and
                    // return null.
                    if (bmp != null) bmp.Dispose();
                    return null;
                }
            }
        }

        /// <summary>
        /// Sets each of the 256 palette entries to gray level i, so pixel index 0 is black and 255
        /// is white.
        /// </summary>
        private static void SetGrayscalePalette(Bitmap Image)
        {
            System.Drawing.Imaging.ColorPalette cp = Image.Palette;
            for (int i = 0; i < 256; ++i)
            {
                cp.Entries[i] = Color.FromArgb(i, i, i);
            }
            // The Palette getter returns a copy, so the edited palette only takes effect once it
            // is assigned back.
            Image.Palette = cp;
        }

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
