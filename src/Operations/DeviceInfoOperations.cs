/*
 * Reads the terminal's version string and its live preview data. Exceptions are routed to
 * HandleException, and null is returned if that lets the call continue.
 */
using System;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
    /// <summary>
    ///     Reads what the terminal reports about itself: its version and the live preview.
    /// </summary>
    internal class DeviceInfoOperations : OperationsBase
    {
        public DeviceInfoOperations(UMXLockingConnection emaLockingConnection)
        {
            _emaLockingConnection = emaLockingConnection;
        }

        public string GetVersion()
        {
            CheckConnection();

            try
            {
                // This is the only request in this class sent without the lock; a null response
                // throws inside the try and also ends in null.
                return _emaLockingConnection.Client.GetVersion().Version;
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
            return null;
        }

        public PreviewResponse GetPreviewData()
        {
            // Pre-set to null so that a handled exception yields null, which CaptureThread skips.
            PreviewResponse data = null;

            CheckConnection();

            try
            {
                data = _emaLockingConnection.Client.GetPreviewData(_emaLockingConnection.Lock);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }

            return data;
        }
    }
}
