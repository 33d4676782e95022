/*
 * Polls a ControlOperations instance for a card on a BackgroundWorker thread until a card string
 * arrives, a time limit passes or cancellation is requested. The caller starts it with
 * RunWorkerAsync, passing the limit in seconds. It then reads the outcome from the completion
 * result and the card from CardReadCompletedEventArgs.
 */
using AlraTo.UMXClient.Operations;
using System;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;

namespace AlraTo.UMXClient
{
    class CardThread:BackgroundWorker
    {
        internal delegate void TimeOutEventHandler();
        internal event TimeOutEventHandler TimeOutEvent;

        ControlOperations _controlOperations;
        string _cardReadCompletedEventArgs = null;

        internal CardThread(ControlOperations controlOperations)
        {
            _controlOperations = controlOperations;
            DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
        }

        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // e.Argument must be a boxed double, because unboxing any other type, such as an int,
            // throws InvalidCastException.
            TimeSpan waitTime = TimeSpan.FromSeconds((double)e.Argument);
            Stopwatch sw = Stopwatch.StartNew();
            Int32 sleepTime = 10;
            // With a 10 ms sleep this is 5, so GetCard runs on every fifth pass, roughly once per
            // 50 ms.
            Int32 pollTicks = 50 / sleepTime;
            Int32 timeOutFlag = 0;

            while (!worker.CancellationPending)
            {
                if (--pollTicks == 0)
                {
                    pollTicks = 50 / sleepTime;
                    string card = _controlOperations.GetCard();

                    // Any string other than the empty string ends the wait. It is stored before
                    // returning so the property already holds it when RunWorkerCompleted fires.
                    if (card != "")
                    {
                        _cardReadCompletedEventArgs = card;
                        e.Result = true; //True means get card successfully.
                        return;
                    }
                }

                Thread.Sleep(sleepTime);

                if (sw.Elapsed > waitTime)
                {
                    if (timeOutFlag == 0)
                    {
                        timeOutFlag++;
                        e.Result = false; //False means get card failed.
                        // Raised on the worker thread, not the thread that started the worker, and
                        // before RunWorkerCompleted is raised.
                        TimeOutEvent();
                        return;
                    }
                }
            }

            e.Result = false;
            // With Cancel set, RunWorkerCompleted reports Cancelled, and reading its Result then
            // throws InvalidOperationException.
            e.Cancel = true;
        }

        /// <summary>
        /// Null until a card has been read, and only assigned on the worker thread, so it should be
        /// read after completion.
        /// </summary>
        internal string CardReadCompletedEventArgs
        {
            get
            {
                return _cardReadCompletedEventArgs;
            }
        }
    }
}
