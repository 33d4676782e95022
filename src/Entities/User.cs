/*
 * Pairs two strings through plain get/set properties. With only the default constructor, both stay
 * null until assigned.
 */
namespace AlraTo.UMXClient.Entities
{
    public class User
    {
        string m_userUUID;
        string m_userName;

        public string UserUUID
        {
            get { return m_userUUID; }
            set { m_userUUID = value; }
        }

        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }
    }
}
