using System.Collections.Generic;

namespace OBDAVEL.Models
{
    public class TourTicketData : List<TourTicket>
    {
    }

    /// <summary>
    /// One of the player's tickets: "{ticket id} | {ticket name}"; registration sends the id.
    /// </summary>
    public class TourTicket
    {
        public string TicketNo { get; set; }
    }

    /// <summary>
    /// The facts of a running tournament shown at its table: game, limit, action time and time
    /// bank, blinds of the current and next level, places paid, prize pool and stacks.
    /// </summary>
    public class GetTourneyData
    {
        public string Gametype { get; set; }
        public string Limit { get; set; }
        public string MoveTime { get; set; }
        public string BonusTime { get; set; }
        public string CurrentLevel { get; set; }
        public string NextLevel { get; set; }
        public string CurrentPlacesPaid { get; set; }
        public double TotalPrize { get; set; }
        public string LargestStack { get; set; }
        public string AverageStack { get; set; }
    }
}
