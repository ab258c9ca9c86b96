using System;
using System.Threading.Tasks;
using System.Windows.Input;
using OBDAVEL.Models;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels.Tournament
{
    /// <summary>
    /// What the registration popup shows and offers, and the live results of the running
    /// tournament.
    /// </summary>
    public partial class TournamentViewModel
    {
        /// <summary>
        /// Raised when the live results are to be reloaded (pull-to-refresh).
        /// </summary>
        public Action UpdateEntryList;

        #region Registration
        private string _buyIn;
        public string BuyIn
        {
            get { return _buyIn; }
            set { SetProperty(ref _buyIn, value, "BuyIn"); }
        }

        private double _tourneyChips;
        public double TourneyChips
        {
            get { return _tourneyChips; }
            set { SetProperty(ref _tourneyChips, value, "TourneyChips"); }
        }

        private double _vipPoints;
        public double VipPoints
        {
            get { return _vipPoints; }
            set { SetProperty(ref _vipPoints, value, "VipPoints"); }
        }

        public string IsFreeRoll { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public double TourFeeTotal { get; set; }

        /// <summary>
        /// "true" when the tournament can be entered free without a ticket: a freeroll that names
        /// no ticket.
        /// </summary>
        public string WithOutTicket
        {
            get { return (IsFreeRoll == "Y" && string.IsNullOrEmpty(GenericTicket) && string.IsNullOrEmpty(SpecificTicket)) ? "true" : "false"; }
        }

        private string _registerTicketNote;
        public string RegisterTicketNote
        {
            get { return _registerTicketNote; }
            set { SetProperty(ref _registerTicketNote, value, "RegisterTicketNote"); }
        }

        private string _ticketName;
        public string TicketName
        {
            get { return _ticketName; }
            set { SetProperty(ref _ticketName, value, "TicketName"); }
        }

        public TourTicketData tourTickets;

        /// <summary>
        /// The player's tickets this tournament takes; null when the call fails.
        /// </summary>
        public Task<TourTicketData> TourTicketList()
        {
            return GetTourneyData<TourTicketData>("TourTicketList", TourID);
        }
        #endregion

        #region Live results
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value, "IsRefreshing"); }
        }

        private ICommand _entryRefreshCommand;
        public ICommand EntryRefreshCommand
        {
            get { return _entryRefreshCommand ?? (_entryRefreshCommand = new Command(OnEntryRefresh)); }
        }

        private void OnEntryRefresh()
        {
            IsRefreshing = true;
            UpdateEntryList?.Invoke();
            IsRefreshing = false;
        }
        #endregion
    }
}
