/*
 * Builds a plain-text confirmation mail from a registration, with its number first and then one
 * title-and-value line per form field, and sends it over SMTP.
 */
using RegisterModel;
using System.Linq;
using System.Net.Mail;
using System.Xml.Linq;

namespace RegisterService.Helper
{
    public class MailHelper
    {
        public static string GenMailContent(Register register)
        {
            // A field without a title attribute gives a line that starts with the colon.
            var fields = XElement.Parse(register.Fields).Elements("field").Select(o => (string)o.Attribute("title") + "：" + o.Value);
            return "報名號碼：" + register.RegNO + "\r\n" + string.Join("\r\n", fields);
        }

        public static void SendMail(string content, string host, string from, string to)
        {
            using (SmtpClient smtpClient = new SmtpClient(host))
                smtpClient.Send(from, to, "報名確認", content);
        }
    }
}
