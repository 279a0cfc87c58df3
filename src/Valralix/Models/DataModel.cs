/*
 * Serializable data classes whose field names match the JSON of responses and request bodies. Most
 * responses pair a status object holding a code and a message with a data payload. Only fields are
 * declared here, and the classes contain no logic.
 */
using System;
using System.Collections.Generic;

namespace Valralix.Models
{
    /// <summary>
    /// One room rank: bet limits and banker and player minimums as integers, with the identifiers
    /// kept as strings.
    /// </summary>
    [System.Serializable]
    public class RoomRankModel
    {
        public string _id;
        public string roomRankName;
        public string displayRoomRank;
        public int minBet;
        public int maxBet;
        public int minBanker;
        public int minPlayer;
        public string __v;
        public string game;
    }

    [Serializable]
    public class PromotionModel
    {
        public Status status;
        public List<PromotionData> data;
    }

    [Serializable]
    public class PromotionData
    {
        public string _id;
        public string img;
        public string promotionName;
    }

    [Serializable]
    public class DataRedeem
    {
        public StatusPreLoadDataResponse status;
        public PreloadDataResponse data;
    }

    /// <summary>
    /// List of coupon strings.
    /// </summary>
    [Serializable]
    public class DetailRedeem
    {
        public List<string> coupons;
    }

    [Serializable]
    public class SessionModel
    {
        public Status status;
        public Session data;
    }

    /// <summary>
    /// Game and room identifiers as strings.
    /// </summary>
    [Serializable]
    public class Session
    {
        public string game;
        public string room;
    }

    [Serializable]
    public class Status
    {
        public int code;
        public string message;
    }

    [Serializable]
    public class TransactionResponse
    {
        public StatusTransactionDataResponse status;
        public TransactionDataResponse data;
    }
    /// <summary>
    /// Same shape as Status but a separate type, shared by both transaction response classes.
    /// </summary>
    [Serializable]
    public class StatusTransactionDataResponse
    {
        public int code;
        public string message;
    }

    [Serializable]
    public class TransactionDataResponse
    {
        public List<TransactionHistory> transactionLogs;
    }
    [Serializable]
    public class TransactionHistory
    {
        /// <summary>
        /// Win/lose, balance and turnover of one entry as integers; date is kept as a string.
        /// </summary>
        public int winlose;
        public int balance;
        public int turnover;
        public string date;
    }

    /// <summary>
    /// 新交易API
    /// </summary>
    [Serializable]
    public class TpyeTransactionResponse
    {
        public StatusTransactionDataResponse status;
        public TypeTransactionDataResponse data;
    }

    [Serializable]
    public class TypeTransactionDataResponse
    {
        public List<TypeTransactionHistory> transactionLogs;
    }

    /// <summary>
    /// One entry of the typed transaction list; amounts are integers, time stays a string and
    /// gameName holds the game's name in two text fields.
    /// </summary>
    [Serializable]
    public class TypeTransactionHistory
    {
        public int balance;
        public string type;
        public int winlose;
        public string time;
        public string name;
        public int turnover;
        public int amount;
        public Gamename gameName;
    }

    /// <summary>
    /// Two name strings, en and th, read from the gameName object.
    /// </summary>
    [Serializable]
    public class Gamename
    {
        public string en;
        public string th;
    }
    /// <summary>
    /// Request body with date and type as plain strings; their format is not checked here.
    /// </summary>
    [Serializable]
    public class TransactionRequestBody
    {
        public string date;
        public string type;

    }


}
