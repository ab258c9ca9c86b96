/*
 * Backs the tournament lobby by building request filters from the shared static TournamentFilters
 * and the signed-in user on App.objMainUserViewModel, sending them to the web API and
 * deserializing the JSON reply into MTTTables or SNGTables. Pull-to-refresh goes through
 * RefreshCommand into the UpdateMTTtables delegate, which the view must assign before the command
 * runs. The bindable flags raise change notifications through SetProperty.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using OBDAVEL.Models;
using Xamarin.Forms;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;


namespace OBDAVEL.ViewModels.Tournament
{
    class TourneyViewModel: ChangePropertyClass
    {
        /// <summary>
        /// These hold the last deserialized results across calls, so a failed fetch hands back
        /// whatever the previous call stored, or null if none ever completed.
        /// </summary>
        private MTTTables MTTTables;
        private SNGTables SNGTables;


        public ICommand RefreshCommand { get; protected set; }


        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                SetProperty(ref _isRefreshing, value, "IsRefreshing");
            }
        }
        public Action UpdateMTTtables;
        public TourneyViewModel()
        {
            RefreshCommand = new Command(OnRefreshTap);

            // TournamentFilters is static, so a game type already chosen elsewhere is kept and the
            // default is applied only when none is set.
            if (TournamentFilters.GameType == null)
                TournamentFilters.GameType = "AT";
        }

        public async void OnRefreshTap()
        {
            // The delegate is called synchronously, so IsRefreshing drops back to false as soon as
            // it returns, not when any work it starts finishes.
            IsRefreshing = true;
            UpdateMTTtables();
            IsRefreshing = false;
        }

        #region  Get MTT Table Methods
        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                SetProperty(ref isBusy, value, "IsBusy");
            }
        }

        public async Task<MTTTables> GetAllMTTTables()
        {
            try
            {
                // The filter lists are sent as arrays and the flags as strings produced by
                // ToString, and re-entry is always sent as "False".
                var objmttfilter = new MTTTableFilter()
                {
               GameSpeed = TournamentFilters.l_GameSpeed.ToArray(),
               Limit = TournamentFilters.l_LimitType.ToArray(),
               TourType = TournamentFilters.l_TourType.ToArray(),
               TourStatus = TournamentFilters.l_TourStatus.ToArray(),
               GameTableType = TournamentFilters.l_GameType.ToArray(),

               isReEntryFlag = "False",
               PVT = TournamentFilters.b_PrivateTourn.ToString(),
               LR = TournamentFilters.b_LateRegistration.ToString(),
               HE = TournamentFilters.b_HideEmptyTourn.ToString(),
               HF = TournamentFilters.b_HideFullTourn.ToString(),
               SkinID = App.objMainUserViewModel.SkinID.ToString(),
               PlayerName = App.objMainUserViewModel.UserEmail,
               UserId = App.objMainUserViewModel.UserId
                };

                string result = await WebServiceCall.GetDataFromAPI("GetTournamentList", objmttfilter);

                MTTTables= JsonConvert.DeserializeObject<MTTTables>(result);
            }
            catch (Exception ex)
            {
                // Exceptions from the web call or from deserialization are logged by message only
                // and swallowed, and the method still returns the earlier field value.
                ModCommon.TraceLog("Error Tourney-GetAllMTTTables " + ex.Message);
            }
            return MTTTables;
            
        }


        public async Task<SNGTables> GetAllSNGTables(string TourneyGameType)
        {
            try
            {
                // This uses the same filter source as the MTT request but leaves out tour type,
                // late registration, user name and user id, and double-up is always "False".
                var objmttfilter = new SNGTableFilter()
                {
                    GameSpeed = TournamentFilters.l_GameSpeed.ToArray(),
                    Limit = TournamentFilters.l_LimitType.ToArray(),
                    HE = TournamentFilters.b_HideEmptyTourn.ToString(),
                    HF = TournamentFilters.b_HideFullTourn.ToString(),
                    SkinID = App.objMainUserViewModel.SkinID.ToString(),
                    GameTableType = TournamentFilters.l_GameType.ToArray(),
                    TourStatus = TournamentFilters.l_TourStatus.ToArray(),
                    PVT = TournamentFilters.b_PrivateTourn.ToString(),
                    IsDoubleUpFlag = "False"
                };

                string result = await WebServiceCall.GetDataFromAPI("GetSTTTables", objmttfilter);

                SNGTables = JsonConvert.DeserializeObject<SNGTables>(result);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tourney-GetAllSNGTables " + ex.Message);
            }
            return SNGTables;
        }
        #endregion

        private bool _IsVisibleGestureAnimation;

        public bool IsVisibleGestureAnimation
        {
            get { return _IsVisibleGestureAnimation; }
            set {
                SetProperty(ref _IsVisibleGestureAnimation, value, "IsVisibleGestureAnimation");
            }
        }
    }
}
