/*
 * Plain data classes for sessions, their registration groups and single registrations, filled from
 * SQL query rows. A registration stores its form answers as an XML string of field elements with a
 * name attribute, and its email and mobile number are read from that XML each time they are asked
 * for.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace RegisterModel
{
    public class Session
    {
        public int SessionID { get; set; }
        public string Fields { get; set; }
        public bool? IsSendMail { get; set; }
    }

    public class SessionGroup
    {
        public int GroupID { get; set; }
        public int SessionID { get; set; }
        public int? Limit { get; set; }
        public int? CurrentRegister { get; set; }
        public DateTime? RegStartDate { get; set; }
        public DateTime? RegEndDate { get; set; }
        public string Fields { get; set; }
        public bool? IsSendMail { get; set; }
        public Session Session { get; set; }
    }

    public class Register
    {
        public int RegID { get; set; }
        public int GroupID { get; set; }
        public string RegNO { get; set; }
        public int MemberID { get; set; }
        public string IP { get; set; }
        public string Fields { get; set; }
        public DateTime CreateDate { get; set; }
        public string EMail { get { return FieldValue("EMail"); } }
        public string Mobile { get { return FieldValue("MobilePhone"); } }

        /// <summary>
        /// Parses Fields on every call and returns the text of the first field whose name attribute
        /// matches, or null when none matches; a null or malformed Fields throws.
        /// </summary>
        private string FieldValue(string name)
        {
            return XElement.Parse(Fields).Elements("field").Where(o => (string)o.Attribute("name") == name).Select(o => o.Value).FirstOrDefault();
        }
    }
}
