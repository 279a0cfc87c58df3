/*
 * Holds the English message strings for the game's UI and Thai-language help text for the rules
 * and for the banker and player roles. Every member is a public static field rather than const or
 * readonly, so values are read at runtime and any code can replace them. Messages with several
 * parts are kept as arrays of pieces in a fixed order, so callers depend on each index. A '\n'
 * inside a string forces a line break where it is shown.
 */
using UnityEngine;
using UnitySocketIO.SocketIO;

namespace BrConstants
{
    public static class BrEnUtility
    {
        /// <summary>
        /// Five pieces in a fixed order; inserting or reordering entries shifts every later index
        /// that callers read.
        /// </summary>
        public static string[] not_enough_money = new string[]
        {
            "Not enough money to enter","Need more" , "Baht" , "Press Confirm to go to Topup page","no banker or banker not enough money for pay"
        };
        public static string total_bet = "TOTAL BET";
        public static string timer = "TIMER";
        public static string waiting = "WAITING";
        public static string banker_sack = "You sacked from banker because your balance not enough for banker";
        public static string no_banker = "banker not enough money for pay";
        /// <summary>
        /// Index 0 is the below-minimum message and index 1 a shorter lack-of-money text.
        /// </summary>
        public static string[] min_bet = new string[]
        {
            "Bet value is lower room's min bet" ,
            "lack money"
        };
        public static string lackmoney_bet = "Not enough money for this bet";
        public static string max_bet = "Bet value is more than room's max bet";
        public static string not_money = "not enough money";
        public static string quit_next_round = "You will quit next round";
        public static string cannot_quit = "You can't quit because you're banker";
        /// <summary>
        /// The "\n" breaks split this prompt over three lines. The five-round count is plain text,
        /// so a change to that rule must also be made here by hand.
        /// </summary>
        public static string request_banker = "If click Okay\nyou'll be banker at least 5 rounds\nand can't quit this room";
        public static string be_player = "You will be to player next round";
        /// <summary>
        /// The second piece ends with a space and the third starts with one, so any text placed
        /// between them stays separated.
        /// </summary>
        public static string[] not_enough_for_banker =
        {
            "Your balance is not enough for banker" ,
            "top up more ",
            " Bath so you can be banker"
        };
        public static string max_playerroom = "Player's in room full Please select another rooms ";

        /// <summary>
        /// Each label uses '\n' to put its second word on its own line below MIN or MAX.
        /// </summary>
        public static string minbet_text = "MIN\nBet";
        public static string maxbet_text = "MAX\nBet";
        public static string maxsinglebet_text = "MAX\nSingle";
        public static string maxcouplebet_text = "MAX\nCouple";
        public static string maxallbet_text = "You can't betting because money negative please click  cancel and new betting or wait next round";

        public static string disconnect = "can't connect to server\nplease click confirm for connect game's";
        public static string pleasebet = "Please bet this game because \nyou did not bet for long times";
        public static string not_queue = "you can't in queue because not enough money";

        /// <summary>
        /// Two entries of Thai rule text, with tab and bullet runs laying out indented items. The
        /// numbers are literal: 6 single picks plus 15 pairs (6 choose 2) give the stated 21 bet
        /// types. The worked example says a 100 bet on a symbol that appears twice receives 200.
        /// </summary>
        public static string[] rule =
        {
            "กติกา\nจำนวนผู้เล่นต่อ 1 ห้อง มีได้ 2-10 คน และจะเริ่มเดิมพันได้ต่อเมื่อมีหนึ่งในผู้เล่นเป็นเจ้ามือเท่านั้นผู้เล่นสามารถเลือกที่จะเป็นเจ้ามือหรือผู้เล่น  แต่ละห้องจะสามารถมีเจ้ามือได้เพียง1 คนเท่านั้นวิธีเดิมพันมี 2 ประเภท คือ เต็ง(เดี่ยว) 6 รูปแบบ และโต๊ด(คู่) 15 รูปแบบ รวมทั้งสิ้น 21 รูปแบบด้วยกันผู้เล่นมีเวลา 30 วินาทีในการวางเดิมพัน เมื่อหมดเวลาระบบจะทำการสุ่มออกผลโดยอัตโนมัติ",
            "วิธีเล่นและอัตราจ่าย\t\t⁃\t\tเดิมพันแบบเต็ง(เดี่ยว) หากลูกค้าเดิมพันเต็ง(เดี่ยว) แล้วผลออกมา\t\t\t\t\tตรงตามที่เดิมพันไป หากออก 1 ลูกจ่าย 1 เท่า ; ออก 2 ลูก  จ่าย 2\t\t\t\t\tเท่า ; ออก 3 ลูก จ่าย 3 เท่า ; เช่น ลูกค้าเดิมพัน “ปลา” 100  บาท\t\t\t\t\tหากผลออกเป็น “ปลา” “ปลา” “ปู” ลูกค้าจะได้รับเงิน 200 บาท\t\t⁃\t\tเดิมพันแบบโต๊ด(คู่)  หากลูกค้าเดิมพันโต๊ด(คู่)  แล้วผลออกมาตรง\t\t\t\t\tตามที่เดิมพันไปจ่าย 5 เท่า เช่น เดิม พัน “กุ้ง ปู” จำนวน 200 บาท\t\t\t\t\tหากผลทอยลูกเต๋าออกมาเป็น  “ปู” “ปลา” “กุ้ง”  ลูกค้าจะได้รับเงิน\t\t\t\t\t1,000 บาท",
        };

        /// <summary>
        /// Banker help covers queueing to become banker and cancelling. It also states that a
        /// banker whose balance falls below 50% of the room's banker minimum becomes a player.
        /// </summary>
        public static string[] banker =
        {
            "เจ้ามือ\t\t⁃\t\tหากต้องการเป็นเจ้ามือให้ทำการกดปุ่ม “ต้องการเป็นเจ้ามือ” และ\t\t\t\t\tหากเป็นในห้องมีเจ้ามืออยู่แล้วจะทำการเข้าคิวตามลำดับคิว โดยมี\t\t\t\t\tเลขแสดงจำนวนคิวในการเป็นเจ้าหากเจ้ามือคนก่อนออกจากห้อง\t\t\t\t\tและผู้เล่นอยู่ในลำดับถัดไปผู้เล่นจะเปลี่ยนสถานะโดยมีเลขแสดงจำ\t\t\t\t\tนวนคิวในการเป็นเจ้ามือ หากเจ้ามือคนก่อนออกจากห้องและผู้เล่น\t\t\t\t\tอยู่ในลำดับถัดไปผู้เล่นจะเปลี่ยนสถานะเป็นเจ้ามือโดยอัตโนมัติระหว่าง\t\t\t\t\tที่รอคิวอยู่นั้นผู้ล่นสามารถกดปุ่มยกเลิกเพื่อยกเลิกเป็นเจ้ามือได้\t\t⁃\t\tสามารถเริ่มเกมส์ได้ก็ต่อเมื่อมีผู้เล่นอย่างน้อย 1 คนในห้อง\t\t⁃\t\tมีเวลา 30 วินาทีให้ผู้เล่นสามารถลงเดิมพันได้ และเจ้ามือไม่สามารถ\t\t\t\t\tวางเดิมพันได้",
            "เจ้ามือ\t\t⁃\t\tเจ้ามือสามารถยกเลิกเป็นเจ้ามือได้ ระบบจะทำการยกเลิกการเป็นเจ้า\t\t\t\t\tมือให้หลังจากจบเกมส์รอบนั้นๆ\t\t⁃\t\tเจ้ามือต้องมียอดเงินคงเหลือไม่น้อยกว่ายอดเงินขั้นต่ำการเป็นเจ้ามือ\t\t\t\t\tของแต่ละประเภทห้อง\t\t⁃\t\tเมื่อยอดเงินคงเหลือต่ำกว่า 50% ของยอดการเป็นเจ้ามือขั้นต่ำ เจ้า\t\t\t\t\tมือจะเปลี่ยนสถานะเป็นผู้เล่นโดยอัตโนมัติ\t\t⁃\t\tเจ้ามือสามารถเติมเงินเข้าระบบได้ โดยทำการกดปุ่ม “เติมเงิน“",
        };
        /// <summary>
        /// Player help states that a bet without confirmation does not count and that skipping bets
        /// for 5 rounds removes the player.
        /// </summary>
        public static string[] player =
        {
            "ผู้เล่น\t\t⁃\t\tผู้เล่นสามารถเลือกชิปในการลงเดิมพันได้ และถ้าหากจำนวนเงินคง\t\t\t\t\tเหลือของผู้เล่นน้อยกว่าชิปจะไม่สามารถทำการเลือกชิปที่มีมูลค่าสูง\t\t\t\t\tกว่าได้\t\t⁃\t\tการเดิมพันในแต่ละรอบต้องจะเป็นไปตามยอดของแต่ละห้องที่กำหนด\t\t\t\t\tโดยดูจากยอดขั้นต่ำ(Minimum) กับยอดสูงสุด(Maximum) ที่เดิม\t\t\t\t\tพันได้\t\t⁃\t\tเมื่อผู้เล่นได้ทำการเดิมพันแล้วสามารถกดปุ่ม คอนเฟิร์ม หรือยกเลิก\t\t\t\t\tได้ ถ้าไม่กดคอนเฟิร์มถือว่าไม่ได้ทำการเดิมพัน\t\t⁃\t\tผู้เล่นมีเวลา 30 วินาทีในการวางเดิมพัน เมื่อหมดเวลา ระบบจะทำ\t\t\t\t\tการสุ่มออกผลโดยอัตโนมัติ",
            "ผู้เล่น\t\t⁃\t\tเมื่อหมดเวลา จะสามารถทำการเดิมพันรอบใหม่ได้\t\t⁃\t\tหากผู้เล่นมียอดคงเหลือน้อยกว่ายอดขั้นต่ำ จะโดนตัดออกจากเกมส์\t\t\t\t\tนั้นๆ\t\t⁃\t\tหากผู้เล่นไม่ทำการแทงภายใน 5 รอบจะถูกตัดออกจากระบบ\t\t⁃\t\tผู้เล่นสามารถเติมเงินเข้าระบบได้ โดยทำการกดปุ่ม “เติมเงิน”"
        };
    }
}
