/*
 * Holds the hand replayer's search state on the shared pages view model and fetches the matching
 * hands from the web API. The page shows V_StartDate and V_EndDate, but the request sends
 * SendStartDate and SendEndDate; the two pairs are set separately. The game, table and session ids
 * and the won/lost switches go along as they stand, and a failed request is logged and returns
 * null rather than throwing.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;

namespace OBDAVEL.ViewModels.CommanPages
{
    /// <summary>
    /// The hand replayer's search: the dates, the game, all / won / lost hands, and a table's
    /// session when the search comes from a table.
    /// </summary>
    public partial class CommonPagesViewModel : ChangePropertyClass
    {
        #region Hand replayer properties
        private string _selectedGameName;
        public string SelectedGameName
        {
            get { return _selectedGameName; }
            set { SetProperty(ref _selectedGameName, value, "SelectedGameName"); }
        }

        private string _v_StartDate;
        public string V_StartDate
        {
            get { return _v_StartDate; }
            set { SetProperty(ref _v_StartDate, value, "V_StartDate"); }
        }

        private string _v_EndDate;
        public string V_EndDate
        {
            get { return _v_EndDate; }
            set { SetProperty(ref _v_EndDate, value, "V_EndDate"); }
        }

        public string SendStartDate { get; set; }
        public string SendEndDate { get; set; }

        /// <summary>
        /// The three image sources are plain strings, one per hand filter; nothing in this class
        /// changes them when the switches change.
        /// </summary>
        private string _allHandsImageSource;
        public string AllHandsImageSource
        {
            get { return _allHandsImageSource; }
            set { SetProperty(ref _allHandsImageSource, value, "AllHandsImageSource"); }
        }

        private string _myWonHandImageSource;
        public string MyWonHandImageSource
        {
            get { return _myWonHandImageSource; }
            set { SetProperty(ref _myWonHandImageSource, value, "MyWonHandImageSource"); }
        }

        private string _myLostHandImageSource;
        public string MyLostHandImageSource
        {
            get { return _myLostHandImageSource; }
            set { SetProperty(ref _myLostHandImageSource, value, "MyLostHandImageSource"); }
        }

        /// <summary>
        /// MyAllHands is not read by the request: all hands are asked for whenever MyWonHands and
        /// MyLostHands are both false.
        /// </summary>
        public bool MyAllHands { get; set; }
        public bool MyWonHands { get; set; }
        public bool MyLostHands { get; set; }

        private bool _enableVisualizerFilters;
        public bool EnableVisualizerFilters
        {
            get { return _enableVisualizerFilters; }
            set { SetProperty(ref _enableVisualizerFilters, value, "EnableVisualizerFilters"); }
        }

        /// <summary>
        /// Neither IsShowLoader nor EnableVisualizerFilters is touched by GetHandVisualizerData
        /// itself.
        /// </summary>
        private bool _isShowLoader;
        public bool IsShowLoader
        {
            get { return _isShowLoader; }
            set { SetProperty(ref _isShowLoader, value, "IsShowLoader"); }
        }

        /// <summary>
        /// These ints default to 0, which is what the request sends for a table or session never
        /// set.
        /// </summary>
        public int SelectedGameId { get; set; }
        public int CurrentTableId { get; set; }
        public int CurrentSessionId { get; set; }
        #endregion

        #region GetHandVisualizerData()
        /// <summary>
        /// The logged-in player's hands of the chosen game from SendStartDate up to (not including)
        /// SendEndDate, all, won or lost, of one table's session when CurrentSessionId is set.
        /// </summary>
        public async Task<HandVisualizerData> GetHandVisualizerData()
        {
            try
            {
                string Response = await WebServiceCall.GetDataFromAPI("GetHandVisualizerData", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    StartDate = SendStartDate,
                    EndDate = SendEndDate,
                    GameId = SelectedGameId,
                    TableId = CurrentTableId,
                    SessionId = CurrentSessionId,
                    HandType = MyWonHands ? "WON" : MyLostHands ? "LOST" : "ALL"
                });
                return JsonConvert.DeserializeObject<HandVisualizerData>(Response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetHandVisualizerData " + ex.Message.ToString());
                // Null tells the caller the search failed, so it has to be checked before the
                // result is read.
                return null;
            }
        }
        #endregion
    }
}
