using System.Collections.Generic;

namespace OBDAVEL.Models
{
    #region Tournament lobby
    /// <summary>
    /// The request of GetTournamentList: the lobby's filters (TournamentFilters). An empty array
    /// filters nothing; a "True" flag narrows the list.
    /// </summary>
    public class MTTTableFilter
    {
        public string[] GameSpeed { get; set; }
        public string[] Limit { get; set; }
        public string[] TourType { get; set; }
        public string[] TourStatus { get; set; }
        public string[] GameTableType { get; set; }
        public string isReEntryFlag { get; set; }
        public string PVT { get; set; }
        public string LR { get; set; }
        public string HE { get; set; }
        public string HF { get; set; }
        public string SkinID { get; set; }
        public string PlayerName { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// The request of GetSTTTables, the sit and go list.
    /// </summary>
    public class SNGTableFilter
    {
        public string[] GameSpeed { get; set; }
        public string[] Limit { get; set; }
        public string HE { get; set; }
        public string HF { get; set; }
        public string SkinID { get; set; }
        public string[] GameTableType { get; set; }
        public string[] TourStatus { get; set; }
        public string PVT { get; set; }
        public string IsDoubleUpFlag { get; set; }
    }

    public class MTTTables
    {
        public List<MTTGameTable> MTTGameTables { get; set; }
    }

    public class SNGTables
    {
        public List<MTTGameTable> SNGGameTables { get; set; }
    }

    /// <summary>
    /// One tournament of the lobby list. BuyInPts is "buy-in+fee" or "Freeroll".
    /// </summary>
    public class MTTGameTable
    {
        public int TourID { get; set; }
        public string TourName { get; set; }
        public string ColorCode { get; set; }
        public string HeaderImageURL { get; set; }
        public string ShowGameType { get; set; }
        public string StartAndTime { get; set; }
        public string Players { get; set; }
        public string Status { get; set; }
        public string BuyInPts { get; set; }
        public double WinningAmt { get; set; }
        public int ReBuys { get; set; }
        public int AddOns { get; set; }
        public bool IsSTT { get; set; }
        public bool IsFast { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public bool IsReEntry { get; set; }
        public bool IsLateReg { get; set; }
        public bool IsBounty { get; set; }
        public bool IsDoubleUp { get; set; }
    }
    #endregion

    #region Tournament details
    /// <summary>
    /// The request of the calls about one tournament.
    /// </summary>
    public class TourneyLobbyFilter
    {
        public string TourId { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// May the player register (REGALWD "Y"), the least balance it takes (MinLimit), and the
    /// tournament's bounty.
    /// </summary>
    public class TourRegData
    {
        public string REGALWD { get; set; }
        public string MinLimit { get; set; }
        public string BountyType { get; set; }
        public string BountyFee { get; set; }
        public string BountyPool { get; set; }
        public string BountyDesc { get; set; }
        public string BountyPlayer { get; set; }
    }

    public class TourneyPlayersData : List<TourneyPlayer>
    {
    }

    /// <summary>
    /// One entrant: rank (Sr) by chips, the table it sits at and what it won.
    /// </summary>
    public class TourneyPlayer
    {
        public int UserId { get; set; }
        public string Players { get; set; }
        public string ProfileImageURL { get; set; }
        public double Chips { get; set; }
        public double TicketPayout { get; set; }
        public int Sr { get; set; }
        public int ShowTableId { get; set; }
        public bool IsBounty { get; set; }
        public double Bounty { get; set; }
    }

    public class TourneyTablesData : List<TourneyTable>
    {
    }

    /// <summary>
    /// One table of a tournament; Tournamentid and tableid name it when it is opened.
    /// </summary>
    public class TourneyTable
    {
        public int Tournamentid { get; set; }
        public int tableid { get; set; }
        public string TableID { get; set; }
        public string TourName { get; set; }
        public string GameType { get; set; }
        public string Cnt { get; set; }
        public double TTChips { get; set; }
        public string CurrentLevel { get; set; }
        public bool IsPlayerSeated { get; set; }
        public string GameID { get; set; }
        public string LevelTime { get; set; }
        public string StartDateTime { get; set; }
    }

    public class TourneyPayoutData : List<TourneyPayout>
    {
    }

    public class TourneyPayout
    {
        public string Rnk { get; set; }
        public string PayoutPercentage { get; set; }
        public double Payout { get; set; }
        public double TicketValue { get; set; }
    }

    public class TourneyTablesBlindStructure : List<TourneyBlindLevel>
    {
    }

    /// <summary>
    /// One blind level; CurrentLevel marks the level being played.
    /// </summary>
    public class TourneyBlindLevel
    {
        public int LevelNo { get; set; }
        public string BBlinds { get; set; }
        public double Ante { get; set; }
        public bool CurrentLevel { get; set; }
    }
    #endregion
}
