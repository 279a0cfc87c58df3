using System;
using System.Collections.Generic;
using Reusable.Models;
using Valralix.Models;

namespace Br.Models
{
    /// <summary>
    /// Any reply or push of which only the status is read.
    /// </summary>
    [Serializable]
    public class StatusModel
    {
        public Status status;
    }

    /// <summary>
    /// Ack of brp_requestRoomRankList and payload of brp_roomRankListUpdate: the user and the
    /// tables of the three stake tiers. With code 803, room is the room the user is still in.
    /// </summary>
    [Serializable]
    public class RoomRankModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public UserModel user;
            public string room;
            public RoomRanks roomRanks;
        }

        [Serializable]
        public class RoomRanks
        {
            public RankModel low;
            public RankModel medium;
            public RankModel high;
        }
    }

    /// <summary>
    /// One stake tier: its tables and its player count.
    /// </summary>
    [Serializable]
    public class RankModel
    {
        public int players;
        public List<RoomRankDetailModel> list;
    }

    /// <summary>
    /// One table of a tier; limit.player is the balance needed to enter.
    /// </summary>
    [Serializable]
    public class RoomRankDetailModel
    {
        public string _id;
        public string name;
        public int players;
        public Limit limit;

        [Serializable]
        public class Limit
        {
            public int player;
            public Bet bet;
        }

        [Serializable]
        public class Bet
        {
            public int max;
            public int min;
        }
    }

    /// <summary>
    /// Sent with brp_getRoomList: the table (_id of a RoomRankDetailModel).
    /// </summary>
    [Serializable]
    public class BrRoomRequest
    {
        public string _id;
    }

    /// <summary>
    /// Ack of brp_getRoomList.
    /// </summary>
    [Serializable]
    public class RoomModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public string room;
            public List<Room> rooms;
        }

        [Serializable]
        public class Room
        {
            public string _id;
            public string gameId;
        }
    }

    /// <summary>
    /// Sent with brp_checkBeforeEnter and brp_enterRoom.
    /// </summary>
    [Serializable]
    public class BrEnterRoomRequest
    {
        public string _id;
        public string lang;
    }
}
