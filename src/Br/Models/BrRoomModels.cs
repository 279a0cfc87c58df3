using System;
using System.Collections.Generic;
using Reusable.Models;
using Valralix.Models;

namespace Br.Models
{
    /// <summary>
    /// Ack of brp_enterRoom (also parsed for the status of the brp_donePlaying ack).
    /// </summary>
    [Serializable]
    public class BrEnterRoomModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public Room room;
        }

        [Serializable]
        public class Room
        {
            public string gameId;
            public string rankId;
            public string status;
            public string name;
            public string slug;
            public Limit limit;
            public List<BrPlayerDetailModel> players;
        }

        [Serializable]
        public class Limit
        {
            public Bet bet;
        }

        [Serializable]
        public class Bet
        {
            public double max;
        }
    }

    /// <summary>
    /// One seat (sequence 0 to 5); an empty seat has player._id null.
    /// </summary>
    [Serializable]
    public class BrPlayerDetailModel
    {
        public int sequence;
        public Player player;

        [Serializable]
        public class Player
        {
            public string _id;
            public int sequence;
            public bool isPlaying;
            public bool donePlaying;
            public Airtime airtime;
            public UserModel.ProfileModel profile;
            public UserModel.WalletModel wallet;
        }

        [Serializable]
        public class Airtime
        {
            public string formatTime;
        }
    }

    /// <summary>
    /// A player coming in ("IN") or going out; also the whole payload of brp_playerDone.
    /// </summary>
    [Serializable]
    public class BrPlayerInOutDetailModel
    {
        public string type;
        public BrPlayerDetailModel player;
    }

    /// <summary>
    /// Payload of brp_playerAccess.
    /// </summary>
    [Serializable]
    public class BrPlayerInoutModel
    {
        public BrPlayerInOutDetailModel data;
    }

    /// <summary>
    /// Ack of brp_getRoomStatus.
    /// </summary>
    [Serializable]
    public class BrRoomStatusModel
    {
        public Data data;

        [Serializable]
        public class Data
        {
            public int cd;
            public Room room;
        }

        [Serializable]
        public class Room
        {
            public string status;
            public List<BrPlayerDetailModel> players;
        }
    }

    /// <summary>
    /// Countdown payloads (brp_beforeStart, brp_countdownToStart, brp_resultTimer) and the ack of
    /// brp_dealMeIn; cd is in seconds.
    /// </summary>
    [Serializable]
    public class BrCooldownModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public int cd;
            public int playingTime;
        }
    }

    [Serializable]
    public class BrDealMeInRequest
    {
        public string room;
    }

    /// <summary>
    /// Payload of brp_gameStarting: the seats that play this round.
    /// </summary>
    [Serializable]
    public class BrGameStartingModel
    {
        public Data data;

        [Serializable]
        public class Data
        {
            public List<BrPlayerDetailModel> start;
        }
    }

    /// <summary>
    /// Sent with brp_donePlaying: the chosen icon (0 to 2).
    /// </summary>
    [Serializable]
    public class BrBetModel
    {
        public int key;
    }

    /// <summary>
    /// The round result (brp_countdownTimesUp, brp_resultTimer, brp_getRoomStatus).
    /// </summary>
    [Serializable]
    public class BrResultModel
    {
        public Data data;

        [Serializable]
        public class Data
        {
            public List<BrSummaryModel> summary;
        }
    }

    /// <summary>
    /// One seat's result: its pick, its gain and one score per opponent.
    /// </summary>
    [Serializable]
    public class BrSummaryModel
    {
        public string _id;
        public bool isPlaying;
        public int sequence;
        public int betSelect;
        public int gain;
        public int[] winLoseScore;
        public UserModel.ProfileModel profile;
        public UserModel.WalletModel wallet;
    }

    /// <summary>
    /// Payload of brp_airtimeUpdate; the status message is the low-airtime alert text.
    /// </summary>
    [Serializable]
    public class BrTimeUpdateModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public string formatTime;
            public long expireTime;
            public long alertTime;
            public string redeemText;
        }
    }

    [Serializable]
    public class RedeemAirTimeModel
    {
        public Status status;
    }
}
