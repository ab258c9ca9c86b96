/*
 * Binds the page's XAML-named controls to fields and handles two actions from the active-table
 * list: opening the current table and closing a tapped one. Opening passes TableData to the
 * multi-table control, raises ShowTableGameTable only when no game table is open, then closes the
 * popup. Closing builds an id from the tapped row and broadcasts it through MessagingCenter.
 */
using System;
using Xamarin.Forms;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Lobby;
namespace OBDAVEL.Views.Lobby
{
	public partial class ActiveTablePage
	{
		private void __InitComponentRuntime ()
		{
			// LoadFromXaml must run first, because FindByName searches the name scope it builds; a
			// name missing from the XAML leaves its field null.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::OBDAVEL.Views.Lobby.ActiveTablePage));
			grdActiveTab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid> (this, "grdActiveTab");
			BackgroungBG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image> (this, "BackgroungBG");
			ImgActiveTabBG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image> (this, "ImgActiveTabBG");
			ImgWatcherTabBG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image> (this, "ImgWatcherTabBG");
			lblActiveTab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> (this, "lblActiveTab");
			lblWatcherTab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> (this, "lblWatcherTab");
			lblActiveTable = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> (this, "lblActiveTable");
			ActiveTableList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DLToolkit.Forms.Controls.FlowListView> (this, "ActiveTableList");
			LoginPageLoder = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator> (this, "LoginPageLoder");
		}

		private async void OpenTableFromActive ()
		{
			try
			{
				ModCommon.ImplemultiTable.NotifyMultiGameTableControl (TableData);
				if (!ModCommon.IsGameTableOpen)
				{
					MessagingCenter.Send<App, bool> ((App)Application.Current, "ShowTableGameTable", true);
				}
				ModCommon.ClosePopupPage ();
				// IsTapped is cleared on success and on failure so a later tap is accepted.
				IsTapped = false;
			}
			catch (Exception ex)
			{
				IsTapped = false;
				ModCommon.TraceLog ("Error ActiveTables-OpenTableFromActive [INNER] " + ex.Message + ex.StackTrace);
			}
		}

		private async void OnCloseTable (object sender, EventArgs e)
		{
			try
			{
				// The list stays disabled while the close message is sent, which blocks repeated
				// taps.
				ActiveTableList.IsEnabled = false;
				vm.IsBusy = true;
				// A sender that is not a BoxView bound to an ActiveTableTabModel throws
				// InvalidCastException, handled by the catch.
				BoxView boxView = (BoxView)sender;
				GameLobbyViewModel.ActiveTableTabModel table = (GameLobbyViewModel.ActiveTableTabModel)boxView.BindingContext;
				if (table.IsTable)
				{
					TableID = table.tableid.ToString ();
				}
				else
				{
					// Tournament rows send "tournament-table", e.g. tournament 12, table 5 gives
					// "12-5".
					TableID = table.Tournamentid.ToString () + "-" + table.tableid.ToString ();
				}
				MessagingCenter.Send<App, string> ((App)Application.Current, "CloseTableFromActiveList", TableID);
				ActiveTableList.IsEnabled = true;
				vm.RemoveWatcherTourney (table);
			}
			catch (Exception ex)
			{
				// The catch re-enables the list and clears IsBusy so the page stays usable.
				ActiveTableList.IsEnabled = true;
				vm.IsBusy = false;
				ModCommon.TraceLog ("Error ActiveTab-OnCloseTable " + ex.Message);
			}
		}
	}
}
