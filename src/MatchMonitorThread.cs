/*
 * POLLS A DEVICE THROUGH TWO OPERATIONS OBJECTS ON A BACKGROUNDWORKER THREAD AND RAISES WHAT IT
 * FINDS AS EVENTS. AT START IT TAKES THE NEWEST LOG UID AS A BASELINE, CLEARS PENDING MATCH DATA
 * AND READS A POLLING PERIOD IN MILLISECONDS FROM A FILE BESIDE THE ASSEMBLY. EACH CYCLE TURNS THE
 * FIRST PENDING MATCH RECORD INTO FOUNDMATCHDATAEVENTARGS, RAISES FOUNDMATCHDATA AND CLEARS THE
 * MATCH DATA, THEN FETCHES THE TEN NEWEST LOGS AND RAISES FOUNDMATCHLOG FOR NEW RECOGNITION
 * ENTRIES, OLDEST FIRST. BOTH EVENTS ARE INVOKED WITHOUT A NULL CHECK, SO HANDLERS MUST BE
 * ATTACHED BEFORE THE WORKER STARTS, AND THEY RUN ON THE WORKER THREAD.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;

//USING DIRECTIVES FOR UMX WEB SERVICE LIBRARY
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Events;
using AlraTo.UMXClient.Operations;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient
{
    /// <summary>
    /// THE LOOP ENDS ONLY WHEN CANCELLATIONPENDING BECOMES TRUE, WHICH A CALLER SETS THROUGH
    /// CANCELASYNC; IT IS CHECKED ONCE PER CYCLE.
    /// </summary>
    internal class MatchMonitorThread : BackgroundWorker
    {
        #region DELEGATES

        internal delegate void FoundMatchLogEventHandler(FoundMatchLogEventArgs foundMatchLogEventArgs);
        internal delegate void FoundMatchDataEventHandler(FoundMatchDataEventArgs foundMatchDataEventArgs);

        #endregion

        #region EVENTS

        /// <summary>
        /// CARRIES _SERIALNUMBER FROM THE CONSTRUCTOR, NOT A SERIAL FROM THE LOG RECORD.
        /// </summary>
        internal event FoundMatchLogEventHandler FoundMatchLog;
        /// <summary>
        /// CARRIES THE SERIAL NUMBER FOUND IN THE MATCH RECORD ITSELF.
        /// </summary>
        internal event FoundMatchDataEventHandler FoundMatchData;

        #endregion

        #region VARIABLES

        /// <summary>
        /// LOG OPERATIONS ATTRIBUTE
        /// </summary>
        private AlraTo.UMXClient.Operations.LogOperations _logOperations;

        /// <summary>
        /// MATCH OPERATIONS ATTRIBUTE
        /// </summary>
        private AlraTo.UMXClient.Operations.MatchOperations _matchOperations;

        /// <summary>
        /// SERIAL NUMBER ATTRIBUTE
        /// </summary>
        private string _serialNumber;

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// MATCH MONITOR THREAD CONSTRUCTOR
        /// </summary>
        /// <param name="logOperations"></param>
        /// <param name="matchOperations"></param>
        /// <param name="serialNumber"></param>
        internal MatchMonitorThread(LogOperations logOperations, MatchOperations matchOperations, string serialNumber)
        {
            //SET LOG OPERATIONS ATTRIBUTE
            _logOperations = logOperations;
            //SET MATCH OPERATIONS ATTRIBUTE
            _matchOperations = matchOperations;
            //SET SERIAL NUMBER ATTRIBUTE
            _serialNumber = serialNumber;
            
           
            //DECLARE DESTINATION METHOD FOR DOWORK EVENT
            this.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);

        }

        #endregion

        #region EVENT METHODS

        /// <summary>
        /// DECLARED DELEGATE METHOD FOR DOWORK EVENT  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // SENDER IS THIS WORKER; ITS CANCELLATIONPENDING FLAG CONTROLS THE POLLING LOOP.
            BackgroundWorker worker = sender as BackgroundWorker;

            // THE CODE TREATS ITEM 0 AS THE NEWEST LOG. ITS UID BECOMES THE BASELINE, SO LOGS THAT
            // EXIST BEFORE START ARE NEVER REPORTED; WITH NO LOGS THE BASELINE STAYS 0.
            List<Entities.Log> latestLogs = _logOperations.GetLatestLogs(1);

            int logUID = 0;

            if (latestLogs.Count > 0)
                logUID = latestLogs[0].LogUID;

            // DROPS MATCH DATA LEFT FROM BEFORE START, SO THE FIRST CYCLE ONLY RAISES MATCHES THAT
            // ARRIVE AFTERWARDS.
            _matchOperations.ClearMatchData();

            // THE FILE SITS IN THE ASSEMBLY'S DIRECTORY AND IS JOINED WITH A HARD-CODED BACKSLASH
            // SEPARATOR.
            string match_polling_period_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\match_polling_period";

            if (!File.Exists(match_polling_period_path))
            {
                // THE CREATE HANDLE IS CLOSED BEFORE WRITEALLTEXT OPENS THE FILE AGAIN; A DEFAULT
                // OF 1000 MS IS THEN STORED.
                FileStream fs = File.Create(match_polling_period_path);
                fs.Close();
                File.WriteAllText(match_polling_period_path, "1000");
            }

            string pollingPeriodString = File.ReadAllText(match_polling_period_path);

            // THE PERIOD IS READ ONCE, SO EDITS TO THE FILE TAKE EFFECT ONLY ON THE NEXT START.
            // NON-NUMERIC TEXT MAKES INT.PARSE THROW, WHICH ENDS DOWORK BEFORE THE LOOP.
            int pollingPeriod = int.Parse(pollingPeriodString);

            //CHECK IF THE WORKER HAS BEEN CANCELED
            while (!worker.CancellationPending)
            {
                // ONLY ITEMS[0] BECOMES AN EVENT IN A CYCLE; A NULL RESPONSE, NULL ITEMS OR AN
                // EMPTY ARRAY SKIPS STRAIGHT TO THE LOG CHECK.
                CommonCollectionResponse<MatchData> matchDatas = _matchOperations.GetMatchData();
                if (matchDatas != null && matchDatas.Items != null && matchDatas.Items.Length > 0)
                {
                    MatchData matchData = matchDatas.Items[0];
                    FoundMatchDataEventArgs foundMatchDataEventArgs = new FoundMatchDataEventArgs();
                    foundMatchDataEventArgs.Completed = true;
                    foundMatchDataEventArgs.EncounterId = matchData.EncounterId;
                    // DATETIME.PARSE USES THE CURRENT CULTURE; UNPARSEABLE TEXT THROWS OUT OF THE
                    // LOOP AND STOPS THE WORKER.
                    foundMatchDataEventArgs.Timestamp = DateTime.Parse(matchData.Timestamp);
                    foundMatchDataEventArgs.SerialNumber = matchData.SerialNumber;
                    foundMatchDataEventArgs.UUID = matchData.UUID;
                    foundMatchDataEventArgs.LogId = matchData.LogId;
                    // EACH IMAGE BLOCK RUNS ONLY WHEN ITS STRING IS PRESENT. OTHERWISE THE
                    // MATCHING PROPERTIES KEEP THEIR DEFAULTS. THE STREAM BEHIND EACH IMAGE STAYS
                    // OPEN, AS AN IMAGE NEEDS IT FOR ITS WHOLE LIFE.
                    if (matchData.LeftEye != null && matchData.LeftEye.Length > 0)
                    {
                        // THE BASE64 TEXT IS DECODED TWICE, ONCE FOR THE RAW BYTE ARRAY AND ONCE
                        // FOR THE STREAM BEHIND THE IMAGE, SO THE TWO DO NOT SHARE A BUFFER.
                        // MALFORMED BASE64 THROWS AND STOPS THE WORKER.
                        foundMatchDataEventArgs.LeftEye8bitBmpByteArray = System.Convert.FromBase64String(matchData.LeftEye);
                        foundMatchDataEventArgs.LeftEye = System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(matchData.LeftEye)));
                        // QUALITY METRICS ARE SET ONLY TOGETHER WITH THE EYE IMAGE; WITHOUT THE
                        // IMAGE THEY STAY UNSET EVEN IF THE RECORD HOLDS SCORES.
                        foundMatchDataEventArgs.LeftEyeImageQualityMetrics = new ImageQualityMetrics(matchData.LeftEyeUsableIrisArea, matchData.LeftEyeQualityScore, matchData.LeftEyeQualityOk);
                    }
                    if (matchData.RightEye != null && matchData.RightEye.Length > 0)
                    {
                        foundMatchDataEventArgs.RightEye8bitBmpByteArray = System.Convert.FromBase64String(matchData.RightEye);
                        foundMatchDataEventArgs.RightEye = System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(matchData.RightEye)));
                        foundMatchDataEventArgs.RightEyeImageQualityMetrics = new ImageQualityMetrics(matchData.RightEyeUsableIrisArea, matchData.RightEyeQualityScore, matchData.RightEyeQualityOk);
                    }
                    // THE TEMPLATE OBJECT IS ALWAYS CREATED, EVEN WHEN BOTH TEMPLATE STRINGS ARE
                    // EMPTY; THEN BOTH OF ITS HALVES ARE NULL.
                    foundMatchDataEventArgs.IrisTemplate = CreateIrisTemplate(matchData.LeftEyeIrisTemplate, matchData.RightEyeIrisTemplate);
                    if (matchData.IrisOffFace != null && matchData.IrisOffFace.Length > 0)
                    {
                        foundMatchDataEventArgs.IrisOffFace24bitBmpByteArray = System.Convert.FromBase64String(matchData.IrisOffFace);
                        foundMatchDataEventArgs.IrisOffFace = System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(matchData.IrisOffFace)));
                    }
                    if (matchData.FarOffFace != null && matchData.FarOffFace.Length > 0)
                    {
                        foundMatchDataEventArgs.FarOffFace24bitBmpByteArray = System.Convert.FromBase64String(matchData.FarOffFace);
                        foundMatchDataEventArgs.FarOffFace = System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(matchData.FarOffFace)));
                        // FEATURE INFO AND THE FEATURE ARE BUILT ONLY WHEN THIS FACE IMAGE IS
                        // PRESENT; THE SAME HOLDS FOR THE OTHER THREE FACE BLOCKS.
                        foundMatchDataEventArgs.FarOffFaceFeatureInfo = new FaceFeatureInfo(matchData.FarOffFaceEyeWidth, matchData.FarOffFaceFeatureSize, matchData.FarOffFaceFrontalFaceScore, matchData.FarOffFaceLeftEyeX, matchData.FarOffFaceRightEyeX, matchData.FarOffFaceRoll, matchData.FarOffFaceScore, matchData.FarOffFaceLEDState);
                        foundMatchDataEventArgs.FarOffFaceFeature = CreateFaceFeature(matchData.FarOffFaceFeature);
                    }
                    if (matchData.FarOnFace != null && matchData.FarOnFace.Length > 0)
                    {
                        foundMatchDataEventArgs.FarOnFace8bitBmpByteArray = System.Convert.FromBase64String(matchData.FarOnFace);
                        foundMatchDataEventArgs.FarOnFace = System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(matchData.FarOnFace)));
                        foundMatchDataEventArgs.FarOnFaceFeatureInfo = new FaceFeatureInfo(matchData.FarOnFaceEyeWidth, matchData.FarOnFaceFeatureSize, matchData.FarOnFaceFrontalFaceScore, matchData.FarOnFaceLeftEyeX, matchData.FarOnFaceRightEyeX, matchData.FarOnFaceRoll, matchData.FarOnFaceScore, matchData.FarOnFaceLEDState);
                        foundMatchDataEventArgs.FarOnFaceFeature = CreateFaceFeature(matchData.FarOnFaceFeature);
                    }
                    if (matchData.NearOffFace != null && matchData.NearOffFace.Length > 0)
                    {
                        foundMatchDataEventArgs.NearOffFace24bitBmpByteArray = System.Convert.FromBase64String(matchData.NearOffFace);
                        foundMatchDataEventArgs.NearOffFace = System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(matchData.NearOffFace)));
                        foundMatchDataEventArgs.NearOffFaceFeatureInfo = new FaceFeatureInfo(matchData.NearOffFaceEyeWidth, matchData.NearOffFaceFeatureSize, matchData.NearOffFaceFrontalFaceScore, matchData.NearOffFaceLeftEyeX, matchData.NearOffFaceRightEyeX, matchData.NearOffFaceRoll, matchData.NearOffFaceScore, matchData.NearOffFaceLEDState);
                        foundMatchDataEventArgs.NearOffFaceFeature = CreateFaceFeature(matchData.NearOffFaceFeature);
                    }
                    if (matchData.NearOnFace != null && matchData.NearOnFace.Length > 0)
                    {
                        foundMatchDataEventArgs.NearOnFace8bitBmpByteArray = System.Convert.FromBase64String(matchData.NearOnFace);
                        foundMatchDataEventArgs.NearOnFace = System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(matchData.NearOnFace)));
                        foundMatchDataEventArgs.NearOnFaceFeatureInfo = new FaceFeatureInfo(matchData.NearOnFaceEyeWidth, matchData.NearOnFaceFeatureSize, matchData.NearOnFaceFrontalFaceScore, matchData.NearOnFaceLeftEyeX, matchData.NearOnFaceRightEyeX, matchData.NearOnFaceRoll, matchData.NearOnFaceScore, matchData.NearOnFaceLEDState);
                        foundMatchDataEventArgs.NearOnFaceFeature = CreateFaceFeature(matchData.NearOnFaceFeature);
                    }
                    // HANDLERS RUN SYNCHRONOUSLY HERE, SO THE DATA IS CLEARED ONLY AFTER THEY
                    // RETURN AND THE SAME RECORD IS NOT RAISED AGAIN NEXT CYCLE.
                    FoundMatchData(foundMatchDataEventArgs);
                    _matchOperations.ClearMatchData();
                   
                }
                // ONLY THE LOG FETCH IS GUARDED. ON FAILURE LATESTLOGS KEEPS ITS PREVIOUS LIST,
                // WHOSE ENTRIES ARE ALL AT OR BELOW LOGUID, SO THE CHECK BELOW RAISES NOTHING
                // AGAIN.
                try
                {
                    latestLogs = _logOperations.GetLatestLogs(10);
                }
                catch (Exception e1)
                {
                    // THE ERROR IS ONLY WRITTEN TO THE CONSOLE AND POLLING GOES ON.
                    Console.WriteLine(e1.Message);
                }

                // THE NEWEST ENTRY IS TESTED FIRST; IF IT IS NOT ABOVE THE BASELINE, NOTHING IN
                // THE LIST IS NEW.
                if (latestLogs != null && latestLogs.Count > 0 && latestLogs[0].LogUID > logUID)
                {
                    // REVERSING GIVES OLDEST FIRST, SO EVENTS COME IN UID ORDER AND LOGUID ENDS AT
                    // THE NEWEST. WITH BASELINE 40 AND FETCHED UIDS 45 DOWN TO 36, 36-40 ARE
                    // SKIPPED, 41-45 ARE HANDLED AND LOGUID BECOMES 45. ONLY TEN ARE FETCHED, SO
                    // MORE THAN TEN NEW ENTRIES IN ONE PERIOD ARE NOT ALL SEEN.
                    latestLogs.Reverse();
                    foreach (Entities.Log log in latestLogs)
                    {
                        if (log.LogUID > logUID)
                        {
                            FoundMatchLogEventArgs foundMatchLogEventArgs = new FoundMatchLogEventArgs();
                            foundMatchLogEventArgs.SerialNumber = _serialNumber;
                            foundMatchLogEventArgs.Timestamp = log.Timestamp;
                            // ONLY RECOGNITION ENTRIES RAISE AN EVENT; THE OTHER TYPES ONLY MOVE
                            // LOGUID FORWARD.
                            if (log.EventType == "General")
                            {
                            }
                            else if (log.EventType == "InitInfo")
                            {
                            }
                            else if (log.EventType == "Recognition")
                            {
                                // THE FIRST SLASH-SEPARATED SEGMENT PICKS THE MATCH TYPE, SO
                                // "ALLOWED/X" GIVES MATCHTYPE.ALLOWED.
                                string[] addtionalDatas = log.AdditionalData.Split('/');
                                switch (addtionalDatas[0])
                                {
                                    case "Allowed":
                                        foundMatchLogEventArgs.Type = MatchType.Allowed;
                                        foundMatchLogEventArgs.SubjectUID = log.SubjectUID;
                                        foundMatchLogEventArgs.Info = log.Info; 
                                        FoundMatchLog(foundMatchLogEventArgs);
                                        break;
                                    case "Denied":
                                        foundMatchLogEventArgs.Type = MatchType.Denied;
                                        foundMatchLogEventArgs.SubjectUID = log.SubjectUID;
                                        foundMatchLogEventArgs.Info = log.Info;
                                        FoundMatchLog(foundMatchLogEventArgs);
                                        break;
                                    case "Unknown":
                                        foundMatchLogEventArgs.Type = MatchType.Unknown;
                                        // AN UNKNOWN MATCH NEVER CARRIES A SUBJECT, WHATEVER THE
                                        // LOG HOLDS.
                                        foundMatchLogEventArgs.SubjectUID = null;
                                        foundMatchLogEventArgs.Info = log.Info;
                                        FoundMatchLog(foundMatchLogEventArgs);
                                        break;
                                    // ANY OTHER PREFIX RAISES NOTHING, BUT THE ENTRY STILL COUNTS
                                    // AS SEEN.
                                    default:
                                        break;
                                }
                            }
                            else if (log.EventType == "AccessControl")
                            {
                            }
                            else if (log.EventType == "Network")
                            {
                            }
                            else if (log.EventType == "UserData")
                            {
                            }
                            // THIS IS SET FOR EVERY NEW ENTRY OF ANY TYPE, SO EACH ENTRY IS
                            // HANDLED AT MOST ONCE.
                            logUID = log.LogUID;
                        }
                    }
                }

                // CANCELLATION IS SEEN ONLY AFTER THIS SLEEP, SO STOPPING CAN TAKE ONE PERIOD PLUS
                // THE TIME OF THE SERVICE CALLS.
                Thread.Sleep(pollingPeriod);
            }
            //SET RESULT AND CANCEL THREAD
            e.Result = false;
            // MARKS THE RUN AS CANCELLED, SO RUNWORKERCOMPLETED REPORTS CANCELLED AS TRUE.
            e.Cancel = true;
        }

        #endregion  

        #region METHODS

        /// <summary>
        /// EACH SIDE IS DECODED ON ITS OWN. A NULL OR EMPTY STRING LEAVES THAT SIDE NULL, SO AN
        /// EMPTY LEFT STRING AND A FILLED RIGHT STRING GIVE A TEMPLATE WITH A NULL LEFT ARRAY AND
        /// DECODED RIGHT BYTES.
        /// </summary>
        internal IrisTemplate CreateIrisTemplate(string leftEyeTemplateAsBase64, string rightEyeTemplateAsBase64)
        {
            byte[] leftEyeTemplate = null;
            if (leftEyeTemplateAsBase64 != null && leftEyeTemplateAsBase64.Length > 0)
            {
                leftEyeTemplate = System.Convert.FromBase64String(leftEyeTemplateAsBase64);
            }
            byte[] rightEyeTemplate = null;
            if (rightEyeTemplateAsBase64 != null && rightEyeTemplateAsBase64.Length > 0)
            {
                rightEyeTemplate = System.Convert.FromBase64String(rightEyeTemplateAsBase64);
            }
            return new IrisTemplate(leftEyeTemplate, rightEyeTemplate);
        }

        /// <summary>
        /// A FEATURE OBJECT IS ALWAYS RETURNED; FOR A NULL OR EMPTY STRING IT WRAPS A NULL ARRAY
        /// INSTEAD OF DECODED BYTES.
        /// </summary>
        internal FaceFeature CreateFaceFeature(string faceFeatureAsBase64)
        {
            byte[] faceFeature = null;
            if (faceFeatureAsBase64 != null && faceFeatureAsBase64.Length > 0)
            {
                faceFeature = System.Convert.FromBase64String(faceFeatureAsBase64);
            }
            return new FaceFeature(faceFeature);
        }

        #endregion
    }
}
