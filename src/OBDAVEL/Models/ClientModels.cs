using System.Collections.Generic;

namespace OBDAVEL.Models
{
    public class ClientVerion
    {
        public string ClientToken { get; set; }
    }

    public class GameTypeList
    {
        public List<GameList> ObjGameListDetails { get; set; }
    }

    public class GameList
    {
        public string GameID { get; set; }
        public string DisplayString { get; set; }
    }

    public class HandVisualizerDataList
    {
        public long HandID { get; set; }
        public string WinnerName { get; set; }
        public double PotValue { get; set; }
        public string WinnerCards { get; set; }
    }

    public class AutoPopupTournamentClass
    {
    }

    public class TournamentInfo
    {
    }

    public enum GameType
    {
        TEXAS, OMAHA, OMAHAHILO, OMAHACAPADO, TEENPATTI, TEXASRIT, OMAHARIT, OMAHA5, OMAHA5RIT, TEXASSTT, TEXASMTT,
        OMAHASTT, OMAHAMTT, SHORTDECKTEXAS, BIGO, OMAHA6, OMAHA6RIT, OMAHA7, OMAHA7RIT
    }
}
