/*
 * Reads the signed-in member from the member cookie and ends that login. GetMember passes the
 * configured EncryptPwd key to an external member helper and copies the result into the local
 * WebMember. Logout expires the profile cookie when its sem part is present, using GetCookie to
 * split and decrypt the cookie value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;
using System.Configuration;
using TalvoVik2017;
using NorviNoUtility;
using NorviNoUtility.Modules.UrlRewrite;
using NorviNoUtility.Modules.Extensions;


namespace EventRegister1.Service
{
    public class MemberHelper
    {
        /// <summary>
        /// Returns null outside a request or when the helper finds no member; UserID is not filled
        /// here.
        /// </summary>
        public static WebMember GetMember()
        {
            var current = HttpContext.Current;
            if (current != null)
            {
                NorviNoUtility.Models.WebMember tm = NorviNoUtility.Member.MemberHelper.GetMember(ConfigurationManager.AppSettings["EncryptPwd"]);
                if (tm != null)
                {
                    return new WebMember()
                    {
                        UserName = tm.UserName,
                        NickName = tm.NickName,
                        Account = tm.Account,
                        Email = tm.Email,
                        MemberID = tm.MemberID
                    };
                }

            }
            return null;
        }

        public static void Logout()
        {
            HttpContext current = HttpContext.Current;
            if (current != null)
            {
                HttpCookie myCookie = current.Request.Cookies["profile"];
                // The cookie is expired only when the decrypted sem part is non-empty, and a
                // missing cookie makes GetCookie return "" so nothing is changed.
                if (GetCookie("sem", myCookie) != "")
                {
                    myCookie.HttpOnly = true;
                    // A past expiry on the same cookie, set for the shared domain, tells the
                    // browser to drop it.
                    myCookie.Expires = DateTime.Now.AddYears(-1);
                    myCookie.Domain = ".member-site.example";
                    current.Response.SetCookie(myCookie);
                }
            }

        }

        private static string GetCookie(string name, HttpCookie myCookie)
        {
            if (myCookie == null) return "";
            string cookieStr = myCookie.Value;

            string outStr = string.Empty;

            // Each name maps to a fixed position in the '&'-split value, and Substring drops a
            // fixed number of leading characters: 4 for uid, mid and sem, 6 for uname and unick,
            // and 3 for em.
            String[] subStr = cookieStr.Split('&');

            switch (name)
            {
                case "uid":
                    outStr = subStr[0].Substring(4);
                    break;
                case "mid":
                    outStr = subStr[1].Substring(4);
                    break;

                case "uname":
                    outStr = subStr[2].Substring(6);
                    break;
                case "unick":
                    outStr = subStr[3].Substring(6);
                    break;
                case "em":
                    outStr = subStr[4].Substring(3);
                    break;
                case "sem":
                    // sem is the only part checked for existence, and it is read only when a sixth
                    // part is present.
                    if (subStr.Length > 5)
                        outStr = subStr[5].Substring(4);
                    break;
            }
            // Whatever was extracted, including an empty value for an unmatched name, goes through
            // decrypt with the EncryptPwd key, and the second tuple item is returned.
            outStr = TalvoVik2017.StringHelper.decrypt(outStr, ConfigurationManager.AppSettings["EncryptPwd"]).Item2;
            return outStr;
        }
    }

    /// <summary>
    /// Local copy of the member fields that the controller reads.
    /// </summary>
    public class WebMember
    {
        public int MemberID { get; set; }
        public string NickName { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string UserID { get; set; }
        public string Account { get; set; }
        

    }
}
