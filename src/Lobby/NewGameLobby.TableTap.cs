/*
 * Opens a game table when a lobby item is tapped, storing the item in ObjLobbyData and using
 * IsTapped to drop repeat taps. GetProtectedCommand hands that stored item to the multi-table
 * control, broadcasts ShowTableGameTable unless a table is already open, then clears the busy and
 * tapped flags.
 */
using System;
using Xamarin.Forms;
using OBDAVEL.UtilityClasses;

namespace OBDAVEL.Views.Lobby
{
    public partial class NewGameLobby : ContentPage
    {

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {       
                    // The flag stays set after a successful tap; only an exception here or
                    // GetProtectedCommand clears it.
                    if(!IsTapped)
                    {
                        IsTapped = true;
                        ObjLobbyData = e.Item;
                        OnTapOpenGameTable();
                    }
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error NewGameLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        
        async void GetProtectedCommand()
        {
            try
            {

                if (!ModCommon.IsGameTableOpen)
                {
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(ObjLobbyData);

                    MessagingCenter.Send<App, bool>(Application.Current as App, "ShowTableGameTable", true);
                }
                // The reset also runs when a table was already open, so the lobby accepts taps
                // again.
                vm.IsBusy = false;
                IsTapped = false;
            }
            catch (Exception ex)
            {
                IsTapped = false;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand[INNER] " + ex.Message.ToString());
            }
        }
    }
}
