/*
 * Key strings, one per stored item, covering the token, user identity, remembered login fields and
 * first-run flags. All values are distinct, so no two items share a key. Changing a value changes
 * the key itself, so data kept under the old string is no longer found.
 */
namespace Constants
{
    public static class PersistentKey
    {
        public const string Token = "Token";
        public const string UserId = "UserId";
        public const string Username = "Username";
        public const string UsernameInput = "UsernameInput";
        public const string Nickname = "Nickname";
        public const string UsernameRemember = "UsernameRemember";
        public const string PasswordRemember = "PasswordRemember";
        public const string Password = "Password";
        public const string UserType = "UserType";
        public const string NumberTrack = "NumberTrack";
        /// <summary>
        /// The key is LoginFirst, without the Is in the member name.
        /// </summary>
        public const string IsLoginFirst = "LoginFirst";
        public const string IsFirstOpenApp = "IsFirstOpenApp";
    }
}
