// Stand-in for Elmah (not served): logs an error to the server's standard error.
using System;
using System.Web;

namespace Elmah
{
    public class Error
    {
        public Error(Exception e)
        {
            Exception = e;
        }

        public Exception Exception { get; }
    }

    public class ErrorLog
    {
        public static ErrorLog GetDefault(HttpContext context)
        {
            return new ErrorLog();
        }

        public void Log(Error error)
        {
            Console.Error.WriteLine(error.Exception);
        }
    }
}
