using System.Collections.Generic;
using Br.Models;
using BrConstants;
using UnityEngine;
using Utilities;

namespace BrUtilities
{
    public static class BrUtility
    {
        /// <summary>
        /// The seat (0 to 5) of the entry whose player is userId, or -1 when the user has no seat.
        /// </summary>
        public static int CheckOwnSequence(List<BrPlayerDetailModel> players, string userId)
        {
            foreach (BrPlayerDetailModel player in players)
            {
                if (player != null && player.player._id == userId)
                {
                    return player.sequence;
                }
            }

            return -1;
        }

        public static bool CheckPlayerIsOn(List<BrPlayerDetailModel> players, string playerId)
        {
            return players.Exists(player => player != null && player.player._id == playerId);
        }

        /// <summary>
        /// "+3", "+0" or "-2".
        /// </summary>
        public static string GetNumberWithSigned(int number)
        {
            return number >= 0 ? "+" + number : number.ToString();
        }

        /// <summary>
        /// The pick icons 0 to 2 are the slices of one sheet, named as Unity slices them
        /// ("BrPlayingIcon_0" ...): small ones for the summary, large ones for the result.
        /// </summary>
        public static Sprite GetPlayingIcon(int betSelect)
        {
            return SpriteUtility.GetSpriteFromSpriteSheet(BrImagePath.BrPlaying, "BrPlayingIcon_" + betSelect);
        }

        public static Sprite GetResultIcon(int betSelect)
        {
            return SpriteUtility.GetSpriteFromSpriteSheet(BrImagePath.BrResulting, "BrResulting_" + betSelect);
        }

        /// <summary>
        /// The win, draw or lose mark by the sign of score: slices "GameSummary_0" (win),
        /// "GameSummary_1" (draw) and "GameSummary_2" (lose) of the game summary sheet.
        /// </summary>
        public static Sprite GetWinLoseImage(double score)
        {
            int slice = score > 0 ? 0 : score == 0 ? 1 : 2;
            return SpriteUtility.GetSpriteFromSpriteSheet(BrImagePath.RankPath, "GameSummary_" + slice);
        }

        public static void SetActiveDisplay(GameObject go, bool value)
        {
            go.SetActive(value);
        }
    }
}
