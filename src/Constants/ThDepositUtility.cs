/*
 * Thai text for the deposit, withdrawal and bonus-setting screens. It uses the same nineteen
 * member names as EnDepositUtility, so each entry swaps one-for-one with its English counterpart.
 * Wording and layout are not exact copies, so a change to one language needs a matching change to
 * the other.
 */
namespace Constants
{
    public static class ThDepositUtility
    {
        public const string PleaseDepositToBankerAcc = "กรุณาฝากเข้าบัญชีด้านล่าง";
        public const string DepositWithdraw = "ฝาก-ถอน";
        public const string Deposit = "ฝากเงิน";
        public const string Withdraw = "ถอนเงิน";
        public const string SettingAccount = "ตั้งค่าบัญชี";
        public const string DepositByAccountUser = "คุณจะต้องโอนเงินจากบัญชี";
        public const string ConfirmWithdraw = "คุณต้องการถอนเงินหรือไม่ ?";
        public const string ToAccountBanker = "มาที่บัญชีของเราเท่านั้น";
        public const string OtherwiseTransactionWillError = "* มิฉะนั้นการฝากจะล้มเหลว *";
        public const string MoneyWillWithDrawToYourAcc = "เงินจำนวนนี้จะถูกถอนเข้าบัญชีของคุณ";
        public const string TransactionInProgress = "คำขอถอนเงินได้ดำเนินการแล้ว";
        /// <summary>
        /// Wrapped in asterisks here, whereas the English counterpart has none.
        /// </summary>
        public const string CannotWithdrawBecause = "* คุณไม่สามารถถอนได้เนื่องจาก *";
        public const string YourSlotTurnOver = "จำนวนเทิร์นของประเภทสล็อต";
        public const string MustEqualOrAbove = "ต้องมากกว่าหรือเท่ากับ";
        public const string YourTurnOverIs = "เทิร์นปัจจุบันของคุณคือ";
        public const string SettingBonus = "ตั้งค่าการรับโบนัส";
        public const string GetBonus = "รับโบนัส";
        public const string NoGetBonus = "ไม่รับโบนัส";
        /// <summary>
        /// The newline falls after the amount here, but before 5 Baht in English.
        /// </summary>
        public const string MustBelow5 = "เครดิตของคุณจะต้องน้อยกว่า 5 บาท\nจึงจะแก้ไขได้";
    }
}
