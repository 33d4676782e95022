/*
 * HOLDS ONE LOG RECORD AS A PLAIN MUTABLE ENTITY WITH NO CHECKS; EACH PROPERTY ONLY READS OR
 * WRITES ITS OWN BACKING FIELD, SO ANY VALUE, NULL INCLUDED, IS KEPT AS GIVEN.
 */
using System;

using System.Drawing;

namespace AlraTo.UMXClient.Entities
{
    public class Log
    {
        /// <summary>
        /// MATCHMONITORTHREAD TREATS THIS VALUE AS ORDERED: A RECORD WHOSE UID IS HIGHER THAN THE
        /// LAST ONE HANDLED COUNTS AS NEW.
        /// </summary>
        private int _LogUID;
        private string _EventType;
        private DateTime _Timestamp;
        private string _SubjectUID;
        private string _Info;
        /// <summary>
        /// FOR RECOGNITION RECORDS THE TEXT BEFORE THE FIRST '/' PICKS THE OUTCOME, SO "DENIED/X"
        /// GIVES A DENIED MATCH.
        /// </summary>
        private string _AdditionalData;
        private Image _MatchedFaceImage;

        public int LogUID
        {
            get { return _LogUID; }
            set { _LogUID = value; }
        }
        public string EventType
        {
            get { return _EventType; }
            set { _EventType = value; }
        }

        public DateTime Timestamp
        {
            get { return _Timestamp; }
            set { _Timestamp = value; }
        }
        public string SubjectUID
        {
            get { return _SubjectUID; }
            set { _SubjectUID = value; }
        }
        public string Info
        {
            get { return _Info; }
            set { _Info = value; }
        }
        public string AdditionalData
        {
            get { return _AdditionalData; }
            set { _AdditionalData = value; }
        }
        public Image MatchedFaceImage
        {
            get { return _MatchedFaceImage; }
            set { _MatchedFaceImage = value; }
        }
    }
}
