/*
 * Polls door status through the config operations on a background worker until cancellation is
 * requested. Each non-null response is copied into event args and raised through CurDoorStatus,
 * then the worker sleeps for the interval given at construction.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using AlraTo.UMXClient.Events;
using AlraTo.UMXClient.Operations;
using System.Threading;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class DoorStatusMonitorThread : BackgroundWorker
    {
        internal delegate void CurDoorStatusEventHandler(CurDoorStatusEventArgs curDoorStatusEventArgs);
        internal event CurDoorStatusEventHandler CurDoorStatus;

        private ConfigOperations _configOperations;
        private string _serialNumber;
        private int _timeInterval;

        internal DoorStatusMonitorThread(ConfigOperations configOperations, string serialNumber, int timeInterval)
            : base()
        {
            _configOperations = configOperations;
            _serialNumber = serialNumber;
            _timeInterval = timeInterval;
            DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;

            // Cancellation is checked only here, so after a cancel request the current poll and
            // sleep still finish before the loop exits.
            while (!backgroundWorker.CancellationPending)
            {
                DoorStatusResponse response = _configOperations.GetDoorStatus();

                // A null response skips the event for this round, and polling continues after the
                // sleep.
                if (response != null)
                {
                    CurDoorStatusEventArgs curDoorStatusEventArgs = new CurDoorStatusEventArgs();
                    curDoorStatusEventArgs.DoorSensor = response.doorSensor;
                    curDoorStatusEventArgs.Relay = response.relay;
                    curDoorStatusEventArgs.Tamper = response.tamper;
                    curDoorStatusEventArgs.RTE = response.rte;

                    CurDoorStatus(curDoorStatusEventArgs);
                }

                // The interval is in milliseconds and stays the same for every round.
                Thread.Sleep(_timeInterval);
            }

            e.Result = false;
            // Setting Cancel makes completion handlers see this run as cancelled.
            e.Cancel = true;
        }
    }
}
