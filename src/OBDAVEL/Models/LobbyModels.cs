using System.Collections.Generic;

namespace OBDAVEL.Models
{
    /// <summary>
    /// The cash tables of the lobby, as GetLobbyTables answers them.
    /// </summary>
    public class LobbyTables
    {
        public List<Table> RingGameTables { get; set; }
    }

    /// <summary>
    /// One cash table of the lobby.
    /// </summary>
    public class Table
    {
        public int tableid { get; set; }
        public string TableName { get; set; }
        public string GameID { get; set; }
        public string ColorCode { get; set; }
        public string Blinds { get; set; }
        public double BigBlind { get; set; }
        public string MinMax { get; set; }
        public double Max_Limit { get; set; }
        public int Maxplayers { get; set; }
        public int AvlPlayers { get; set; }
        public string TotalPlayers { get; set; }
        public int WaitingPlrs { get; set; }
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public bool IsGPSEnable { get; set; }
        public bool IsFast { get; set; }
        public bool IsRITTable { get; set; }
        public bool IsBadBeatJackpot { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsBombPot { get; set; }
        /// <summary>
        /// The player's choice in GameTableOptions: watch the table rather than play at it.
        /// </summary>
        public bool IsWatcher { get; set; }
    }

    /// <summary>
    /// The request of GetLobbyTables: the lobby tab's games and the filters chosen.
    /// </summary>
    public class LobbyTableFilter
    {
        public string[] GameTableType { get; set; }
        public string[] Stakes { get; set; }
        public string[] TableSize { get; set; }
        public string HF { get; set; }
        public string HE { get; set; }
        public string SkinID { get; set; }
        public string PlayerName { get; set; }
        public int UserId { get; set; }
    }
}
