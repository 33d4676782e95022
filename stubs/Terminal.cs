// STAND-IN FOR THE FACE AND IRIS RECOGNITION TERMINAL. The terminal is a device and is not
// rebuilt here: this small program serves the JSON REST routes that AlraTo.UMXClient calls, on
// 127.0.0.1, and keeps its state in memory. It really stores what it is given (users, faces,
// subjects, logs, files, firmware) and really matches iris templates against the stored
// subjects; its camera is a folder of images (left_eye.bmp, right_eye.bmp, face.bmp), and the
// enrol templates it derives are SHA-256 digests of the eye images' bytes.
//
// Start: mono UMXTerminal.exe PORT SERIAL [CAMERA_FOLDER]
// Standard input lines stand for the physical world:
//   card NUMBER                 present a card at the reader
//   door SENSOR RTE TAMPER      set the door inputs (0 or 1 each)
//   relay disable | relay enable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace AlraTo.UMXTerminal
{
    public class Terminal
    {
        #region state

        private const int _defaultPageSize = 10;
        private const string _slaveModeTimeout = "launcher.device.hidden.slavemodetimeout";

        private readonly object _sync = new object();
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _serialNumber;
        private readonly string _cameraFolder;

        private string _lockUID;
        private string _mode = "Recog";
        private DateTime _lastHeartBeat;
        private TimeSpan _clockOffset = TimeSpan.Zero;

        private readonly Dictionary<string, Dictionary<string, object>> _configs = new Dictionary<string, Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> _userInfos = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> _faces = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> _subjects = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> _logs = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> _matchData = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> _biometricData = new List<Dictionary<string, object>>();
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
        private int _recordVersion;
        private int _nextLogId = 1;

        private bool _capturing;
        private DateTime _captureStarted;
        private bool _captureRecorded;

        private bool _cardReading;
        private string _card = "";

        private int _doorSensor, _rte, _tamper, _curDoorStatus = -1;
        private bool _relayEnabled = true, _relayForced;
        private DateTime _relayUntil;

        private MemoryStream _firmware = new MemoryStream();

        #endregion

        public Terminal(int port, string serialNumber, string cameraFolder)
        {
            _serialNumber = serialNumber;
            _cameraFolder = cameraFolder;
            _configs[_slaveModeTimeout] = new Dictionary<string, object> { { "title", _slaveModeTimeout }, { "val_int", 0 } };
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            Terminal terminal = new Terminal(int.Parse(args[0]), args[1], args.Length > 2 ? args[2] : null);
            terminal.Start();
            Console.WriteLine("Terminal " + args[1] + " listening on 127.0.0.1:" + args[0]);
            string line;
            while (terminal.IsListening && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "card") terminal.PresentCard(words[1]);
                else if (words.Length == 4 && words[0] == "door") terminal.SetDoorInputs(int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3]));
                else if (words.Length == 2 && words[0] == "relay") terminal.SetRelayEnabled(words[1] == "enable");
                else if (words.Length > 0) Console.WriteLine("unknown: " + line);
            }
            while (terminal.IsListening) Thread.Sleep(200);
        }

        #region the physical world

        public bool IsListening { get { return _listener.IsListening; } }

        /// <summary>The terminal's own clock, which setDeviceTime moves.</summary>
        public DateTime Now { get { return DateTime.Now + _clockOffset; } }

        public byte[] Firmware { get { lock (_sync) return _firmware.ToArray(); } }

        public byte[] GetFile(string filename)
        {
            lock (_sync) return _files.ContainsKey(filename) ? _files[filename] : null;
        }

        public void PresentCard(string card)
        {
            lock (_sync) if (_cardReading) _card = card;
        }

        /// <summary>
        /// The door sensor is wired to GPI1 and the exit button (RTE) to GPI2; the current door
        /// status reports the input that changed last as GPI1_Low 0, GPI1_High 1, GPI2_Low 2 or
        /// GPI2_High 3.
        /// </summary>
        public void SetDoorInputs(int doorSensor, int rte, int tamper)
        {
            lock (_sync)
            {
                if (rte != _rte) _curDoorStatus = 2 + rte;
                else if (doorSensor != _doorSensor || _curDoorStatus < 0) _curDoorStatus = doorSensor;
                _doorSensor = doorSensor;
                _rte = rte;
                _tamper = tamper;
            }
        }

        public void SetRelayEnabled(bool enabled)
        {
            lock (_sync) _relayEnabled = enabled;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (_listener.IsListening) _listener.Stop();
        }

        #endregion

        #region HTTP

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private class HttpError : Exception
        {
            public readonly int Status;
            public HttpError(int status) { Status = status; }
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status = 200;
            object reply = null;
            bool powerOff = false;
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                lock (_sync)
                {
                    reply = Route(request.HttpMethod, path, request.QueryString, body.Length > 0 ? _json.DeserializeObject(body) : null);
                }
                powerOff = request.HttpMethod == "POST" && path.Length == 4 && path[3] == "poweroff";
            }
            catch (HttpError e)
            {
                status = e.Status;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                status = 400;
            }
            context.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(reply == null ? "" : _json.Serialize(reply));
            context.Response.ContentType = "application/json";
            // Each request gets its own connection, so none is left open when the terminal stops.
            context.Response.KeepAlive = false;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            if (powerOff) Stop();
        }

        private object Route(string method, string[] path, System.Collections.Specialized.NameValueCollection query, object body)
        {
            string route = method + " " + string.Join("/", path.Skip(1));
            Dictionary<string, object> item = body as Dictionary<string, object>;
            CheckSlaveModeTimeout();

            if (route == "GET version") return new Dictionary<string, object> { { "version", "UMX stand-in 1.0" } };
            if (route == "POST lock" || route == "PUT lock")
            {
                if (_lockUID != null && method == "POST") throw new HttpError(409);
                _lockUID = Guid.NewGuid().ToString();
                _lastHeartBeat = DateTime.Now;
                return new Dictionary<string, object> { { "lock_uid", _lockUID } };
            }
            if (method == "DELETE" && path.Length == 3 && path[1] == "lock")
            {
                if (path[2] == _lockUID) _lockUID = null;
                return null;
            }
            if (route == "POST heartbeat")
            {
                if (_lockUID == null || body as string != _lockUID) throw new HttpError(403);
                _lastHeartBeat = DateTime.Now;
                return null;
            }
            if (_lockUID == null || query["lock_uid"] != _lockUID) throw new HttpError(403);

            switch (path[1])
            {
                case "camera": return Camera(method, path, query, item);
                case "config": return Config(method, path, query, item);
                case "control": return Control(method, path, item);
                case "biometric-data": return BiometricData(method, path, query, item);
                case "preview": return Preview();
                case "match-data":
                    if (method == "GET") return Page(_matchData, 1, int.MaxValue);
                    return Remove(_matchData, d => (string)d["encounter_id"] == path[2]);
                case "user-info": return UserInfo(method, path, query, item);
                case "faces": return Faces(method, path, query, item);
                case "subjects": return Subjects(method, path, query, item);
                case "logs": return Logs(method, path, query);
                case "update": return Update(method, path, body as string);
            }
            throw new HttpError(404);
        }

        #endregion

        #region camera, mode and device

        private void CheckSlaveModeTimeout()
        {
            int timeout = Convert.ToInt32(_configs[_slaveModeTimeout]["val_int"]);
            if (timeout > 0 && _mode == "Slave" && (DateTime.Now - _lastHeartBeat).TotalMilliseconds > timeout)
            {
                _mode = "Recog";
                _lockUID = null;
                _capturing = false;
            }
        }

        private object Camera(string method, string[] path, System.Collections.Specialized.NameValueCollection query, Dictionary<string, object> item)
        {
            if (path.Length == 2 && method == "GET")
                return new Dictionary<string, object> { { "serial_number", _serialNumber }, { "camera_mode", _mode }, { "audio_enabled", false } };
            if (path.Length == 2 && method == "POST")
            {
                _mode = (string)item["camera_mode"];
                _lastHeartBeat = DateTime.Now;
                return Result(true, "Success set mode");
            }
            switch (path.Length > 3 ? path[3] : "")
            {
                case "start":
                    if (path.Length == 6 && path[4] == "matchtemplate")
                    {
                        if (_mode != "Recog") return Result(false, "Not in Recog mode");
                        Recognise(path[5], Str(item, "left_eye_template"), Str(item, "right_eye_template"), null);
                        return Result(true, "Success match template");
                    }
                    if (_mode != "Slave") return Result(false, "Not in Slave mode");
                    _capturing = true;
                    _captureRecorded = false;
                    _captureStarted = DateTime.Now;
                    _biometricData.Clear();
                    return Result(true, "Success start");
                case "stop":
                    _capturing = false;
                    return Result(true, "Success stop");
                case "wide":
                    return Result(CameraImage("left_eye.bmp") != null, "Wide view");
                case "poweroff":
                    return null;
                case "reboot":
                    _lockUID = null;
                    _capturing = false;
                    _cardReading = false;
                    return null;
                case "setDeviceTime":
                    _clockOffset = DateTime.Parse(path[4], CultureInfo.InvariantCulture) - DateTime.Now;
                    return null;
            }
            throw new HttpError(404);
        }

        private object Preview()
        {
            Dictionary<string, object> preview = new Dictionary<string, object>();
            byte[] left = CameraImage("left_eye.bmp"), right = CameraImage("right_eye.bmp"), face = CameraImage("face.bmp");
            if (!_capturing || (left == null && face == null)) return preview;
            preview["left_eye"] = Base64(left);
            preview["right_eye"] = Base64(right);
            preview["face_image"] = Base64(face);
            preview["avg_distance"] = 400;
            preview["left_iris_radius"] = preview["right_iris_radius"] = 100;
            return preview;
        }

        private byte[] CameraImage(string name)
        {
            string file = _cameraFolder == null ? null : Path.Combine(_cameraFolder, name);
            return file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        #endregion

        #region recognition and capture

        private static string Template(byte[] eyeImage)
        {
            if (eyeImage == null) return null;
            using (SHA256 sha = SHA256.Create()) return Convert.ToBase64String(sha.ComputeHash(eyeImage));
        }

        /// <summary>
        /// Compares the templates with the stored subjects, then appends a Recognition log and a
        /// match record.
        /// </summary>
        private void Recognise(string encounterId, string leftTemplate, string rightTemplate, Dictionary<string, object> images)
        {
            Dictionary<string, object> subject = FindSubjectByTemplate(leftTemplate, rightTemplate);
            string uuid = subject == null ? "" : (string)subject["user_uuid"];
            string result = subject == null ? "Unknown" : (true.Equals(subject["access_allowed"]) ? "Allowed" : "Denied");
            int logId = _nextLogId++;
            string timestamp = Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            _logs.Add(new Dictionary<string, object> {
                { "id", logId }, { "event_type", "Recognition" }, { "timestamp", timestamp }, { "user_uuid", uuid },
                { "info", subject == null ? "" : (Str(subject, "first_name") + " " + Str(subject, "last_name")).Trim() },
                { "additional_data", result + "/" + uuid }, { "matched_faceimage_data", Str(images, "far_off_face") } });
            Dictionary<string, object> matchData = new Dictionary<string, object> {
                { "encounter_id", encounterId }, { "timestamp", timestamp }, { "serial_number", _serialNumber }, { "uuid", uuid },
                { "log_id", logId }, { "left_eye_iris_template", leftTemplate }, { "right_eye_iris_template", rightTemplate } };
            if (images != null) foreach (var image in images) matchData[image.Key] = image.Value;
            _matchData.Add(matchData);
        }

        private Dictionary<string, object> FindSubjectByTemplate(string leftTemplate, string rightTemplate)
        {
            return _subjects.FirstOrDefault(s => (leftTemplate != null && leftTemplate == Str(s, "left_eye_template"))
                || (rightTemplate != null && rightTemplate == Str(s, "right_eye_template")));
        }

        /// <summary>
        /// The camera's images as the eye and face fields of a record, with the quality figures.
        /// </summary>
        private Dictionary<string, object> CameraRecord()
        {
            byte[] left = CameraImage("left_eye.bmp"), right = CameraImage("right_eye.bmp"), face = CameraImage("face.bmp");
            if (left == null && right == null && face == null) return null;
            Dictionary<string, object> record = new Dictionary<string, object>();
            foreach (var eye in new[] { Tuple.Create("left_eye", left), Tuple.Create("right_eye", right) })
            {
                if (eye.Item2 == null) continue;
                double score = eye.Item2.Average(b => (double)b) * 100 / 255;
                record[eye.Item1] = Base64(eye.Item2);
                record[eye.Item1 + "_usable_iris_area"] = 100.0 * eye.Item2.Count(b => b != 0) / eye.Item2.Length;
                record[eye.Item1 + "_quality_score"] = score;
                record[eye.Item1 + "_quality_ok"] = score >= 20;
            }
            if (face != null)
            {
                record["iris_off_face"] = Base64(face);
                record["far_off_face"] = Base64(face);
                record["far_off_face_feature"] = Template(face);
                record["far_off_face_feature_size"] = 32;
            }
            return record;
        }

        private object BiometricData(string method, string[] path, System.Collections.Specialized.NameValueCollection query, Dictionary<string, object> item)
        {
            string what = path.Length > 2 ? path[2] : "";
            if (method == "GET" && what == "")
            {
                if (_capturing && !_captureRecorded && (DateTime.Now - _captureStarted).TotalMilliseconds > 300)
                {
                    Dictionary<string, object> record = CameraRecord();
                    if (record != null)
                    {
                        _captureRecorded = true;
                        string left = Template(CameraImage("left_eye.bmp")), right = Template(CameraImage("right_eye.bmp"));
                        Dictionary<string, object> left_dup = FindSubjectByTemplate(left, null), right_dup = FindSubjectByTemplate(null, right);
                        record["encounter_id"] = Guid.NewGuid().ToString();
                        record["timestamp"] = Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        record["serial_number"] = _serialNumber;
                        record["left_eye_enrol_template"] = left;
                        record["right_eye_enrol_template"] = right;
                        record["left_eye_duplicate_uuid"] = left_dup == null ? "" : left_dup["user_uuid"];
                        record["right_eye_duplicate_uuid"] = right_dup == null ? "" : right_dup["user_uuid"];
                        record["record_version"] = _recordVersion;
                        _biometricData.Add(record);
                    }
                }
                return Page(_biometricData, 1, int.MaxValue);
            }
            if (method == "DELETE") return Remove(_biometricData, d => (string)d["encounter_id"] == what);
            if (method == "PUT" && (what == "save-8bmp" || what == "save-24bmp"))
            {
                _files[(string)item["filename"]] = Convert.FromBase64String((string)item["image"]);
                return null;
            }
            if (method == "PUT" && what == "save-file")
            {
                _files[query["filename"]] = Convert.FromBase64String((string)item["file"]);
                return null;
            }
            if (method == "GET" && what == "load-file")
            {
                byte[] file = _files.ContainsKey(query["filename"]) ? _files[query["filename"]] : new byte[0];
                return new Dictionary<string, object> { { "file", Base64(file) }, { "size", file.Length } };
            }
            throw new HttpError(404);
        }

        #endregion

        #region config and door

        private object Config(string method, string[] path, System.Collections.Specialized.NameValueCollection query, Dictionary<string, object> item)
        {
            if (path.Length == 3 && path[2] == "door-status")
                return new Dictionary<string, object> { { "door_sensor", _doorSensor }, { "relay", RelayOn() ? 1 : 0 }, { "rte", _rte }, { "tamper", _tamper } };
            if (path.Length == 3 && path[2] == "curDoorStatus")
                return new Dictionary<string, object> { { "cur_door_status", _curDoorStatus } };
            if (path.Length == 3 && path[2] == "relay")
            {
                if (!_relayEnabled) throw new HttpError(417);
                _relayForced = query["forced"] == "true";
                _relayUntil = DateTime.Now.AddMilliseconds(int.Parse(query["duration"]));
                return null;
            }
            if (path.Length != 4) throw new HttpError(404);
            string title = path[2];
            if (method == "GET")
            {
                if (!_configs.ContainsKey(title)) throw new HttpError(404);
                return _configs[title];
            }
            item["title"] = title;
            _configs[title] = item;
            return null;
        }

        private bool RelayOn()
        {
            return _relayForced || DateTime.Now < _relayUntil;
        }

        #endregion

        #region control

        private object Control(string method, string[] path, Dictionary<string, object> item)
        {
            string what = string.Join("/", path.Skip(2));
            switch (what)
            {
                case "":
                    if (true.Equals(item["recog_start"]))
                    {
                        Dictionary<string, object> record = CameraRecord();
                        if (record == null) return null;
                        Recognise(Guid.NewGuid().ToString(), Template(CameraImage("left_eye.bmp")), Template(CameraImage("right_eye.bmp")), record);
                    }
                    return null;
                case "card/start":
                    _cardReading = true;
                    _card = "";
                    return null;
                case "card/data":
                    return new Dictionary<string, object> { { "card", _card } };
                case "card/stop":
                    _cardReading = false;
                    return null;
                case "apb/clearall":
                    foreach (var user in _userInfos) user["apb_status"] = 0;
                    return null;
            }
            if (path.Length == 5 && path[3] == "clear")
            {
                Find(_userInfos, "user_uuid", path[4])["apb_status"] = 0;
                return null;
            }
            throw new HttpError(404);
        }

        #endregion

        #region stores

        private object UserInfo(string method, string[] path, System.Collections.Specialized.NameValueCollection query, Dictionary<string, object> item)
        {
            if (path.Length == 2 && method == "POST") return Add(_userInfos, item, u => Str(u, "user_uuid") == Str(item, "user_uuid"));
            if (path.Length == 2) return Page(_userInfos, PageNumber(query), PageSize(query));
            string key = path[2] == "card" ? "card" : "user_uuid";
            Dictionary<string, object> user = Find(_userInfos, key, path[3]);
            if (method == "DELETE") _userInfos.Remove(user);
            if (method == "PUT") _userInfos[_userInfos.IndexOf(user)] = item;
            return method == "GET" ? user : null;
        }

        private object Faces(string method, string[] path, System.Collections.Specialized.NameValueCollection query, Dictionary<string, object> item)
        {
            if (path.Length == 2 && method == "POST")
                return Add(_faces, item, f => Str(f, "face_uid") == Str(item, "face_uid") && Convert.ToInt32(f["sub_id"]) == Convert.ToInt32(item["sub_id"]));
            if (path.Length == 2) return Page(_faces, PageNumber(query), PageSize(query));
            if (method == "GET" && path[2] != "subId") return Page(_faces.Where(f => Str(f, "face_uid") == path[2]).ToList(), 1, int.MaxValue);
            string uid = path[path.Length - 1];
            Dictionary<string, object> face = _faces.FirstOrDefault(f => Str(f, "face_uid") == uid && Convert.ToString(f["sub_id"]) == query["subId"]);
            if (face == null) throw new HttpError(404);
            if (method == "DELETE") _faces.Remove(face);
            if (method == "PUT") _faces[_faces.IndexOf(face)] = item;
            return method == "GET" ? face : null;
        }

        private object Subjects(string method, string[] path, System.Collections.Specialized.NameValueCollection query, Dictionary<string, object> item)
        {
            string what = string.Join("/", path.Skip(2));
            if (what == "record-version") return new Dictionary<string, object> { { "record_version", _recordVersion } };
            if (what == "user/list")
                return Page(_subjects.Select(s => new Dictionary<string, object> { { "user_uuid", s["user_uuid"] },
                    { "user_name", (Str(s, "first_name") + " " + Str(s, "last_name")).Trim() } }).ToList(), PageNumber(query), PageSize(query));
            if (what == "is-exist/template")
            {
                Dictionary<string, object> duplicate = FindSubjectByTemplate(Str(item, "left_eye_template"), Str(item, "right_eye_template"));
                return new Dictionary<string, object> { { "dup_uuid", duplicate == null ? "" : duplicate["user_uuid"] } };
            }
            if (what == "vacuum") return null;
            if (what == "" && method == "GET") return Page(_subjects, PageNumber(query), PageSize(query));
            if (what == "" && method == "POST")
            {
                Add(_subjects, item, s => Str(s, "user_uuid") == Str(item, "user_uuid"));
                _recordVersion++;
                return null;
            }
            if (method == "DELETE" && what == "-delete all-")
            {
                _subjects.Clear();
                _recordVersion++;
                return null;
            }
            Dictionary<string, object> subject = Find(_subjects, "user_uuid", what);
            if (method == "GET") return subject;
            if (method == "DELETE") _subjects.Remove(subject);
            if (method == "PUT") _subjects[_subjects.IndexOf(subject)] = item;
            _recordVersion++;
            return null;
        }

        private object Logs(string method, string[] path, System.Collections.Specialized.NameValueCollection query)
        {
            string what = string.Join("/", path.Skip(2));
            if (what == "vacuum") return null;
            if (what == "db")
            {
                _logs.Clear();
                return null;
            }
            if (what == "from/to")
            {
                int min = int.Parse(query["min"]), max = int.Parse(query["max"]);
                return Page(_logs.Where(l => (int)l["id"] >= min && (int)l["id"] <= max).ToList(), PageNumber(query), PageSize(query));
            }
            if (what == "" && method == "GET")
                return Page(query["order"] == "desc" ? Enumerable.Reverse(_logs).ToList() : _logs, PageNumber(query), PageSize(query));
            if (what == "" && method == "DELETE")
            {
                int min = int.Parse(query["min"]), max = int.Parse(query["max"]);
                _logs.RemoveAll(l => (int)l["id"] >= min && (int)l["id"] <= max);
                return null;
            }
            Dictionary<string, object> log = _logs.FirstOrDefault(l => l["id"].ToString() == what);
            if (log == null) throw new HttpError(404);
            if (method == "DELETE") _logs.Remove(log);
            return method == "GET" ? log : null;
        }

        private object Update(string method, string[] path, string data)
        {
            if (path[2] == "start")
            {
                _firmware = new MemoryStream();
                return null;
            }
            byte[] chunk = Convert.FromBase64String(data);
            if (chunk.Length != int.Parse(path[3])) throw new HttpError(400);
            _firmware.Write(chunk, 0, chunk.Length);
            if (path[2] == "continuos") return null;
            string result = _firmware.Length == long.Parse(path[4]) ? "Upload success" : "Upload fail";
            return new Dictionary<string, object> { { "file", result }, { "size", result.Length } };
        }

        #endregion

        #region helpers

        private static Dictionary<string, object> Result(bool success, string status)
        {
            return new Dictionary<string, object> { { "success", success }, { "status", status } };
        }

        private static string Str(Dictionary<string, object> item, string key)
        {
            return item != null && item.ContainsKey(key) ? item[key] as string : null;
        }

        private static string Base64(byte[] bytes)
        {
            return bytes == null ? null : Convert.ToBase64String(bytes);
        }

        private static int PageNumber(System.Collections.Specialized.NameValueCollection query)
        {
            return query["page"] == null ? 1 : int.Parse(query["page"]);
        }

        private static int PageSize(System.Collections.Specialized.NameValueCollection query)
        {
            return query["page_size"] == null ? _defaultPageSize : int.Parse(query["page_size"]);
        }

        private static Dictionary<string, object> Page(List<Dictionary<string, object>> items, int page, int pageSize)
        {
            long start = (long)(page - 1) * pageSize;
            return new Dictionary<string, object> {
                { "items", items.Skip((int)Math.Min(start, items.Count)).Take(pageSize).ToList() },
                { "has_more", start + pageSize < items.Count } };
        }

        private static Dictionary<string, object> Find(List<Dictionary<string, object>> items, string key, string value)
        {
            Dictionary<string, object> item = items.FirstOrDefault(i => Str(i, key) == value);
            if (item == null) throw new HttpError(404);
            return item;
        }

        private static object Add(List<Dictionary<string, object>> items, Dictionary<string, object> item, Func<Dictionary<string, object>, bool> same)
        {
            if (items.Any(same)) throw new HttpError(409);
            items.Add(item);
            return null;
        }

        private static object Remove(List<Dictionary<string, object>> items, Predicate<Dictionary<string, object>> match)
        {
            if (items.RemoveAll(match) == 0) throw new HttpError(404);
            return null;
        }

        #endregion
    }
}
