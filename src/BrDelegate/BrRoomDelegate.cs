using System.Collections.Generic;
using Br.Models;

namespace BrDelegate
{
    /// <summary>
    /// The Br game's state shared across scenes and controllers as statics; the controllers poll it.
    /// Everything is null, 0 or false until set.
    /// </summary>
    public static class BrRoomDelegate
    {
        public static string RoomId { get; set; }
        public static string RoomSecondId { get; set; }
        public static string RankId { get; set; }
        public static string GameId { get; set; }
        public static string RoomName { get; set; }
        public static int MaxBet { get; set; }
        public static int MinBet { get; set; }
        /// <summary>
        /// The tier on screen in the lobby: 1 low, 2 medium, 3 high.
        /// </summary>
        public static int NumberToggle { get; set; }
        public static List<string> IdRoomPlayers { get; set; }
        public static bool IsProfilePlayer { get; set; }
        public static int PlayersCount { get; set; }
        /// <summary>
        /// True while this client takes part in the current round.
        /// </summary>
        public static bool IsBetting { get; set; }
        /// <summary>
        /// True asks for the room status on the next physics step.
        /// </summary>
        public static bool CheckStatus { get; set; }
        public static int CountDown { get; set; }
        public static int OwnSequence { get; set; }
        public static List<BrPlayerDetailModel> PlayerList { get; set; }
        public static BrRoomStatusModel RoomStatusModel { get; set; }
        public static BrResultModel ResultModel { get; set; }
        /// <summary>
        /// The room status, one copy per consumer; each consumer clears its copy once handled.
        /// </summary>
        public static string StateForMain { get; set; }
        public static string StateForPlaying { get; set; }
        public static string StateForResult { get; set; }
        public static string StateForRoomDetail { get; set; }
    }
}
