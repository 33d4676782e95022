/*
 * Reads and deletes terminal log entries under the connection's lock. Each LogEntry becomes a Log
 * with a parsed timestamp and, when present, a decoded matched face image. The list readers fill
 * their list through AddLogs, which converts one page and reports whether another follows; GetLogs
 * keeps paging until it says stop, while GetLatestLogs reads a single response. Exceptions go to
 * HandleException, after which the readers return whatever they have collected so far.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
    /// <summary>
    /// Log entries are read page by page and converted from LogEntry to Log.
    /// </summary>
    internal class LogOperations : OperationsBase
    {
        public LogOperations(UMXLockingConnection emaLockingConnection)
        {
            _emaLockingConnection = emaLockingConnection;
        }

        /// <summary>
        /// Every log, oldest first.
        /// </summary>
        public List<Log> GetLogs()
        {
            List<Log> logs = new List<Log>();
            CheckConnection();
            try
            {
                // Pages 1, 2, 3 are requested in order until a response is null, has null Items or
                // has HasMore false.
                int page = 1;
                bool retrieveNext = true;
                while (retrieveNext)
                {
                    retrieveNext = AddLogs(logs, _emaLockingConnection.Client.GetLogs(_emaLockingConnection.Lock, page++));
                }
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return logs;
        }

        /// <summary>
        /// The logs whose ids lie from fromId to toId, oldest first.
        /// </summary>
        public List<Log> GetLogs(int fromId, int toId)
        {
            List<Log> logs = new List<Log>();
            CheckConnection();
            try
            {
                int page = 1;
                bool retrieveNext = true;
                while (retrieveNext)
                {
                    // fromId and toId are sent unchanged with every page request; only the page
                    // number advances.
                    retrieveNext = AddLogs(logs, _emaLockingConnection.Client.GetLogsFromTo(_emaLockingConnection.Lock, page++, fromId, toId));
                }
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return logs;
        }

        /// <summary>
        /// The newest pageSize logs, newest first.
        /// </summary>
        public List<Log> GetLatestLogs(int pageSize)
        {
            List<Log> logs = new List<Log>();
            CheckConnection();
            try
            {
                // pageSize is passed as given, and the single response's HasMore is ignored, so at
                // most one page comes back.
                AddLogs(logs, _emaLockingConnection.Client.GetLatestLogs(_emaLockingConnection.Lock, pageSize));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return logs;
        }

        public Log GetLog(int logUID)
        {
            Log log = null;
            CheckConnection();
            try
            {
                // The numeric id is sent as text; a null entry makes ConvertLogEntry throw inside
                // the try, and the method then returns null.
                log = ConvertLogEntry(_emaLockingConnection.Client.GetLog(_emaLockingConnection.Lock, logUID.ToString()));
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
            return log;
        }

        public void DeleteLog(int fromId, int toId)
        {
            CheckConnection();
            try
            {
                // Unlike the readers, the range is sent in a single request, with no paging.
                _emaLockingConnection.Client.DeleteLog(_emaLockingConnection.Lock, fromId, toId);
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        public void DeleteLogById(int logUID)
        {
            CheckConnection();
            try
            {
                _emaLockingConnection.Client.DeleteLogById(_emaLockingConnection.Lock, logUID.ToString());
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        public void DeleteLogDB()
        {
            CheckConnection();
            try
            {
                // This clears the log store with the DeleteServiceLogDB request; VacuumServiceLog
                // is a separate call.
                _emaLockingConnection.Client.DeleteServiceLogDB(_emaLockingConnection.Lock);
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        public void VacuumServiceLog()
        {
            CheckConnection();
            try
            {
                _emaLockingConnection.Client.VacuumServiceLog(_emaLockingConnection.Lock);
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

        /// <summary>
        /// Adds one page to logs and tells whether another page follows.
        /// </summary>
        private bool AddLogs(List<Log> logs, CommonCollectionResponse<LogEntry> commonCollectionResponse)
        {
            // A null response ends paging, so a failed page cannot keep the loop running.
            if (commonCollectionResponse == null || commonCollectionResponse.Items == null) return false;

            foreach (LogEntry logEntry in commonCollectionResponse.Items)
            {
                logs.Add(ConvertLogEntry(logEntry));
            }
            return commonCollectionResponse.HasMore;
        }

        private Log ConvertLogEntry(LogEntry logEntry)
        {
            Log log = new Log();

            log.LogUID = logEntry.ID;
            log.EventType = logEntry.EventType;
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read. Inside AddLogs this stops the whole read, and the entries converted before it
            // stay in the list.
            log.Timestamp = DateTime.Parse(logEntry.Timestamp);
            log.SubjectUID = logEntry.SubjectUID;
            log.Info = logEntry.Info;
            log.AdditionalData = logEntry.AdditionalData;
            if (logEntry.MatchedFaceImage != null && logEntry.MatchedFaceImage.Length > 0)
            {
                // The MemoryStream is left open because a GDI+ Image from FromStream needs its
                // stream while the Image lives. Null or empty text leaves MatchedFaceImage null.
                log.MatchedFaceImage = Image.FromStream(new MemoryStream(Convert.FromBase64String(logEntry.MatchedFaceImage)));
            }

            return log;
        }
    }
}
