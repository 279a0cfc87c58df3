/*
 * English text for the deposit, withdrawal and bonus-setting screens. ThDepositUtility declares
 * the same nineteen member names with Thai text, so each entry here has a counterpart of the same
 * name there.
 */
namespace Constants
{
    public static class EnDepositUtility
    {
        public const string PleaseDepositToBankerAcc = "Please transfer to below bank account";
        public const string DepositWithdraw = "Deposit Withdraw";
        public const string Deposit = "Deposit";
        public const string Withdraw = "Withdraw";
        public const string SettingAccount = "Account setting";
        public const string DepositByAccountUser = "You MUST transfer by this account";
        public const string ConfirmWithdraw = "Do you want to withdraw ?";
        public const string ToAccountBanker = "To our bank account";
        public const string OtherwiseTransactionWillError = "* Otherwise your transaction will be error *";
        public const string MoneyWillWithDrawToYourAcc = "Money will withdraw to your account";
        public const string TransactionInProgress = "Transaction in progress";
        /// <summary>
        /// This entry and the three after it are fragments rather than full sentences and end
        /// without punctuation.
        /// </summary>
        public const string CannotWithdrawBecause = "Cannot withdraw because";
        public const string YourSlotTurnOver = "Your slot turnover";
        public const string MustEqualOrAbove = "Must equal or above";
        public const string YourTurnOverIs = "Your turnover is";
        public const string SettingBonus = "Bonus setting";
        public const string GetBonus = "Bonus";
        public const string NoGetBonus = "No bonus";
        /// <summary>
        /// The embedded newline splits the text over two lines, and the 5 is fixed inside the text
        /// in both language versions.
        /// </summary>
        public const string MustBelow5 = "Your balance must be lower than\n 5 Baht for changing a setting";
    }
}
