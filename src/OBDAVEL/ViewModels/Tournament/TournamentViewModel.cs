/*
 * Loads one tournament's details, registration, entries, tables, payouts and blind structure from
 * the web API. Every call goes through GetTourneyData, which sends the tournament id and user id,
 * sets IsBusy for the length of the call and returns null on failure. Instances for the same
 * tournament are tied together through MessagingCenter. GetTournamentDetails sends
 * "TourneyLevelChanged" when the level differs from the last load. The constructor's subscription
 * then invokes UpdateBStructList in every other instance with the same TourID.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels.Tournament
{
    /// <summary>
    /// One tournament's data from the server, for the details page and its popups.
    /// </summary>
    public partial class TournamentViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Raised when the tournament's level has changed, so the blind structure is reloaded.
        /// </summary>
        public Action UpdateBStructList;

        /// <summary>
        /// The subscriber key is this instance, so each instance gets its own callback.
        /// </summary>
        public TournamentViewModel(int TourID)
        {
            this.TourID = TourID;
            // Another view model of the same tournament (the details page's) reports a new level.
            MessagingCenter.Subscribe<TournamentViewModel, int>(this, "TourneyLevelChanged", (sender, Id) =>
            {
                // Skips its own message and messages for other tournaments: a level change in
                // tournament 7 reaches only the other instances whose TourID is 7.
                if (sender != this && Id == this.TourID)
                    UpdateBStructList?.Invoke();
            });
        }

        #region Properties
        private int _tourID;
        public int TourID
        {
            get { return _tourID; }
            set { SetProperty(ref _tourID, value, "TourID"); }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value, "IsBusy"); }
        }

        /// <summary>
        /// Starts true, unlike the other flags.
        /// </summary>
        private bool _isEnableButton = true;
        public bool IsEnableButton
        {
            get { return _isEnableButton; }
            set { SetProperty(ref _isEnableButton, value, "IsEnableButton"); }
        }

        private TournamentInfo _tournamentDetail;
        public TournamentInfo TournamentDetail
        {
            get { return _tournamentDetail; }
            set { SetProperty(ref _tournamentDetail, value, "TournamentDetail"); }
        }

        /// <summary>
        /// Keeps the last status that loaded, so a failed refresh still returns the old value.
        /// </summary>
        public TourRegData playerRegStatus;

        private string _bountyType;
        public string BountyType
        {
            get { return _bountyType; }
            set { SetProperty(ref _bountyType, value, "BountyType"); }
        }

        private string _bountyFees;
        public string BountyFees
        {
            get { return _bountyFees; }
            set { SetProperty(ref _bountyFees, value, "BountyFees"); }
        }

        private string _bountyPool;
        public string BountyPool
        {
            get { return _bountyPool; }
            set { SetProperty(ref _bountyPool, value, "BountyPool"); }
        }

        private string _bountyDesc;
        public string BountyDesc
        {
            get { return _bountyDesc; }
            set { SetProperty(ref _bountyDesc, value, "BountyDesc"); }
        }

        private string _bountyPlayer;
        public string BountyPlayer
        {
            get { return _bountyPlayer; }
            set { SetProperty(ref _bountyPlayer, value, "BountyPlayer"); }
        }
        #endregion

        #region Server calls
        /// <summary>
        /// The tournament's details; a new level is reported to the other pages of the tournament.
        /// </summary>
        public async Task<TournamentInfo> GetTournamentDetails()
        {
            // Null when the call or the parsing failed; the previous detail is then kept.
            TournamentInfo Detail = await GetTourneyData<TournamentInfo>("GetTournamentDetails", TourID);
            if (Detail != null)
            {
                // No message on the first load, when there is no earlier level to compare: going
                // from level 3 to 4 sends one, and a first load at level 4 does not.
                if (TournamentDetail != null && TournamentDetail.CurrentLevel != Detail.CurrentLevel)
                    MessagingCenter.Send(this, "TourneyLevelChanged", TourID);
                TournamentDetail = Detail;
            }
            // Returns the stored detail, so after a failed call the caller gets the earlier result
            // or null.
            return TournamentDetail;
        }

        /// <summary>
        /// The parameter hides the property, so the id passed in is queried, not this instance's
        /// TourID.
        /// </summary>
        public async Task<TourRegData> GetTournamentRegStatus(long TourID)
        {
            TourRegData RegStatus = await GetTourneyData<TourRegData>("GetTournamentRegStatus", TourID);
            if (RegStatus != null)
                playerRegStatus = RegStatus;
            return playerRegStatus;
        }

        /// <summary>
        /// This and the three methods below pass the result straight through, so callers must
        /// handle null on failure.
        /// </summary>
        public Task<TourneyPlayersData> BindEntryData()
        {
            return GetTourneyData<TourneyPlayersData>("GetTournamentEntries", TourID);
        }

        public Task<TourneyTablesData> GetTournamentTables()
        {
            return GetTourneyData<TourneyTablesData>("GetTournamentTables", TourID);
        }

        public Task<TourneyPayoutData> GetTournamentPayouts()
        {
            return GetTourneyData<TourneyPayoutData>("GetTournamentPayouts", TourID);
        }

        public Task<TourneyTablesBlindStructure> BindDataToBlindListView()
        {
            return GetTourneyData<TourneyTablesBlindStructure>("GetTournamentBlindStructure", TourID);
        }

        /// <summary>
        /// Asks the web API about a tournament for the logged-in player; null when the call fails.
        /// </summary>
        private async Task<T> GetTourneyData<T>(string Method, long TourneyId) where T : class
        {
            try
            {
                // The finally block resets this even when the call or the parsing throws.
                IsBusy = true;
                // The id goes to the server as a string and the user is always the logged-in one.
                var ObjFilter = new TourneyLobbyFilter()
                {
                    TourId = TourneyId.ToString(),
                    UserId = App.objMainUserViewModel.UserId
                };
                string result = await WebServiceCall.GetDataFromAPI(Method, ObjFilter);
                // A reply that does not parse into T throws and ends in the catch below.
                return JsonConvert.DeserializeObject<T>(result);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-" + Method + " " + ex.Message.ToString());
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
