using OBDAVEL.Models;
using System.Collections.Generic;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    public class HandHistoryDetails
    {
        public HandLevelDetails ObjGamestatus { get; set; }

    }

    /// <summary>
    /// The rounds are this list itself; it adds no members.
    /// </summary>
    public class HandLevelDetails : List<HandHDetails>
    {

    }
    public class HandHDetails
    {
        public string GameStatus { get; set; }

        public string ActionValues { get; set; }

        public double ActionAmount { get; set; }
        /// <summary>
        /// Kept as text; nothing here parses it.
        /// </summary>
        public string TransDate { get; set; }

        /// <summary>
        /// No initializer, so this stays null until assigned.
        /// </summary>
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
