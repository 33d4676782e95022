/*
 * Reads the terminal's pending match records and deletes them by encounter id, making each request
 * under the connection's lock and passing exceptions to HandleException.
 */
using System;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
    /// <summary>
    ///     Reads and clears the match records the terminal keeps after each recognition.
    /// </summary>
    internal class MatchOperations : OperationsBase
    {
        public MatchOperations(UMXLockingConnection emaLockingConnection)
        {
            _emaLockingConnection = emaLockingConnection;
        }

        public CommonCollectionResponse<MatchData> GetMatchData()
        {
            CommonCollectionResponse<MatchData> data = null;

            CheckConnection();

            try
            {
                // A handled exception leaves data null, so callers must allow for a null
                // collection.
                data = _emaLockingConnection.Client.GetMatchData(_emaLockingConnection.Lock);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }

            return data;
        }

        /// <summary>
        /// Deletes each listed record by its encounter id.
        /// </summary>
        public void ClearMatchData()
        {
            CheckConnection();

            try
            {
                // Only the single response from this call is cleared; its HasMore flag is not
                // followed, so any records beyond it remain.
                CommonCollectionResponse<MatchData> data = _emaLockingConnection.Client.GetMatchData(_emaLockingConnection.Lock);

                if (data != null && data.Items != null)
                {
                    foreach (MatchData matchData in data.Items)
                    {
                        // Deletes run one at a time, and if one throws, the catch ends the loop,
                        // leaving the later records on the terminal.
                        _emaLockingConnection.Client.DeleteMatchData(_emaLockingConnection.Lock, matchData.EncounterId);
                    }
                }
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }
    }
}
