using System;
using System.Collections.Generic;
using Valralix.Models;

namespace Reusable.Models
{
    /// <summary>
    /// Reply of history/get: one row per day. The key is WinLose with a capital W and L, unlike
    /// winlose in TransactionHistory.
    /// </summary>
    [Serializable]
    public class HistoryDataModel
    {
        public Status status;
        public List<HistoryModel> data;
    }

    [Serializable]
    public class HistoryModel
    {
        public string date;
        public double turnover;
        public double WinLose;
        public double balance;
    }

    [Serializable]
    public class HistoryDetailRequest
    {
        public string date;
        public string type;
    }

    /// <summary>
    /// Reply of history/date: the rows of one day for the requested type.
    /// </summary>
    [Serializable]
    public class HistoryDetailModel
    {
        public Status status;
        public List<HistoryDetailDataModel> data;
    }

    [Serializable]
    public class HistoryDetailDataModel
    {
        public string name;
        public double bet;
        public double WinLose;
        public double balance;
        public string timestamp;
    }
}
