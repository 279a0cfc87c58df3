/*
 * Compile-time connection settings for the Br game: REST base and login endpoints, a socket host
 * and port, a web host, and two numeric status codes.
 */
namespace BrConstants
{
    public static class BrApiConstants
    {
        public const string BaseUrl = "https://203.0.113.10:6699/api/";
        public const string LoginUrl = "https://203.0.113.10:6699/api/preauth/login";
        public const string SocketUrl = "203.0.113.20";
        public const int SocketPort = 18803;
        public const string NtppUrl = "http://203.0.113.20";

        public static class BrStatusCode
        {
            public const int Success = 0;
            public const int DefaultError = 1999;
        }
    }
}
