/*
 * Reads and updates the device's camera configuration through the shared locking connection. Each
 * method calls CheckConnection, forwards to the connection's Client with its Lock, and sends any
 * exception to HandleException. The two getters return null when the call fails and
 * HandleException returns. SetMode also turns an unsuccessful reply into an exception that follows
 * that same path.
 */
#region Using Directives

#endregion

using System;
using AlraTo.UMXClient.Packets;


namespace AlraTo.UMXClient.Operations {

    /// <summary>
    ///     Handles ema operations for the camera.
    /// </summary>
    internal class CameraConfigurationOperations : OperationsBase {

        public CameraConfigurationOperations(UMXLockingConnection emaLockingConnection) {
            _emaLockingConnection = emaLockingConnection;
        }

        public CameraConfiguration GetCameraData() {
            CameraConfiguration data = null;

            CheckConnection();

            try {
                data = _emaLockingConnection.Client.GetCameraData(_emaLockingConnection.Lock);
            }
            catch (Exception ex) {
                _emaLockingConnection.HandleException(ex);
            }

            return data;
        }

        /// <summary>
        /// Returns the raw control response from the client's camera test call; as with
        /// GetCameraData, a handled failure leaves null.
        /// </summary>
        public UMXControlResponse GetCameraTestData() {
            UMXControlResponse data = null;

            CheckConnection();

            try {
                data = _emaLockingConnection.Client.GetCameraTestData(_emaLockingConnection.Lock);
            }
            catch (Exception ex) {
                _emaLockingConnection.HandleException(ex);
            }

            return data;
        }




        public void UpdateCameraData(CameraConfiguration cameraConfiguration) {
            CheckConnection();
           
            try {
                _emaLockingConnection.Client.UpdateCameraData(_emaLockingConnection.Lock, cameraConfiguration);
            }
            catch (Exception ex) {
                _emaLockingConnection.HandleException(ex);
            }
        }

        /// <summary>
        /// Success requires both the Success flag and the exact status text "Success set mode". Any
        /// other status, even with Success true, throws InvalidOperationException, which the catch
        /// below passes to HandleException along with any client error.
        /// </summary>
        public void SetMode(CameraConfiguration cameraConfiguration)
        {
            CheckConnection();

            try
            {
                CameraControlResponse resultResponse = _emaLockingConnection.Client.SetMode(_emaLockingConnection.Lock, cameraConfiguration);

                if (!resultResponse.Success || resultResponse.Status != "Success set mode")
                {
                    throw new InvalidOperationException("Can not set mode.");
                }
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }
        }
    }

}
