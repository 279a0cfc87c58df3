/*
 * Keeps a lobby name and a preload model in shared static properties.
 */
using Valralix.Models;

namespace Delegate
{
    public static class LobbyDelegate
    {
        public static string LobbyName { get; set; }
        public static PreLoadModel LoadModel { get; set; }
    }
}
