/*
 * Models for one poker hand's history: HandHistoryDetails carries the hand's header values,
 * comma-separated card strings and an ObjGamestatus list of HandHDetails entries, each holding its
 * own list of HandPlayerDetails rows. The numbered card properties split those strings on demand
 * through Card; MyCardN also maps each number through ModCommon.GetDeckCard, while OpenCardN
 * returns the trimmed text unchanged.
 */
using OBDAVEL.UtilityClasses;
using System.Collections.Generic;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    public class HandHistoryDetails
    {
        public HandLevelDetails ObjGamestatus { get; set; }

        public long HandNumber { get; set; }
        public string PlayerName { get; set; }
        public string HHCurentHandStartDate { get; set; }
        public string HHCurentHandBlinds { get; set; }
        public string HHTourId { get; set; }
        public int HHCurentHandGameID { get; set; }
        /// <summary>
        /// The player's cards and the board, card numbers separated by commas.
        /// </summary>
        public string MyCards { get; set; }
        public string OpenCards { get; set; }

        /// <summary>
        /// Read-only alias of HandNumber, so setting HandNumber is the only way to change it.
        /// </summary>
        public long HHCurentHandNo { get { return HandNumber; } }
        public string MyCard1 { get { return MyCard(0); } }
        public string MyCard2 { get { return MyCard(1); } }
        public string MyCard3 { get { return MyCard(2); } }
        public string MyCard4 { get { return MyCard(3); } }
        public string MyCard5 { get { return MyCard(4); } }
        public string MyCard6 { get { return MyCard(5); } }
        public string MyCard7 { get { return MyCard(6); } }
        public string OpenCard1 { get { return Card(OpenCards, 0); } }
        public string OpenCard2 { get { return Card(OpenCards, 1); } }
        public string OpenCard3 { get { return Card(OpenCards, 2); } }
        public string OpenCard4 { get { return Card(OpenCards, 3); } }
        public string OpenCard5 { get { return Card(OpenCards, 4); } }

        /// <summary>
        /// The card at that place of the list, or null past its end.
        /// </summary>
        public static string Card(string Cards, int Index)
        {
            // A null list is treated as empty, and RemoveEmptyEntries drops blanks from doubled
            // commas, so "12,,7" yields two entries and index 1 is "7".
            string[] List = (Cards ?? "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            return Index < List.Length ? List[Index].Trim() : null;
        }

        private string MyCard(int Index)
        {
            string CardNo = Card(MyCards, Index);
            // A missing slot stays null instead of reaching GetDeckCard; an entry that is not an
            // integer makes Convert.ToInt32 throw. With MyCards "3,15", MyCard2 passes 15 and
            // MyCard3 is null.
            return CardNo == null ? null : ModCommon.GetDeckCard(System.Convert.ToInt32(CardNo));
        }
    }

    /// <summary>
    /// Subclassing List lets the whole sequence of HandHDetails entries be held and assigned as one
    /// typed object.
    /// </summary>
    public class HandLevelDetails : List<HandHDetails>
    {

    }
    public class HandHDetails
    {
        public string GameStatus { get; set; }

        public string ActionValues { get; set; }

        public double ActionAmount { get; set; }
        public string TransDate { get; set; }

        public List<HandPlayerDetails> GHH { get; set; }

    }

    public class HandPlayerDetails
    {
        public string Userid { get; set; }
        public string Nickname { get; set; }

        public string PlayerPosition { get; set; }
        public double PlayerCurrentCredit { get; set; }
        public string ActionType { get; set; }
        public double ActionAmount { get; set; }
    }
}
