using System;
using System.Linq;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace OBDAVEL.Views.GlobalTournaments
{
    public partial class TournamentGameDetails
    {
        /// <summary>
        /// The register control: a freeroll with no other way in (no ticket, tournament chips or
        /// VIP points) asks TournamentAlert to confirm; any other tournament opens
        /// TournamentRegistration to choose how to pay.
        /// </summary>
        private async void OnRegister_Tapped(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                TournamentInfo Detail = tvm.TournamentDetail;
                if (Detail == null || PopupNavigation.Instance.PopupStack.Any(p => p is TournamentAlert || p is TournamentRegistration))
                    return;
                // The server's answer to the registration comes back to this page.
                MessagingCenter.Unsubscribe<App, string[]>(this, "REGISTERPLAYER");
                MessagingCenter.Subscribe<App, string[]>(this, "REGISTERPLAYER", OnRegisterReply);
                if (Detail.IsFreeRoll == "Y" && Detail.AcceptTicket != "Y" && !Detail.IsAllowRegWithTournyChip && !Detail.IsAllowRegWithVIPPoints)
                {
                    TournamentAlert Alert = new TournamentAlert() { TourID = Detail.Tournamentid, TourName = Detail.TourName };
                    Alert.TournyRegisterCommand += LoadTournamentDetails;
                    await PopupNavigation.Instance.PushAsync(Alert);
                }
                else
                {
                    TournamentRegistration Registration = new TournamentRegistration() { tournamentInfo = Detail };
                    Registration.TournyRegisterCommand += LoadTournamentDetails;
                    await PopupNavigation.Instance.PushAsync(Registration);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnRegister_Tapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// REGISTERPLAYER\t{Y|N}\t{TourID}\t{message}: the message is shown, and a registration
        /// made shows in the details.
        /// </summary>
        private void OnRegisterReply(App sender, string[] Fields)
        {
            try
            {
                if (Fields.Length > 3 && Fields[2] == tvm.TourID.ToString())
                {
                    CustomToast.ShortMessage(Fields[3]);
                    if (Fields[1] == "Y")
                        LoadTournamentDetails();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnRegisterReply " + ex.Message.ToString());
            }
        }
    }
}
