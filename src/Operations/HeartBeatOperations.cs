/*
 * Sends one heartbeat with the connection's Lock after checking the connection, and passes
 * failures to the connection's exception handler instead of the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace AlraTo.UMXClient.Operations
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    internal class HeartBeatOperations : OperationsBase
    {
        public HeartBeatOperations(UMXLockingConnection emaLockingConnection)
        {
            _emaLockingConnection = emaLockingConnection;
        }

        public void HeartBeat()
        {
            // This runs outside the try, so anything it throws reaches the caller.
            CheckConnection();

            try
            {
                _emaLockingConnection.Client.HeartBeat(_emaLockingConnection.Lock);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }
    }
}
