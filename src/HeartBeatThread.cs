/*
 * Sends heartbeats on a background worker until cancellation is requested. The period comes from a
 * file beside the executing assembly, which is created with a default when missing.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using AlraTo.UMXClient.Events;
using AlraTo.UMXClient.Operations;
using System.Reflection;
using System.Threading;
using System.IO;

namespace AlraTo.UMXClient
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class HeartBeatThread : BackgroundWorker
    {
        private HeartBeatOperations _heartBeatOperations;

        internal HeartBeatThread(HeartBeatOperations heartBeatOperations)
            : base()
        {
            _heartBeatOperations = heartBeatOperations;
            DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;

            string setting = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\heart_beat_period";

            if (!File.Exists(setting))
            {
                // Close releases the handle File.Create opened, so WriteAllText can open the file
                // again.
                var info = File.Create(setting);
                info.Close();
                // The default period is 1000 milliseconds between heartbeats.
                File.WriteAllText(setting, "1000");
            }
           
            // The file is read once per run, so edits take effect only when the worker starts
            // again.
            string interval = File.ReadAllText(setting);

            while (!backgroundWorker.CancellationPending)
            {
                _heartBeatOperations.HeartBeat();

                // The text must parse as an integer, or int.Parse throws and the run ends with
                // that error.
                Thread.Sleep(int.Parse(interval));
            }

            e.Result = false;
            e.Cancel = true;
        }
    }
}
