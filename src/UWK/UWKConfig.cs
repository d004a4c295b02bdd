/*
 * Holds process-wide web view settings as static fields. Authentication and proxy start disabled
 * with empty credentials and port 0, JavaScript errors and popups start allowed, and process
 * debugging starts off.
 */
namespace UWK
{
    public static class UWKConfig
    {
        public static bool AuthEnabled;
        public static string AuthUsername = string.Empty;
        public static string AuthPassword = string.Empty;
        public static bool ProxyEnabled = false;
        public static int ProxyPort = 0;
        public static string ProxyHostname = string.Empty;
        public static string ProxyUsername = string.Empty;
        public static string ProxyPassword = string.Empty;
        public static bool ShowJavascriptErrors = true;
        public static bool AllowJavascriptPopups = true;
        public static bool DebugProcess = false;
    }
}
