using System;

namespace Valralix.Models
{
    /// <summary>
    /// Reply of auto/preload.
    /// </summary>
    [Serializable]
    public class CheckAutoBtnBonusModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public bool showAutoBtn;
        }
    }

    [Serializable]
    public class ChangeSettingBonusData
    {
        public bool isBonus;
    }

    /// <summary>
    /// Reply of auto/setting/bonus.
    /// </summary>
    [Serializable]
    public class ChangeSettingBonusModel
    {
        public Status status;
    }

    /// <summary>
    /// Reply of auto/withdraw/check and auto/withdraw.
    /// </summary>
    [Serializable]
    public class WithdrawCheckModel
    {
        public Status status;
    }

    /// <summary>
    /// Reply of auto/profile: the user's bank account and bonus setting ("BONUS" or "NO_BONUS").
    /// </summary>
    [Serializable]
    public class DepositWithdrawProfileModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public string accountNumber;
            public string bankName;
            public string username;
            public string bonus;
        }
    }

    /// <summary>
    /// Reply of auto/deposit/info: the account to transfer a deposit to.
    /// </summary>
    [Serializable]
    public class DepositWithdrawModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public string accountNumber;
            public string accountName;
            public string bankName;
        }
    }
}
