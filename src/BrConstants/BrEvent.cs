/*
 * Socket event-name strings for the Br game, kept as constants so senders and listeners use one
 * spelling. A name that differs by even one character, or only in case, is a different event. All
 * values but one carry the brp_ prefix. Several values differ from their member names, so the
 * constant is the only reliable source.
 */
namespace BrConstants
{
    public static class BrEvent
    {
        public const string EnterRoom = "brp_enterRoom";
        public const string DonePlaying = "brp_donePlaying";
        public const string PlayerDone = "brp_playerDone";
        public const string AirtimeUpdate = "brp_airtimeUpdate";
        public const string UpdateTransaction = "brp_updateTransaction";
        public const string RoomRankListUpdate = "brp_roomRankListUpdate";
        public const string RoomListUpdate = "brp_roomListUpdate";
        public const string RequestRoomRankList = "brp_requestRoomRankList";
        public const string KickPlayer = "brp_kickPlayer";
        public const string GetRoomList = "brp_getRoomList";
        public const string PlayerAccess = "brp_playerAccess";
        public const string CheckBeforeEnter = "brp_checkBeforeEnter";
        /// <summary>
        /// Carries no brp_ prefix; its value matches SocketEvent.Disconnect in the general
        /// Constants namespace.
        /// </summary>
        public const string Disconnected = "disconnect";
        public const string RoomUpdate = "brp_roomUpdate";
        public const string BeforeStart = "brp_beforeStart";
        public const string ResultTimer = "brp_resultTimer";
        public const string GameStarting = "brp_gameStarting";
        /// <summary>
        /// The value is spelled countdownToStart, not CountDownStart.
        /// </summary>
        public const string CountDownStart = "brp_countdownToStart";
        public const string CountDownTimesUp = "brp_countdownTimesUp";
        public const string SkipResult = "brp_skipResult";
        public const string GetStatusExitRoom = "brp_getStatusExitRoom";
        public const string DealMeIn = "brp_dealMeIn";
        /// <summary>
        /// The value is brp_getRoomStatus, not the member name CheckRoomStatus.
        /// </summary>
        public const string CheckRoomStatus = "brp_getRoomStatus";
    }
}
