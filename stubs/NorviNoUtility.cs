// Stand-in for NorviNoUtility, the member site's sign-in library (not rebuilt): reads the member from the
// "profile" cookie that the member site sets (uid=V&mid=V&uname=V&unick=V&em=V&sem=V, each V encrypted).
using System;
using System.Linq;
using System.Web;
using TalvoVik2017;

namespace NorviNoUtility.Models
{
    public class WebMember
    {
        public int MemberID { get; set; }
        public string Account { get; set; }
        public string UserName { get; set; }
        public string NickName { get; set; }
        public string Email { get; set; }
    }
}

namespace NorviNoUtility.Member
{
    public class MemberHelper
    {
        public static Models.WebMember GetMember(string encryptPwd)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies["profile"];
            try
            {
                var values = cookie.Value.Split('&').ToDictionary(o => o.Remove(o.IndexOf('=')), o => StringHelper.decrypt(o.Substring(o.IndexOf('=') + 1), encryptPwd).Item2);
                return new Models.WebMember()
                {
                    MemberID = int.Parse(values["mid"]),
                    Account = values["uid"],
                    UserName = values["uname"],
                    NickName = values["unick"],
                    Email = values["em"]
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

namespace NorviNoUtility.Modules.UrlRewrite
{
}

namespace NorviNoUtility.Modules.Extensions
{
}
