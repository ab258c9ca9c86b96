/*
 * Holds plain data classes whose public getters and setters carry no logic. Only
 * AutoPopupTournamentClass can notify a bound view of a change, and only for its checkbox image.
 * GameType lists the game kinds, numbered by declaration order.
 */
using System.Collections.Generic;

namespace OBDAVEL.Models
{
    public class ClientVerion
    {
        public string ClientToken { get; set; }
    }

    public class GameTypeList
    {
        /// <summary>
        /// Null until assigned; the class creates no list of its own.
        /// </summary>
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
        /// <summary>
        /// Holds the cards as a single string rather than a list; the class parses nothing and
        /// leaves the format to whoever fills it.
        /// </summary>
        public string WinnerCards { get; set; }
    }

    /// <summary>
    /// A running tournament the player plays in, offered after login; a tap ticks it.
    /// </summary>
    public class AutoPopupTournamentClass : OBDAVEL.ViewModels.ChangePropertyClass
    {
        public string TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TournamentGameType { get; set; }
        /// <summary>
        /// A plain auto-property: changing it raises no change notification, and only
        /// TournamentCheckBoxImage below goes through SetProperty.
        /// </summary>
        public bool IsTourneyChecked { get; set; }

        /// <summary>
        /// Starts as the unticked image name, so a new entry shows as unticked until the setter is
        /// used; the setter hands the value and the name "TournamentCheckBoxImage" to SetProperty
        /// of ChangePropertyClass.
        /// </summary>
        private string _tournamentCheckBoxImage = "Tourney_TickOff";
        public string TournamentCheckBoxImage
        {
            get { return _tournamentCheckBoxImage; }
            set { SetProperty(ref _tournamentCheckBoxImage, value, "TournamentCheckBoxImage"); }
        }
    }

    /// <summary>
    /// One tournament as GetTournamentDetails gives it: the details page shows it, registration
    /// reads its prices and the active tables list watches it. BuyIn is "buy-in-fee[-bounty]"
    /// or "FREEROLL".
    /// </summary>
    public class TournamentInfo
    {
        public int Tournamentid { get; set; }
        public string TourName { get; set; }
        public string GameType { get; set; }
        public string ShowGameType { get; set; }
        public string Limit { get; set; }
        public string Status { get; set; }
        public string StartAndTime { get; set; }
        public bool IsSTT { get; set; }
        public bool IsPassword { get; set; }
        /// <summary>
        /// In the summary's format, "10-1-2" reads as buy-in 10, fee 1 and bounty 2; the class
        /// keeps it only as text and splits nothing.
        /// </summary>
        public string BuyIn { get; set; }
        public string BuyInPts { get; set; }
        public string IsFreeRoll { get; set; }
        public double TourneyChips { get; set; }
        public double VipPoints { get; set; }
        public bool IsAllowRegWithTournyChip { get; set; }
        public bool IsAllowRegWithVIPPoints { get; set; }
        public string AcceptTicket { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public double PrizePool { get; set; }
        public int MinPlayers { get; set; }
        public int MaxPlayers { get; set; }
        public string EntryRange { get; set; }
        public int Entries { get; set; }
        public int RemainingPlayers { get; set; }
        public int MaxPerTable { get; set; }
        public int PlacesPaid { get; set; }
        public double StartingChips { get; set; }
        public double AvgStack { get; set; }
        public int BlindUp { get; set; }
        public int LateRegLevel { get; set; }
        public int CurrentLevel { get; set; }
        public string NextLevel { get; set; }
        public string Break { get; set; }
        public int Rebuys { get; set; }
        public double RebuyFee { get; set; }
        public double RebuyChips { get; set; }
        public double RebuyThreshold { get; set; }
        public int RebuyEndAfter { get; set; }
        public string IsTwiceRebuy { get; set; }
        public int AddOns { get; set; }
        public double AddOnFee { get; set; }
        public double AddOnChips { get; set; }
        public double AddOnBonus { get; set; }
        public int ReEntry { get; set; }
        public int TotalBuyIn { get; set; }
        public int TotalRebuys { get; set; }
        public int TotalAddOns { get; set; }
        public bool IsBounty { get; set; }
        public double Bounty { get; set; }
        public string Description { get; set; }
    }

    public enum GameType
    {
        /// <summary>
        /// Values follow declaration order from TEXAS = 0 to OMAHA7RIT = 18, so inserting or
        /// reordering members changes the number of every later one. TournamentInfo.GameType is a
        /// string and is not of this type.
        /// </summary>
        TEXAS, OMAHA, OMAHAHILO, OMAHACAPADO, TEENPATTI, TEXASRIT, OMAHARIT, OMAHA5, OMAHA5RIT, TEXASSTT, TEXASMTT,
        OMAHASTT, OMAHAMTT, SHORTDECKTEXAS, BIGO, OMAHA6, OMAHA6RIT, OMAHA7, OMAHA7RIT
    }
}
