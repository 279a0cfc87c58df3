/*
 * Thai interface text with the same 42 member names as EnUtility, declared in a different order.
 * Adding a member to only one class leaves the other language without it. Some Thai texts differ
 * in sense from the English ones, so the words are not literal translations.
 */
namespace Constants
{
    public static class ThUtility
    {
        /// <summary>
        /// The language's own name in Thai script, paired with EnUtility.Lang.
        /// </summary>
        public const string Lang = "ภาษาไทย";
        public const string UserName = "บัญชีผู้ใช้";
        public const string Password = "รหัสผ่าน";
        public const string RememberUserName = "จดจำบัญชีผู้ใช้";
        public const string RememberPassword = "จดจำรหัสผ่าน";
        /// <summary>
        /// The Thai text here means all, not home.
        /// </summary>
        public const string Home = "ทั้งหมด";
        public const string LiveCasino = "คาสิโนสด";
        public const string GameCard = "เกมไพ่";
        public const string Favorite = "เกมโปรด";
        public const string SinglePlayer = "เล่นคนเดียว";
        public const string Multiplayer = "ผู้เล่นหลายคน";
        public const string Promotion = "โปรโมชั่น";
        public const string Information = "ข้อมูลส่วนตัว";
        public const string ChangeName = "เปลี่ยน";
        public const string Setting = "ตั้งค่า";
        public const string Sound = "เสียง";
        public const string Music = "ดนตรี";
        public const string Song = "เพลง";
        public const string Language = "ภาษา";
        public const string ChangeNickName = "เปลี่ยนชื่อเล่น";
        public const string HintNickName = "ชื่อเล่นใหม่....";
        /// <summary>
        /// Repeats the 1 to 16 character limit from EnUtility.Discription, so the two texts must
        /// change together.
        /// </summary>
        public const string Discription = "สามารถป้อนได้ 1 ถึง 16 ตัวอักขระ\nประกอบด้วยตัวอักษรหรือตัวเลข";
        public const string Warning = "* ไม่สามารถใช้อักขระพิเศษ *";
        public const string NoFavorite = "ยังไม่มีรายการโปรด";
        public const string Press = "กด";
        public const string AddFavorite = "เพื่อเพิ่มรายการโปรด";
        /// <summary>
        /// The Thai text means play history, while the English member of the same name reads
        /// Transaction.
        /// </summary>
        public const string Tansaction = "ประวัติการเล่น";
        public const string GameHit = "เกมฮิต";
        /// <summary>
        /// Starts with a lower-case letter, matching EnUtility.selectLanguage.
        /// </summary>
        public const string selectLanguage = "เลือกภาษา";
        public const string History = "ประวัติ";
        public const string GameName = "ชื่อเกมส์";
        public const string Date = "วัน/เดือน/ปี";
        public const string BetAmount = "ยอดเล่น";
        public const string WinLose = "ได้/เสีย";
        public const string Balance = "ยอดคงเหลือ";
        public const string Time = "เวลา";
        public const string Nothing = "ไม่มีประวัติการเล่น";
        public const string Copy = "คัดลอก";
        public const string Cancel = "ยกเลิก";
        public const string Confirm = "ยืนยัน";
        public const string Close = "ปิด";
        public const string Completed = "สำเร็จ";
    }
}
