/*
 * Declares the device's HTTP API as a WCF web contract: a channel built over this interface turns
 * each method call into an HTTP request whose verb, path and query come from its WebGet or
 * WebInvoke attribute, with JSON bodies where a format is set. Parameters named in a UriTemplate
 * are bound into the URL, and a parameter left out of the template is serialized as the request
 * body. A lock is taken with TryLock or StealLock, kept with HeartBeat and released with Unlock.
 * Nearly every other operation carries a lockUID, mostly as the lock_uid query value, with Packets
 * types as bodies and results.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient {
    /// <summary>
    /// Internal, so only code in this assembly can build channels from it. Without a Name on
    /// ServiceContract, the contract takes the interface's name.
    /// </summary>
    [ServiceContract] 
	internal interface IUMXClient {

        /// <summary>
        /// One of three operations with no lockUID parameter, so it can be called before any lock
        /// is held. It is a GET with no body.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/version", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        VersionResponse GetVersion();

        /// <summary>
        /// No parameters, so the POST carries no body. TryLock and StealLock below share the
        /// /1.0/lock path and differ only in verb, POST here and PUT there, and both return a
        /// LockResponse.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/lock", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "TryLock")]
        LockResponse TryLock();

        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/lock", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
		[OperationContract]
		LockResponse StealLock();

        /// <summary>
        /// Unlike most operations, the lock UID goes in a path segment rather than in lock_uid.
        /// UriTemplate path variables must be strings, which lockUID already is.
        /// </summary>
        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/lock/{lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void Unlock(string lockUID);

        /// <summary>
        /// The template has no {lockUID}, so WCF sends lockUID as the request body. With the
        /// default bare body style, that body is a single JSON string rather than a query value as
        /// elsewhere.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/heartbeat", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void HeartBeat(string lockUID);

        /// <summary>
        /// The two door-status reads use different paths, curDoorStatus here and door-status below,
        /// and return different response types.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/config/curDoorStatus?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CurDoorStatusResponse CurDoorStatus(string lockUID);

        [WebGet(UriTemplate = "/1.0/config/door-status?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DoorStatusResponse GetDoorStatus(string lockUID);

        /// <summary>
        /// forced and duration are query variables, so WCF's query string converter writes them as
        /// text, for example forced=true&amp;duration=5. The method is void, so no response body is
        /// read.
        /// </summary>
        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/config/relay?lock_uid={lockUID}&forced={forced}&duration={duration}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void Relay(string lockUID, bool forced, int duration);

        /// <summary>
        /// title and type fill two path segments, so this one operation reaches any config section.
        /// WCF matches template variables to parameters by name, so the order of parameters in the
        /// signature does not matter.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/config/{title}/{type}?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        ConfigData GetConfig(string lockUID, string title, string type);

        /// <summary>
        /// Same URL as GetConfig but with PUT. configData is the only parameter missing from the
        /// template, so it becomes the JSON body.
        /// </summary>
        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/config/{title}/{type}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "SetConfig")]
        void SetConfig(string lockUID, string title, string type, ConfigData configData);

        /// <summary>
        /// /1.0/camera takes a CameraConfiguration three ways: GET reads it, PUT below sends it
        /// with no result, and POST sends it and returns a CameraControlResponse.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/camera?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CameraConfiguration GetCameraData(string lockUID);

        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/camera?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void UpdateCameraData(string lockUID, CameraConfiguration cameraConfiguration);

        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CameraControlResponse SetMode(string lockUID, CameraConfiguration cameraConfiguration);

        /// <summary>
        /// Returns a UMXControlResponse, a different type from the camera reads around it.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/neoface?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        UMXControlResponse GetCameraTestData(string lockUID);

        /// <summary>
        /// Starting and stopping the card read are separate POSTs with no body. The card data
        /// itself is fetched with GetCardData.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/control/card/start?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void StartReadCard(string lockUID);

        [WebInvoke(Method = "POST", UriTemplate = "/1.0/control/card/stop?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void StopReadCard(string lockUID);

		/// <summary>
		/// This clears every entry; the next operation clears one entry, with id as a string path
		/// segment.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "/1.0/control/apb/clearall?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
		[OperationContract]
		void ClearAPBStatusAll(string lockUID);
		
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/control/apb/clear/{id}?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void ClearAPBStatus(string lockUID, string id);
		
        /// <summary>
        /// WebInvoke with Method GET acts like WebGet: no body is sent, and the result is read as
        /// JSON.
        /// </summary>
        [WebInvoke(Method = "GET", UriTemplate = "/1.0/control/card/data?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CardData GetCardData(string lockUID);

        /// <summary>
        /// ControlData is the only parameter missing from the template, so it becomes the JSON
        /// body. Nothing is returned.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/control?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void RequestSetControl(string lockUID, ControlData data);

        /// <summary>
        /// This overload and the next use the same path. WCF needs a distinct operation name for
        /// each contract member, so the overload carries the Name StartCameraWithModes; without it
        /// the contract would fail to load.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/start?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CameraControlResponse StartCamera(string lockUID);

        /// <summary>
        /// All nine mode flags go as query values, each written as true or false. The C# signature
        /// requires every one of them.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/start?lock_uid={lockUID}&face_mode={faceMode}&glasses_mode={glassesMode}&both_eye_mode={bothEyeMode}&either_eye_mode={eitherEyeMode}&streaming_mode={streamingMode}&recog_mode={recogMode}&yuvsub2={yuvSub2}&face_yuvsub2={faceYuvSub2}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "StartCameraWithModes")]
        CameraControlResponse StartCamera(
            string lockUID,
            bool faceMode,
            bool glassesMode,
            bool bothEyeMode,
            bool eitherEyeMode,
            bool streamingMode,
            bool recogMode,
            bool yuvSub2,
            bool faceYuvSub2
        );

        /// <summary>
        /// Returns the same CameraControlResponse type as the start calls, so callers can handle
        /// start and stop results alike.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/stop?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CameraControlResponse StopCamera(string lockUID);

        /// <summary>
        /// bigOffFaceData is the only parameter missing from the template, so it becomes the JSON
        /// body.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/start_face?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CameraControlResponse StartFaceCamera(string lockUID, FaceData bigOffFaceData);

        /// <summary>
        /// seqUID fills a path segment, so it must be a string, and subjectData becomes the JSON
        /// body.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/start/matchtemplate/{seqUID}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "MatchTemplate")]
        CameraControlResponse MatchTemplate(string lockUID, string seqUID, SubjectData subjectData);

        /// <summary>
        /// PowerOff and Reboot are POSTs with no body and no result. Apart from the lockUID, the
        /// path alone selects the action.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/poweroff?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void PowerOff(string lockUID);

        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/reboot?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void Reboot(string lockUID);

        /// <summary>
        /// date goes into a path segment as given. The caller must supply the whole string in the
        /// form the device expects, because nothing converts it here.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/setDeviceTime/{date}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetDeviceTime(string lockUID, string date);

		/// <summary>
		/// No parameter besides lockUID, so the POST has no body, and the result comes back as a
		/// CameraControlResponse.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "/1.0/camera/control/wide?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
		[OperationContract]
		CameraControlResponse CaptureWideViewImage(string lockUID);

        /// <summary>
        /// A GET on the camera control path without a start or stop suffix, reading the current
        /// status instead of changing it.
        /// </summary>
        [WebInvoke(Method = "GET", UriTemplate = "/1.0/camera/control?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CameraControlResponse GetCameraControlStatus(string lockUID);

        /// <summary>
        /// The ver1 path and the plain path below both return a collection of BiometricData wrapped
        /// in CommonCollectionResponse.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/biometric-data/ver1?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
		CommonCollectionResponse<BiometricData> GetBiometricDataVer1(string lockUID);

        [WebGet(UriTemplate = "/1.0/biometric-data?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CommonCollectionResponse<BiometricData> GetBiometricData(string lockUID);

        /// <summary>
        /// A void DELETE with no body, so no format is set.
        /// </summary>
        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/biometric-data/{id}?lock_uid={lockUID}")]
        [OperationContract]
        void DeleteBiometricData(string lockUID, string id);

        /// <summary>
        /// The full preview and the selected-face preview use separate paths and result types. Only
        /// the selected-face data can be deleted, through the DELETE below.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/preview?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
		PreviewResponse GetPreviewData(string lockUID);

        [WebGet(UriTemplate = "/1.0/preview/selected-face?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        SelectedFacePreviewResponse GetSelectedFacePreviewData(string lockUID);
		
        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/preview/selected-face?lock_uid={lockUID}")]
        [OperationContract]
        void DeleteAllSelectedFacePreviewData(string lockUID);

        /// <summary>
        /// The 8-bit and 24-bit BMP saves share the ImageToSaveData body and differ only in path.
        /// </summary>
        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/biometric-data/save-8bmp?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SaveBMP8ImageToDevice(string lockUID, ImageToSaveData imageToSaveData);

        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/biometric-data/save-24bmp?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SaveBMP24ImageToDevice(string lockUID, ImageToSaveData imageToSaveData);

        /// <summary>
        /// filename is a query variable, so WCF escapes it into the URL. The FileData travels as
        /// the JSON body here and comes back as the result of LoadFileFromDevice.
        /// </summary>
        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/biometric-data/save-file?lock_uid={lockUID}&filename={filename}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SaveFileToDevice(string lockUID, string filename, FileData file);

        [WebInvoke(Method = "GET", UriTemplate = "/1.0/biometric-data/load-file?lock_uid={lockUID}&filename={filename}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        FileData LoadFileFromDevice(string lockUID, string filename);
		
        /// <summary>
        /// Match records are listed as a collection and deleted one at a time by id in the path.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/match-data?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CommonCollectionResponse<MatchData> GetMatchData(string lockUID);

        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/match-data/{id}?lock_uid={lockUID}")]
		[OperationContract]
		void DeleteMatchData(string lockUID, string id);

        /// <summary>
        /// AddUserInfo POSTs a single user record as the body. Reads, updates and deletes below
        /// address a record by uuid or card in the path.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/user-info?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void AddUserInfo(string lockUID, UserInfoData userInfoData);

        /// <summary>
        /// page is an int query variable, converted to text for the URL. The overload below adds
        /// page_size and so needs its own operation Name.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/user-info?lock_uid={lockUID}&page={page}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CommonCollectionResponse<UserInfoData> GetAllUserInfo(string lockUID, int page);
        
        [WebGet(UriTemplate = "/1.0/user-info?lock_uid={lockUID}&page={page}&page_size={pageSize}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "GetAllUserInfoWithPageSize")]
        CommonCollectionResponse<UserInfoData> GetAllUserInfo(string lockUID, int page, int pageSize);

        /// <summary>
        /// Lookups by uuid and by card use distinct paths, /uuid/ and /card/, so a value is never
        /// taken for the wrong key.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/user-info/uuid/{uuid}?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "GetUserInfoWithUUID")]
        UserInfoData GetUserInfoByUUID(string lockUID, string uuid);

        [WebGet(UriTemplate = "/1.0/user-info/card/{card}?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "GetUserInfoWithCard")]
        UserInfoData GetUserInfoByCard(string lockUID, string card);

        /// <summary>
        /// DeleteUserInfoByUUID and UpdateUserInfoByUUID share one URL and differ in verb. The
        /// update sends the UserInfoData as the body.
        /// </summary>
        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/user-info/uuid/{uuid}?lock_uid={lockUID}")]
        [OperationContract]
        void DeleteUserInfoByUUID(string lockUID, string uuid);

        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/user-info/uuid/{uuid}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void UpdateUserInfoByUUID(string lockUID, string uuid, UserInfoData userInfo);

        /// <summary>
        /// Faces mirror the user-info layout: POST to add, GET with paging, then per-id reads,
        /// deletes and updates.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/faces?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void AddFace(string lockUID, FaceData faceData);

        [WebGet(UriTemplate = "/1.0/faces?lock_uid={lockUID}&page={page}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CommonCollectionResponse<FaceData> GetFaces(string lockUID, int page);
        
        [WebGet(UriTemplate = "/1.0/faces?lock_uid={lockUID}&page={page}&page_size={pageSize}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "GetFacesWithPageSize")]
        CommonCollectionResponse<FaceData> GetFaces(string lockUID, int page, int pageSize);

        /// <summary>
        /// Of the three GetFaces overloads, only this one takes a string, and this one puts it in
        /// the path. Its Name keeps it apart from the two paged forms.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/faces/{id}?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "GetFacesWithUUID")]
        CommonCollectionResponse<FaceData> GetFaces(string lockUID, string id);

        /// <summary>
        /// id fills the path, and the int subId goes in the query. GetFace, DeleteFace and
        /// UpdateFace all pick one face by that pair.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/faces/subId/{id}?lock_uid={lockUID}&subId={subId}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        FaceData GetFace(string lockUID, string id, int subId);

        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/faces/{id}?lock_uid={lockUID}&subId={subId}")]
        [OperationContract]
        void DeleteFace(string lockUID, string id, int subId);

        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/faces/{id}?lock_uid={lockUID}&subId={subId}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void UpdateFace(string lockUID, string id, int subId, FaceData faceData);

        /// <summary>
        /// Reads a version record for the subject store with a plain GET.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/subjects/record-version?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        SubjectRecordVersionData GetSubjectRecordVersion(string lockUID);

		/// <summary>
		/// page and page_size are both required here, unlike GetSubjects, which has a form with
		/// page alone.
		/// </summary>
		[WebGet(UriTemplate = "/1.0/subjects/user/list?lock_uid={lockUID}&page={page}&page_size={pageSize}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
		CommonCollectionResponse<UserSimpleData> GetUserList(string lockUID, int page, int pageSize);

		/// <summary>
		/// A PUT that sends SubjectData as the body and returns a DupUUIDResponse rather than
		/// changing anything stated in the path.
		/// </summary>
		[WebInvoke(Method = "PUT", UriTemplate = "/1.0/subjects/is-exist/template?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
		[OperationContract]
		DupUUIDResponse IsExistTemplate(string lockUID, SubjectData subjectData);

		/// <summary>
		/// A POST with no parameter besides lockUID, so no body is sent.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "/1.0/subjects/vacuum?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
		[OperationContract]
		void VacuumService(string lockUID);

        /// <summary>
        /// Subjects follow the same pattern: add with a body, page through with or without
        /// page_size, and read, delete or update by id in the path.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/subjects?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void AddSubject(string lockUID, SubjectData subjectData);

        [WebGet(UriTemplate = "/1.0/subjects?lock_uid={lockUID}&page={page}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CommonCollectionResponse<SubjectData> GetSubjects(string lockUID, int page);

        [WebGet(UriTemplate = "/1.0/subjects?lock_uid={lockUID}&page={page}&page_size={pageSize}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract(Name = "GetSubjectsWithPageSize")]
        CommonCollectionResponse<SubjectData> GetSubjects(string lockUID, int page, int pageSize);

        [WebGet(UriTemplate = "/1.0/subjects/{id}?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        SubjectData GetSubject(string lockUID, string id);

        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/subjects/{id}?lock_uid={lockUID}")]
        [OperationContract]
        void DeleteSubject(string lockUID, string id);

        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/subjects/{id}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void UpdateSubject(string lockUID, string id, SubjectData subjectData);

		[WebInvoke(Method = "POST", UriTemplate = "/1.0/logs/vacuum?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
		[OperationContract]
		void VacuumServiceLog(string lockUID);

        /// <summary>
        /// GetLogsFromTo sends its fromId and toId as the query names min and max. Template names,
        /// not parameter names, decide the URL text.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/logs?lock_uid={lockUID}&page={page}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CommonCollectionResponse<LogEntry> GetLogs(string lockUID, int page);

		[WebGet(UriTemplate = "/1.0/logs/from/to?lock_uid={lockUID}&page={page}&min={fromId}&max={toId}", ResponseFormat = WebMessageFormat.Json)]
		[OperationContract]
		CommonCollectionResponse<LogEntry> GetLogsFromTo(string lockUID, int page, int fromId, int toId);

        /// <summary>
        /// page=1 and order=desc are fixed in the template, so this call always asks for the first
        /// page in descending order, and only pageSize varies.
        /// </summary>
        [WebGet(UriTemplate = "/1.0/logs?lock_uid={lockUID}&page=1&page_size={pageSize}&order=desc", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CommonCollectionResponse<LogEntry> GetLatestLogs(string lockUID, int pageSize);

        /// <summary>
        /// This deletes a range, with fromId and toId sent as min and max, while DeleteLogById
        /// removes one entry by id in the path.
        /// </summary>
        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/logs?lock_uid={lockUID}&min={fromId}&max={toId}")]
        [OperationContract]
        void DeleteLog(string lockUID, int fromId, int toId);

        [WebGet(UriTemplate = "/1.0/logs/{id}?lock_uid={lockUID}", ResponseFormat = WebMessageFormat.Json)]
		[OperationContract]
		LogEntry GetLog(string lockUID, string id);

        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/logs/{id}?lock_uid={lockUID}")]
        [OperationContract]
        void DeleteLogById(string lockUID, string id);

        /// <summary>
        /// This targets the whole log database path instead of any single entry or range.
        /// </summary>
        [WebInvoke(Method = "DELETE", UriTemplate = "/1.0/logs/db?lock_uid={lockUID}")]
        [OperationContract]
        void DeleteServiceLogDB(string lockUID);

        /// <summary>
        /// Firmware update uses three endpoints: start, continuos/{size} and
        /// done/{size}/{totalSize}. The POST set here and the PUT set below for the forced update
        /// differ only in verb.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/update/start?lock_uid={lockUID}")]
		[OperationContract]
       	void StartUpdateFW(string lockUID);

        /// <summary>
        /// size is a string because it fills a path segment. data is missing from the template, so
        /// it is sent as a JSON string body.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/update/continuos/{size}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SendDataForUpdateFW(string lockUID, string size, string data);

        /// <summary>
        /// The final call carries both its own size and totalSize in the path, and it is the only
        /// update call that returns something, a FileData.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/1.0/update/done/{size}/{totalSize}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        FileData SendLastDataForUpdateFW(string lockUID, string size, string totalSize, string data);

        /// <summary>
        /// The forced update uses PUT on the same paths as the POST sequence above, so the verb
        /// alone tells the device which kind of update is meant.
        /// </summary>
        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/update/start?lock_uid={lockUID}")]
		[OperationContract]
       	void StartForceUpdateFW(string lockUID);

        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/update/continuos/{size}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SendDataForForceUpdateFW(string lockUID, string size, string data);

        [WebInvoke(Method = "PUT", UriTemplate = "/1.0/update/done/{size}/{totalSize}?lock_uid={lockUID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
		FileData SendLastDataForForceUpdateFW(string lockUID, string size, string totalSize, string data);
    }
}
