/*
 * Reads and writes registrations through raw SQL on connection string "Register", with a new
 * context for each call. AddRegister raises the group's counter and uses the new count to build
 * the registration number. It then inserts the row and reads back the id by that number. The
 * duplicate checks query the EMail and Mobile columns, which AddRegister fills from the
 * registration's XML fields.
 */
using RegisterModel;
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace RegisterService
{
    public class RegService
    {
        public SessionGroup GetSessionGroup(int groupid)
        {
            using (DbContext db = new DbContext("Register"))
            {
                // First throws when the group does not exist; the session is then loaded by the
                // group's SessionID.
                var sessionGroup = db.Database.SqlQuery<SessionGroup>("select * from SessionGroup where GroupID = @groupid", new SqlParameter("groupid", groupid)).First();
                sessionGroup.Session = db.Database.SqlQuery<Session>("select * from Session where SessionID = @sessionid", new SqlParameter("sessionid", sessionGroup.SessionID)).First();
                return sessionGroup;
            }
        }

        public bool IsSessionGroupEMailExist(string email, int groupid)
        {
            return IsSessionGroupValueExist("EMail", email, groupid);
        }

        public bool IsSessionGroupMobileExist(string mobile, int groupid)
        {
            return IsSessionGroupValueExist("Mobile", mobile, groupid);
        }

        private bool IsSessionGroupValueExist(string column, string value, int groupid)
        {
            using (DbContext db = new DbContext("Register"))
            {
                // The column name is joined into the SQL text, so only the two fixed names passed
                // above reach it. A null value is sent as DBNull, and under standard NULL
                // comparison it matches no row.
                string strSql = "select RegID from Register where GroupID = @groupid and " + column + " = @value";
                return db.Database.SqlQuery<int>(strSql, new SqlParameter("groupid", groupid), new SqlParameter("value", (object)value ?? DBNull.Value)).Any();
            }
        }

        public void AddRegister(Register register)
        {
            using (DbContext db = new DbContext("Register"))
            {
                // The update and its OUTPUT return the raised count in one statement. When the
                // group is missing no row comes back, so First throws before anything is inserted.
                int count = db.Database.SqlQuery<int>("update SessionGroup set CurrentRegister = CurrentRegister + 1 output inserted.CurrentRegister where GroupID = @groupid",
                    new SqlParameter("groupid", register.GroupID)).First();
                // Example: group 12 with count 7 gives "120007"; counts above 9999 print in full,
                // so count 10000 gives "1210000".
                register.RegNO = string.Format("{0}{1:0000}", register.GroupID, count);
                string strSql = @"insert into Register (GroupID, RegNO, MemberID, IP, Fields, CreateDate, EMail, Mobile)
                                values (@groupid, @regno, @memberid, @ip, @fields, @createdate, @email, @mobile)";
                db.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, strSql,
                    new SqlParameter("groupid", register.GroupID), new SqlParameter("regno", register.RegNO),
                    new SqlParameter("memberid", register.MemberID), new SqlParameter("ip", register.IP),
                    new SqlParameter("fields", register.Fields), new SqlParameter("createdate", register.CreateDate),
                    new SqlParameter("email", (object)register.EMail ?? DBNull.Value), new SqlParameter("mobile", (object)register.Mobile ?? DBNull.Value));
                // Looks up the new row's id by the number built above; First takes the first
                // matching row.
                register.RegID = db.Database.SqlQuery<int>("select RegID from Register where RegNO = @regno", new SqlParameter("regno", register.RegNO)).First();
            }
        }

        public Register GetRegister(int regid)
        {
            using (DbContext db = new DbContext("Register"))
            {
                // Selects only the columns the class stores, since EMail and Mobile are read from
                // Fields; gives null when no row has that id.
                string strSql = "select RegID, GroupID, RegNO, MemberID, IP, Fields, CreateDate from Register where RegID = @regid";
                return db.Database.SqlQuery<Register>(strSql, new SqlParameter("regid", regid)).FirstOrDefault();
            }
        }
    }
}
