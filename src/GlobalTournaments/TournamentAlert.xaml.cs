/*
 * Shows a popup for registering the current user in one tournament. The caller sets TourID and
 * TourName before it appears. OnAppearing then shows the name and asks the web API whether
 * registration is allowed, keeping the answer in playerRegStatus. The confirm handler reads that
 * answer to build a tab-separated REGISTERPLAYER command, sends it through the socket client
 * followed by CREDITINFO, and closes the popup. Confirm, cancel, the close button and the back
 * button all raise TournyRegisterCommand so the caller can react.
 */
using System;
using System.Threading.Tasks;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static OBDAVEL.UtilityClasses.ModCommon;

namespace OBDAVEL.Views.GlobalTournaments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TournamentAlert : PopupPage
    {
        /// <summary>
        /// Stays null until the status call succeeds, and while it is null a confirm tap does
        /// nothing.
        /// </summary>
        private TourRegData playerRegStatus = null;
        /// <summary>
        /// Read by OnAppearing and the confirm handler, so it must be set before the popup is
        /// pushed.
        /// </summary>
        public int TourID = 0;
        public string RegistrationStatus = string.Empty;
        public string TourName = string.Empty;
        /// <summary>
        /// Cleared when the page disappears, so callers can check whether this popup is still
        /// showing.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Raised with no arguments on a successful confirm, on cancel, on the close button and on
        /// a back press.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;
        public TournamentAlert ()
		{
			InitializeComponent ();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                lblTourneyName.Text = TourName;
                // A confirm tap made before this await finishes still sees playerRegStatus as
                // null.
                await GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-OnAppearing " + ex.Message.ToString());
            }
        }

        private async Task GetTournamentRegStatus(int tourid)
        {
            try
            {
                // The tour id goes as a string, together with the signed-in user's id.
                TourneyLobbyFilter FilteredTourneyInfo = new TourneyLobbyFilter()
                {
                    TourId = tourid.ToString(),
                    UserId = App.objMainUserViewModel.UserId
                };

                string RegStatusJson = string.Empty;
                RegStatusJson = await WebServiceCall.GetDataFromAPI("GetRegAllowedStatus", FilteredTourneyInfo);
                // If the request or the parse throws, the catch below logs it and playerRegStatus
                // keeps its previous value.
                playerRegStatus = JsonConvert.DeserializeObject<TourRegData>(RegStatusJson);                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-GetTournamentRegStatus " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Raises the event first, then starts closing without awaiting it.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                TournyRegisterCommand?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        private async void OnConfirmButtonClick(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (playerRegStatus != null)
                {
                    // Only "Y" allows registration; any other value shows the already-registered
                    // toast.
                    if (playerRegStatus.REGALWD == "Y")
                    {
                        string CommandString = string.Empty;
                        // A MinLimit of 0 sends the final flag "O" and a positive limit such as 5
                        // sends "RM". A negative limit leaves CommandString empty, so nothing is
                        // sent. A non-numeric string throws and is logged.
                        if (Convert.ToDouble(playerRegStatus.MinLimit) == 0)
                        {
                            // The fields are the command, tour id, email, ticket tag, "R", a fixed
                            // string and the flag, joined by tabs and ending in a newline, e.g.
                            // "REGISTERPLAYER\t12\t...\tO\n".
                            CommandString = string.Format("REGISTERPLAYER\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}" + "\n",
                                           TourID,
                                           App.objMainUserViewModel.UserEmail,
                                           "FREEROLLTICKET",
                                           "R",
                                           "OS-AM-AN-TR-PC",
                                           "O");
                        }
                        else if (Convert.ToDouble(playerRegStatus.MinLimit) >= 0)
                        {
                            CommandString = string.Format("REGISTERPLAYER\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}" + "\n",
                                           TourID,
                                           App.objMainUserViewModel.UserEmail,
                                           "FREEROLLTICKET",
                                           "R",
                                           "OS-AM-AN-TR-PC",
                                           "RM");
                        }                        
                        string PlayerRegCommandTokenwise = CommandString;

                        // If the command is empty or no SendCommand exists, the popup stays open
                        // and the event is not raised.
                        if (!string.IsNullOrWhiteSpace(PlayerRegCommandTokenwise) && App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(PlayerRegCommandTokenwise);
                            // Sent right after the registration command, on the same socket.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                            TournyRegisterCommand?.Invoke();
                            await ClosePopup();
                        }
                    }
                    else
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgAlreadyRegister"));
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-OnConfirmButtonnClick " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Behaves the same as the close button.
        /// </summary>
        private void OnCancelButtonnClick()
        {
            try
            {
                TournyRegisterCommand?.Invoke();                
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-OnCancelButtonnClick " + ex.Message.ToString()+ ex.StackTrace.ToString());
            }
        }

        public async Task ClosePopup()
        {
            try
            {
                // PopAsync removes the topmost popup with animation, and the check skips the call
                // when the stack is empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {                    
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-ClosePopup " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {            
            TournyRegisterCommand?.Invoke();            
            // Returning false leaves the back press to the default handling, so the event fires
            // before the popup goes away.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
