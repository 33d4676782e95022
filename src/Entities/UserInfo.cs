/*
 * Groups three strings, nine integers and one more string as one mutable object whose properties
 * read and write private fields directly. Only the implicit parameterless constructor exists, so a
 * new instance has null strings and zero integers until a caller sets them. Nothing checks the
 * values or keeps the fields consistent with each other.
 */
namespace AlraTo.UMXClient.Entities
{
    public class UserInfo
    {
        string m_UUID;
        string m_Card;
        string m_Pin;
        /// <summary>
        /// These nine fields are int, not bool, so any integer is accepted, and zero is the value
        /// in an unset instance.
        /// </summary>
        int m_Admin;
        int m_GroupIndex;
        int m_ByPassCard;
        int m_Indivisual;
        int m_ThreeOutStatus;
        int m_ThreeOutAccessAllowed;
        int m_JobCode;
        int m_TimeScheduleCode;
        int m_APBStatus;
        /// <summary>
        /// Null by default, like UUID, Card and Pin, so callers reading it must handle null before
        /// a value is set.
        /// </summary>
        string m_Message;

        public string UUID
        {
            get { return m_UUID; }
            set { m_UUID = value; }
        }

        public string Card
        {
            get { return m_Card; }
            set { m_Card = value; }
        }

        public string Pin
        {
            get { return m_Pin; }
            set { m_Pin = value; }
        }

        public int Admin
        {
            get { return m_Admin; }
            set { m_Admin = value; }
        }

        public int GroupIndex
        {
            get { return m_GroupIndex; }
            set { m_GroupIndex = value; }
        }

        public int ByPassCard
        {
            get { return m_ByPassCard; }
            set { m_ByPassCard = value; }
        }

        public int Indivisual
        {
            get { return m_Indivisual; }
            set { m_Indivisual = value; }
        }

        public int ThreeOutStatus
        {
            get { return m_ThreeOutStatus; }
            set { m_ThreeOutStatus = value; }
        }

        public int ThreeOutAccessAllowed
        {
            get { return m_ThreeOutAccessAllowed; }
            set { m_ThreeOutAccessAllowed = value; }
        }

        public int JobCode
        {
            get { return m_JobCode; }
            set { m_JobCode = value; }
        }

        public int TimeScheduleCode
        {
            get { return m_TimeScheduleCode; }
            set { m_TimeScheduleCode = value; }
        }

        public int APBStatus
        {
            get { return m_APBStatus; }
            set { m_APBStatus = value; }
        }

        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }
    }
}
