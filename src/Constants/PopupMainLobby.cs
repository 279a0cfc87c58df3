/*
 * Popup identifiers. The values Transaction and Gift match CallApiFunction's Transaction and Gift.
 */
namespace Constants
{
    public static class PopupMainLobby
    {
        public const string Setting = "Setting";
        public const string TransactionContainer = "Transaction";
        public const string GiftContainer = "Gift";
    }
}
