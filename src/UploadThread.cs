/*
 * Uploads a file in fixed-size chunks on a BackgroundWorker thread, sending each chunk as Base64
 * text through ConfigOperations and reporting progress and the final outcome through its own
 * events. Callers set Filename and Forceupgrade, then start the worker, because DoWork reads them
 * as it runs. Forceupgrade picks between the normal and forced ConfigOperations send methods for
 * every chunk. Only the reply to the last chunk is examined; comparing it with "Upload success"
 * decides whether DoneStatusEvent carries "Success" or "Fail".
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using AlraTo.UMXClient.Operations;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient
{
    class UploadThread : BackgroundWorker
    {
        static int REST_BUF_SIZE = 0x200000; // 2M buffer size
        static int REST_BUF_HALF_SIZE = REST_BUF_SIZE / 2;
        /// <summary>
        /// 2,097,152 / 2 = 1,048,576, then / 4 * 3 = 786,432 bytes per chunk, whose Base64 text is
        /// exactly 1,048,576 characters, half the buffer size.
        /// </summary>
        static int REST_UPLOAD_BUFFER_SIZE = (REST_BUF_HALF_SIZE / 4 * 3);
        internal delegate void ProgressStatusEventHandler(int progressStatusEventArgs);
        internal delegate void DoneStatusEventHandler(string doneStatusEventArgs);
        internal delegate void TimeOutEventHandler();

        /// <summary>
        /// These are raised directly from DoWork, not through ReportProgress, so subscribers run on
        /// the worker thread rather than the thread that started the upload.
        /// </summary>
        internal event ProgressStatusEventHandler ProgressStatusEvent;
        internal event DoneStatusEventHandler DoneStatusEvent;
        internal event TimeOutEventHandler TimeOutEvent;

        private ConfigOperations _configOperations;
        /// <summary>
        /// Stays empty until the last chunk's reply is checked, then holds "Success" or "Fail".
        /// </summary>
        private string _uploadCompletedEventArgs = "";
        private string _filename = "";
        private bool _forceupgrade = false;

        internal UploadThread(ConfigOperations configOperations)
        {
            _configOperations = configOperations;
            // Hooking DoWork here means the inherited RunWorkerAsync runs the upload loop below.
            DoWork += _backgroundWorker_DoWork;
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            FileInfo fileInfo = new FileInfo(_filename);
            // The size is taken once before reading and drives chunk sizes, progress and the total
            // sent with the last chunk.
            int totalFileSize = fileInfo.Exists ? (int) fileInfo.Length : 0;//total bytes need to send
            string totalFileSizeStr = fileInfo.Exists ? fileInfo.Length.ToString() : "0";
            if (System.IO.File.Exists(_filename))
            {
                using (FileStream fileStream = System.IO.File.OpenRead(_filename))
                {
                    int incSendSize = 0;
                    // True while the current chunk is not the last; set to false once the rest
                    // fits in one chunk and never set back.
                    bool requestComplete = true;
                    int readBufferSize = REST_UPLOAD_BUFFER_SIZE;
                    string file = "";
                    while (true)
                    {
                        // Cancellation is checked once per chunk, before reading; breaking out
                        // ends at Result false and Cancel true below.
                        if (bw.CancellationPending)
                        {
                            break;
                        }
                        // The chunk that reaches the end of the file is the final one, also when it
                        // is a full chunk. It is sent with the total file size, and its reply
                        // decides the outcome.
                        if ((totalFileSize - incSendSize) > REST_UPLOAD_BUFFER_SIZE)
                        {
                            readBufferSize = REST_UPLOAD_BUFFER_SIZE;
                        }
                        else
                        {
                            // For a 2,000,000-byte file, two chunks of 786,432 bytes go first,
                            // then 2,000,000 - 1,572,864 = 427,136 bytes as the last chunk.
                            requestComplete = false;
                            readBufferSize = totalFileSize - incSendSize;
                        }
                        byte[] inputFile = new byte[readBufferSize];
                        //read from rawdata
                        int sendBytes = fileStream.Read(inputFile, 0, readBufferSize);

                        // Only a chunk before the final one is read again; an empty file is sent
                        // as an empty final chunk.
                        if (sendBytes <= 0 && requestComplete)
                        {
                            continue;
                        }
                        if (requestComplete == true)
                        {
                            // Replies to chunks before the last one are not examined.
                            if(_forceupgrade==false)
                                _configOperations.SendDataForUpdateFW(Convert.ToBase64String(inputFile),readBufferSize.ToString());
                            else
                                _configOperations.SendDataForForceUpdateFW(Convert.ToBase64String(inputFile), readBufferSize.ToString());
                        }
                        else
                        {//bytes out file for compare, is the file upload success or fail                           
                            // The last send also passes the total size as a string and keeps only
                            // the reply's file text.
                            if(_forceupgrade==false)
                                file =_configOperations.SendLastDataForUpdateFW(Convert.ToBase64String(inputFile),readBufferSize.ToString(),totalFileSizeStr).file;
                            else
                                file=_configOperations.SendLastDataForForceUpdateFW(Convert.ToBase64String(inputFile),readBufferSize.ToString(),totalFileSizeStr).file;
                        }

                        incSendSize = incSendSize + readBufferSize;
                        // Progress is an integer percent, 100 for an empty file. For a 2,000,000-byte
                        // file the first chunk reports 786432 * 100 / 2000000 = 39.
                        int progress = totalFileSize > 0 ? (int)((long)incSendSize * 100 / totalFileSize) : 100;
                        ProgressStatusEvent(progress);
                        // After the last chunk the worker always returns with Result true,
                        // whatever the outcome; the outcome itself is in DoneStatusEvent's
                        // argument and UploadCompletedEventArgs.
                        if (requestComplete == false)
                        {
                            // An exact, case-sensitive comparison; any other reply, null included,
                            // gives "Fail".
                            if (file == "Upload success")
                            {
                                // The computed progress is already 100 after the last chunk, so on
                                // success subscribers see 100 twice.
                                ProgressStatusEvent(100);
                                _uploadCompletedEventArgs = "Success";
                                e.Result = true;
                            }
                            else
                            {
                                _uploadCompletedEventArgs = "Fail";
                                e.Result = true;
                            }
                            DoneStatusEvent(_uploadCompletedEventArgs);
                            return;
                        }

                        Thread.Sleep(10);
                    }
                }
            }
            // Reached only when the file does not exist or the loop was cancelled; DoneStatusEvent
            // is not raised on this path.
            e.Result = false;
            e.Cancel = true;
        }


        /// <summary>
        /// Reads "" before the last chunk's reply is checked, and after a cancelled or missing-file
        /// run.
        /// </summary>
        internal string UploadCompletedEventArgs
        {
            get { return _uploadCompletedEventArgs; }
        }

        /// <summary>
        /// Read on every chunk inside DoWork, so it is set before the worker starts.
        /// </summary>
        public bool Forceupgrade
        {
            set { _forceupgrade = value; }
            get { return _forceupgrade; }
        }

        /// <summary>
        /// Must be set before the worker starts, since DoWork uses it at once to measure and open
        /// the file.
        /// </summary>
        public string Filename
        {
            set { _filename = value; }
            get { return _filename; }
        }
    }
}
