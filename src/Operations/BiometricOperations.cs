/*
 * Wraps device-side biometric record and file calls. Each public method first calls
 * CheckConnection, then forwards to the connection's Client with the shared Lock object, and
 * routes any exception to the connection's HandleException so it does not escape directly. Integer
 * indices select fixed device paths: the two image-save methods each accept a few indices and
 * return early for the rest. createFilename maps indices 0–6 to per-uuid image names and 7–13 to
 * fixed files. SaveFileToDevice and LoadFileFromDevice move bytes as Base64 text plus a byte
 * count, so both rely on createFilename producing the same path for the same index and uuid.
 */
#region Using Directives

#endregion

using System;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations {

    /// <summary>
    ///     Handles ema operations for the camera.
    /// </summary>
    internal class BiometricOperations : OperationsBase {

       
        /// <summary>
        /// Stores the connection whose Client, Lock and HandleException every method here uses; the
        /// field itself is inherited from OperationsBase.
        /// </summary>
        public BiometricOperations(UMXLockingConnection emaLockingConnection) {
            _emaLockingConnection = emaLockingConnection;
        }

        /// <summary>
        /// Returns null when the client call throws and HandleException returns, because data keeps
        /// its initial value; otherwise it returns whatever the client's versioned call yields.
        /// </summary>
        public CommonCollectionResponse<BiometricData> GetBiometricDataVer1() {
            CommonCollectionResponse<BiometricData> data = null;

            CheckConnection();

            try
            {
                data = _emaLockingConnection.Client.GetBiometricDataVer1(_emaLockingConnection.Lock);
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }

            return data;
        }

        /// <summary>
        /// Follows the same pattern through the client's unversioned GetBiometricData;
        /// ClearBiometricData uses this same client call to find the records to remove.
        /// </summary>
        public CommonCollectionResponse<BiometricData> GetBiometricData() {
            CommonCollectionResponse<BiometricData> data = null;

            CheckConnection();

            try {
                data = _emaLockingConnection.Client.GetBiometricData(_emaLockingConnection.Lock);
            }
            catch (Exception ex) {
                _emaLockingConnection.HandleException(ex);
            }

            return data;
        }

        /// <summary>
        /// Removes one record by encounter id. A failure goes to HandleException and the method
        /// returns nothing, so callers cannot tell from a return value whether the delete happened.
        /// </summary>
        public void DeleteBiometricData(string encounterId) {
            CheckConnection();

            try {
                _emaLockingConnection.Client.DeleteBiometricData(_emaLockingConnection.Lock, encounterId);
            }
            catch (Exception ex) {
                _emaLockingConnection.HandleException(ex);
            }
        }

        /// <summary>
        /// First fetches the full list, then calls DeleteBiometricData once per item. Each delete
        /// repeats CheckConnection and has its own try/catch, so a failed delete is handled there
        /// and the loop moves on to the next encounter id.
        /// </summary>
        public void ClearBiometricData() {
            CommonCollectionResponse<BiometricData> data = null;
            CheckConnection();

            try {
                data = _emaLockingConnection.Client.GetBiometricData(_emaLockingConnection.Lock);

                // A null response, null Items or an empty array all mean there is nothing to
                // delete, and the method ends without any delete call.
                if (data != null && data.Items != null && data.Items.Length > 0) {
                    foreach (BiometricData content in data.Items) {
                        DeleteBiometricData(content.EncounterId);
                    }
                }
            }
            catch (Exception ex) {
                _emaLockingConnection.HandleException(ex);
            }
        }

        /// <summary>
        /// Sends an 8-bit bitmap to a fixed device path chosen by index: 0 writes lefteye.bmp, 1
        /// righteye.bmp, 4 faron.bmp and 6 nearon.bmp. Indices 2, 3 and 5 return before any data is
        /// encoded or sent.
        /// </summary>
        public void SaveBMP8ImageToDevice(int index, Byte[] image, int w, int h)
        {

            CheckConnection();

            try
            {
                ImageToSaveData imgData = new ImageToSaveData();

                switch (index)
                {
                    case 0:
                        imgData.FileName = "/usr/local/share/ALRATO/Images/lefteye.bmp";
                        break;
                    case 1:
                        imgData.FileName = "/usr/local/share/ALRATO/Images/righteye.bmp";
                        break;
                    case 2:
                        return;
                    case 3:
                        return;
                    case 4:
                        imgData.FileName = "/usr/local/share/ALRATO/Images/faron.bmp";
                        break;
                    case 5:
                        return;
                    case 6:
                        imgData.FileName = "/usr/local/share/ALRATO/Images/nearon.bmp";
                        break;
                }

                // The pixel bytes travel as Base64 text alongside width and height; for example 3
                // bytes become 4 characters. A null image makes Convert.ToBase64String throw
                // ArgumentNullException, which lands in the catch below.
                imgData.Image = Convert.ToBase64String(image);
                imgData.Width = w;
                imgData.Height = h;

                _emaLockingConnection.Client.SaveBMP8ImageToDevice(_emaLockingConnection.Lock, imgData);
                
            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }

        }

        /// <summary>
        /// Counterpart for 24-bit bitmaps with a complementary index set: 3 writes faroff.bmp and 5
        /// writes nearoff.bmp, while 0, 1, 2, 4 and 6 return early. Index 2 is skipped by both save
        /// methods.
        /// </summary>
        public void SaveBMP24ImageToDevice(int index, Byte[] image, int w, int h)
        {

            CheckConnection();

            ImageToSaveData imgData = new ImageToSaveData();

            try
            {
                switch (index)
                {
                    case 0:
                        return;
                    case 1:
                        return;
                    case 2:
                        return;
                    case 3:
                        imgData.FileName = "/usr/local/share/ALRATO/Images/faroff.bmp";
                        break;
                    case 4:
                        return;
                    case 5:
                        imgData.FileName = "/usr/local/share/ALRATO/Images/nearoff.bmp";
                        break;
                    case 6:
                        return;
                }

                imgData.Image = Convert.ToBase64String(image);
                imgData.Width = w;
                imgData.Height = h;
                _emaLockingConnection.Client.SaveBMP24ImageToDevice(_emaLockingConnection.Lock, imgData);

            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }

        }

        /// <summary>
        /// Maps an index to the device path shared by SaveFileToDevice and LoadFileFromDevice. An
        /// index outside 0–13, or an image index 0–6 with an empty uuid, yields the empty string,
        /// which both callers treat as nothing to do. For example, index 3 with uuid "abc" gives
        /// the image directory plus "abc_faroff.bmp".
        /// </summary>
        public string createFilename(int index, string uuid)
        {

            string strFileName = "";

            switch (index)
            {
                case 0:
                    // A null uuid is not equal to "", so it passes this check and concatenates as
                    // empty, giving "/usr/local/share/ALRATO/Images/_lefteye.bmp".
                    if (uuid != "")  strFileName = "/usr/local/share/ALRATO/Images/" + uuid + "_lefteye.bmp";
                    break;
                case 1:
                    if (uuid != "") strFileName = "/usr/local/share/ALRATO/Images/" + uuid + "_righteye.bmp";
                    break;
                case 2:
                    if (uuid != "") strFileName = "/usr/local/share/ALRATO/Images/" + uuid + "_irisoff.bmp";
                    break;
                case 3:
                    if (uuid != "") strFileName = "/usr/local/share/ALRATO/Images/" + uuid + "_faroff.bmp";
                    break;
                case 4:
                    if (uuid != "") strFileName = "/usr/local/share/ALRATO/Images/" + uuid + "_faron.bmp";
                    break;
                case 5:
                    if (uuid != "") strFileName = "/usr/local/share/ALRATO/Images/" + uuid + "_nearoff.bmp";
                    break;
                case 6:
                    if (uuid != "") strFileName = "/usr/local/share/ALRATO/Images/" + uuid + "_nearon.bmp";
                    break;
                // Indices 7–13 ignore uuid entirely, so the same device file is written or read
                // whatever uuid is passed.
                case 7:
                    strFileName = "/usr/local/share/ALRATO/gui/logo/pc_enroll_logo.png";
                    break;
                case 8:
                    strFileName = "/usr/local/share/ALRATO/gui/logo/screenSaver_854x420.png";
                    break;
                case 9:
                    strFileName = "/usr/local/share/ALRATO/job_code_list.txt";
                    break;
                case 10:
                    strFileName = "/usr/local/share/ALRATO/time_schedule.txt";
                    break;
                case 11:
                    strFileName = "/usr/local/share/ALRATO/holiday.txt";
                    break;
                case 12:
                    strFileName = "/usr/local/share/ALRATO/shift_schedule.txt";
                    break;
                case 13:
                    strFileName = "/usr/local/share/ALRATO/ta_schedule.txt";
                    break;
            }

            return strFileName;
        }

        /// <summary>
        /// Uploads file bytes to the path from createFilename. When that path is empty, no client
        /// call is made and the method returns silently.
        /// </summary>
        public void SaveFileToDevice(int index, Byte[] file, string uuid)
        {

            CheckConnection();

            try
            {

                string strFileName = createFilename(index, uuid);

                if (strFileName != "") 
                {
                    FileData fileData = new FileData();

                    fileData.file = Convert.ToBase64String(file);
                    // size holds the raw byte count rather than the Base64 length, so a reader can
                    // verify the decoded result, as LoadFileFromDevice does.
                    fileData.size = file.Length;
                
                    _emaLockingConnection.Client.SaveFileToDevice(_emaLockingConnection.Lock, strFileName, fileData);
                }


            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }

        }

        /// <summary>
        /// Returns decoded bytes only when the path is non-empty, the reply has non-empty file text
        /// and a positive size, and the decoded length equals size. Every other outcome, including
        /// a handled exception, falls through to null.
        /// </summary>
        public Byte[] LoadFileFromDevice(int index, string uuid)
        {

            CheckConnection();

            try
            {
                string strFileName = createFilename(index, uuid);


                if (strFileName != "") 
                {
                    var obj =_emaLockingConnection.Client.LoadFileFromDevice(_emaLockingConnection.Lock, strFileName);
                    if (obj != null && obj.file != "" && obj.size > 0)
                    {
                        // Malformed Base64 makes FromBase64String throw FormatException, which
                        // goes to HandleException and leaves the result null.
                        Byte[] bytestr = Convert.FromBase64String(obj.file);
                        // A mismatch, such as size 100 with 99 decoded bytes, counts as a bad
                        // transfer and the bytes are discarded.
                        if (obj.size == bytestr.Length)
                           return bytestr;
                    }

                }



            }
            catch (Exception ex)
            {
                _emaLockingConnection.HandleException(ex);
            }

            return null;

        }
    }

}
