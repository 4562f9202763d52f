using System.Diagnostics;

namespace CyviRo.Services.Logs
{
    /// <summary>
    /// The app's error log: a line per call, with the page and the method it came from.
    /// </summary>
    public static class ErrorLog
    {
        public static void RegisterErrorSave(string message, string page = "", string method = "")
        {
            Debug.WriteLine("[" + page + "." + method + "] " + message);
        }
    }
}
