using System;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels.CommanPages
{
    public partial class CommonPagesViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Takes the player back to his table of a running tournament: the server gives the table
        /// he sits at, and it is handed to the game table, as a tapped tournament table is; then the
        /// loading popup Join showed is closed.
        /// </summary>
        public async void GetRunningTourneyData(string TourneyId)
        {
            try
            {
                var ObjFilter = new TourneyLobbyFilter()
                {
                    TourId = TourneyId,
                    UserId = App.objMainUserViewModel.UserId
                };
                string result = await WebServiceCall.GetDataFromAPI("GetRunningTourneyData", ObjFilter);
                TourneyTable TableData = JsonConvert.DeserializeObject<TourneyTable>(result);
                if (TableData != null)
                {
                    ModCommon.ImplemultiTable?.NotifyMultiGameTableControl(TableData);
                    if (!ModCommon.IsGameTableOpen)
                        MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetRunningTourneyData " + ex.Message.ToString());
            }
            await ModCommon.ClosePopupPage();
        }
    }
}
