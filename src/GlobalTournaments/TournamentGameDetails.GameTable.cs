/*
 * Opens a tournament game table from the details page while capping how many tables can be active
 * at once, and releases page resources. OpenGameTable builds a "tournamentid-tableid" key and asks
 * SetOpenTableLimit whether opening may proceed. If it may, the modal is closed, the multi-table
 * control is notified and the table screen is requested on the main thread. Otherwise tap state is
 * reset and a localized toast shows the limit.
 */
using OBDAVEL.UtilityClasses;

namespace OBDAVEL.Views.GlobalTournaments
{
	
	
	public partial class TournamentGameDetails : global::Xamarin.Forms.ContentPage, global::System.IDisposable
	{
		
		public async global::System.Threading.Tasks.Task OpenGameTable(dynamic TableData)
		{
			try
			{
				// For tournament 12 and table 3 the key is "12-3".
				if(SetOpenTableLimit(TableData.Tournamentid.ToString() + "-" + TableData.tableid.ToString()))
				{
					await Navigation.PopModalAsync();
					ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableData);
					global::Xamarin.Forms.Device.BeginInvokeOnMainThread(() => 
					{
						// The table screen is brought up unless it is already showing.
						if(!ModCommon.IsGameTableOpen)
						{
							global::Xamarin.Forms.MessagingCenter.Send<App, bool>((App)global::Xamarin.Forms.Application.Current, "ShowTableGameTable", true);
						}
					}
					);
					tvm.IsEnableButton = true;
				}
				else
				{
					IsTapped = false;
					tvm.IsEnableButton = true;
					await ModCommon.ClosePopupPage();
					CustomToast.LongMessage((SettingsImplementationChanges.Lang == "es") ? ("¡¡¡Puedes jugar " + ModCommon.MaxTableOpenCount.ToString() + " mesas a la vez!!!") : ("You can play " + ModCommon.MaxTableOpenCount.ToString() + " tables at a time!!!"));
				}
			}
			catch (global::System.Exception ex)
			{
				IsTapped = false;
				tvm.IsEnableButton = true;
				ModCommon.TraceLog(("Error TournamentGameDetails-OpenGameTable " + ex.Message.ToString()));
			}
		}
		
		public  bool SetOpenTableLimit(string TableId)
		{
			try
			{
				// A table already in ActiveGameList is reopened without counting against the
				// limit; with a maximum of 4 and 4 active, a new key returns false.
				if(ModCommon.ActiveGameList.ContainsKey(TableId))
				{
					return true;
				}
				else if(ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (global::System.Exception ex)
			{
				ModCommon.TraceLog(global::System.String.Format("GameTable - SetTableLimit {0} {1}",ex.Message,ex.StackTrace));
			}
			// Reached only after an exception, so the error is logged and opening is allowed.
			return true;
		}
		
		// Summary:
		//     Called when is this Element move away
		protected override  void OnDisappearing()
		{
			base.OnDisappearing();
			StopTournamentTimer();
			if(TournamentLobbyRefreshTimer != null)
			{
				// Nulling the timer after release makes a later OnDisappearing skip this block.
				TournamentLobbyRefreshTimer.Stop();
				TournamentLobbyRefreshTimer.ReleaseMemory();
				TournamentLobbyRefreshTimer = null;
			}
		}
		
		~TournamentGameDetails()
		{
			Dispose(false);
		}
		
		public void Dispose()
		{
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}
		
		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag makes repeat calls do nothing; handle is disposed only on the
			// Dispose() path, not from the finalizer.
			if(disposed)
			{
				return;
			}
			if(disposing)
			{
				handle.Dispose();
			}
			disposed = true;
		}
	}
}
