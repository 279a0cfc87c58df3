/*
 * String tags. AvatarList holds Avatar, and False is an ordinary string, not a boolean.
 */
namespace Constants
{
    public static class CallApiFunction
    {
        public const string Transaction = "Transaction";
        public const string Gift = "Gift";
        public const string False = "False";
        public const string AvatarList = "Avatar";
    }
}
