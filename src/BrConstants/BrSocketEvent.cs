/*
 * Socket handshake event names; Connect and Authenticate are lower-case, while Authenticated
 * starts with a capital.
 */
namespace BrConstants
{
    public static class BrSocketEvent
    {
        public const string Connect = "connect";
        public const string Authenticate = "authenticate";
        public const string Authenticated = "Authenticated";
    }
}
