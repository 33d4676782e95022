using System;
using System.Drawing;
using AlraTo.UMXClient.Entities;

namespace AlraTo.UMXClient.Events
{
    /// <summary>
    /// Defines the class used to represent the arguments of the iris capture completed event
    /// </summary>
    public class CaptureCompletedEventArgs
    {
        /// <summary>
        /// Capture is completed if true.
        /// </summary>
        public bool Completed { get; set; }
        /// <summary>
        /// Id of the capture session
        /// </summary>
        public String EncounterId { get; set; } 
        /// <summary>
        /// Time of capture expressed in the local time of the device
        /// </summary>
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// Serial number of the device
        /// </summary>
        public String SerialNumber { get; set; }
        /// <summary>
        /// Image of the left iris of the subject
        /// By default a png file containing the 8-bit bitmap of the left iris
        /// Contains also metadata buffers that provide information about the capture and processes artifacts like compression ratio etc.
        /// See Capture.EncounterResults page in the electronic user manual
        /// </summary>
        public Image LeftEye { get; set; }
        /// <summary>
        /// Byte array containing the raw 8-bit bitmap of the left iris, with no compression (1,228,800 bytes)
        /// Always provided regardless of the compress argument
        /// </summary>
        public byte[] LeftEye8bitBmpByteArray { get; set; }
        /// <summary>
        /// Image quality of the iris done by AccuIris Detect
        /// </summary>
        public ImageQualityMetrics LeftEyeImageQualityMetrics { get; set; }
        /// <summary>
        /// UUID of another iris in the gallery of the device that matches the left iris captured for the subject
        /// An empty string indicates that no duplicate has been found
        /// </summary>
        public String LeftEyeDuplicateUUID { get; set; }
        /// <summary>
        /// Image of the right iris of the subject
        /// By default a png file containing the 8-bit bitmap of the right iris
        /// </summary>
        public Image RightEye { get; set; }
        /// <summary>
        /// Byte array containing the raw 8-bit bitmap of the right iris, with no compression (1,228,800 bytes)
        /// Always provided regardless of the compress argument
        /// </summary>
        public byte[] RightEye8bitBmpByteArray { get; set; }
        /// <summary>
        /// Image quality of the iris done by AccuIris Detect
        /// </summary>
        public ImageQualityMetrics RightEyeImageQualityMetrics { get; set; }
        /// <summary>
        /// UUID of another iris in the gallery that matches the right iris captured for the subject
        /// An empty string indicates that no duplicate has been found
        /// </summary>
        public String RightEyeDuplicateUUID { get; set; }
        /// <summary>
        /// Enrollment template (feature vectors of the irises) extracted for the subject by AccuIris Archive
        /// Two bytes buffers for a standard capture: one for the left iris and one for the right iris
        /// </summary>
        public EnrolTemplate EnrolTemplate { get; set; }
        /// <summary>
        /// NIR image of the iris
        /// By default a png file containing the 8-bit bitmap of the iris
        /// </summary>
        public Image IrisOffFace { get; set; }
        /// <summary>
        /// Byte array containing the raw 24-bit bitmap of the iris, with no compression (1,843,200 bytes)
        /// Always provided regardless of the compress argument 
        /// </summary>
        public byte[] IrisOffFace24bitBmpByteArray { get; set; }
        /// <summary>
        /// NIR image of the face (far off)
        /// By default a png file containing the 8-bit bitmap of the face
        /// </summary>
        public Image FarOffFace { get; set; }
        /// <summary>
        /// Byte array containing the raw bitmap of the face (far off), with no compression
        /// Always provided regardless of the compress argument 
        /// </summary>
        public byte[] FarOffFace24bitBmpByteArray { get; set; }
        /// <summary>
        /// Information about the face (far off) detected in the image, containing the coordinates of the bounding box around the face and its biometric grade
        /// </summary>
        public FaceFeatureInfo FarOffFaceFeatureInfo { get; set; }
        /// <summary>
        /// Face biometric feature vectors (far off) extracted by Verilook
        /// </summary>
        public EnrolFaceFeature EnrolFarOffFaceFeature { get; set; }
        /// <summary>
        /// UUID of another face in the gallery of the device (far off) that matches the face captured for the subject
        /// An empty string indicates that no duplicate has been found
        /// </summary>
        public String FarOffFaceDuplicateUUID { get; set; }
        /// <summary>
        /// NIR image of the face (far on)
        /// By default a png file containing the 8-bit bitmap of the face
        /// </summary>
        public Image FarOnFace { get; set; }
        /// <summary>
        /// Byte array containing the raw 8-bit bitmap of the face, with no compression (1,228,800 bytes)
        /// Always provided regardless of the compress argument 
        /// </summary>
        public byte[] FarOnFace8bitBmpByteArray { get; set; }
        /// <summary>
        /// Information about the face (far on) detected in the image, containing the coordinates of the bounding box around the face and its biometric grade
        /// </summary>
        public FaceFeatureInfo FarOnFaceFeatureInfo { get; set; }
        /// <summary>
        /// Face biometric feature vectors (far on) extracted by Verilook
        /// </summary>
        public EnrolFaceFeature EnrolFarOnFaceFeature { get; set; }
        /// <summary>
        /// UUID of another face in the gallery of the device (far on) that matches the face captured for the subject
        /// An empty string indicates that no duplicate has been found
        /// </summary>
        public String FarOnFaceDuplicateUUID { get; set; }
        /// <summary>
        /// NIR image of the face (near off)
        /// By default a png file containing the 8-bit bitmap of the face
        /// </summary>
        public Image NearOffFace { get; set; }
        /// <summary>
        /// Byte array containing the raw bitmap of the face (near off), with no compression
        /// Always provided regardless of the compress argument 
        /// </summary>
        public byte[] NearOffFace24bitBmpByteArray { get; set; }
        /// <summary>
        /// Information about the face (near off) detected in the image, containing the coordinates of the bounding box around the face and its biometric grade
        /// </summary>
        public FaceFeatureInfo NearOffFaceFeatureInfo { get; set; }
        /// <summary>
        /// Face biometric feature vectors (near off) extracted by Verilook
        /// </summary>
        public EnrolFaceFeature EnrolNearOffFaceFeature { get; set; }
        /// <summary>
        /// UUID of another face in the gallery of the device (near off) that matches the face captured for the subject
        /// An empty string indicates that no duplicate has been found
        /// </summary>
        public String NearOffFaceDuplicateUUID { get; set; }
        /// <summary>
        /// NIR image of the face (near on)
        /// By default a png file containing the 8-bit bitmap of the face
        /// </summary>
        public Image NearOnFace { get; set; }
        /// <summary>
        /// Byte array containing the raw 8-bit bitmap of the face, with no compression (1,228,800 bytes)
        /// Always provided regardless of the compress argument 
        /// </summary>
        public byte[] NearOnFace8bitBmpByteArray { get; set; }
        /// <summary>
        /// Information about the face (near on) detected in the image, containing the coordinates of the bounding box around the face and its biometric grade
        /// </summary>
        public FaceFeatureInfo NearOnFaceFeatureInfo { get; set; }
        /// <summary>
        /// Face biometric feature vectors (near on) extracted by Verilook
        /// </summary>
        public EnrolFaceFeature EnrolNearOnFaceFeature { get; set; }
        /// <summary>
        /// UUID of another face in the gallery of the device (near on) that matches the face captured for the subject
        /// An empty string indicates that no duplicate has been found
        /// </summary>
        public String NearOnFaceDuplicateUUID { get; set; }
        /// <summary>
        /// Error message describing the iris capture failure (only populated in case of failure)
        /// </summary>
        public String ErrorMessage { get; set; }
        /// <summary>
        /// Version of the data structure used to represent this subject. Do not modify this value.
        /// </summary>
        public int RecordVersion { get; set; }
    }
}
