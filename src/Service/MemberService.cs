/*
 * Looks up one member profile by id through the Membership connection and returns null when no row
 * matches.
 */
using EventRegister1.Models;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace EventRegister1.Service
{
    public class MemberService
    {
        public MemberProfile GetMember(int memberid)
        {
            using (DbContext db = new DbContext("Membership"))
            {
                string strSql = @"select MemberID,UserName,NickName,SecondaryEmail,HomePhone,MobilePhone,Address
                                from HS_MemberProfile where memberid = @memberid";
                // The id goes in as a SQL parameter, and the context is disposed only after
                // FirstOrDefault has run the query.
                var members = db.Database.SqlQuery<MemberProfile>(strSql, new SqlParameter("memberid", memberid));
                return members.FirstOrDefault();
            }
        }
    }
}
