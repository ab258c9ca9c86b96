/*
 * Shows the player's active tables and watched tables in one list with two tabs, with data from
 * GameLobbyViewModel. The constructor binds the view model and reloads the list whenever the view
 * model raises UpdateActiveTableLobby. It also subscribes to app-wide MessagingCenter messages
 * that refresh the table count, add or remove watched tournament tables, or schedule a delayed
 * reload. BindDataToListView fetches the tables and then calls SetTab with the remembered
 * ActiveTab, so a reload keeps whichever tab the user was viewing. A tap on a row stores the item
 * in TableData and calls OpenTableFromActive, and IsTapped makes sure this happens only once.
 */
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Lobby;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Lobby {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ActiveTablePage : ContentPage, IDisposable {
    #region -- Variables --

    GameLobbyViewModel vm = new GameLobbyViewModel();
    /// <summary>
    /// ActiveTab starts as "Active" and only SetTab changes it, which is how BindDataToListView
    /// knows which tab to restore after a reload.
    /// </summary>
    string TableID, ActiveTab = "Active";
    object TableData;
    bool IsTapped = false;
    bool disposed;
    /// <summary>
    /// The handle wraps IntPtr.Zero with ownsHandle set to false, so disposing it releases no
    /// operating-system handle; only Dispose(true) disposes it.
    /// </summary>
    SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
    #endregion

    #region -- Constructor --

    public ActiveTablePage() {
      BindingContext = vm;
      this.InitializeComponent();
      vm.UpdateActiveTableLobby += delegate {
        BindDataToListView();
      };

      // Each subscription uses the current App instance, cast from Application.Current, as the
      // sender it listens to.
      MessagingCenter.Subscribe<App>((App)Application.Current, "ActiveTableList", (sender) => {
        this.GetActiveTablesCount();
      });

      MessagingCenter.Subscribe<App>((App)Application.Current, "LoadValuesAfterLogin", (sender) => {
        this.GetActiveTablesCount();
      });

      MessagingCenter.Subscribe<App, TournamentInfo>((App)Application.Current, "AddTourneyWatcherTables", (sender, ObjData) => {
        vm.AddWatcherTourney(ObjData);
      });

      MessagingCenter.Subscribe<App, string>((App)Application.Current, "RemoveTourneyWatcherTables", (sender, TableId) => {
        vm.CloseWatcherFromTable(TableId);
      });

      MessagingCenter.Subscribe<App>((App)Application.Current, "ActiveTableListAndCount", (sender) => {
        // The reload is queued onto the main thread because it changes list controls.
        Device.BeginInvokeOnMainThread(() => {
          try { UpdateActivePlayerList(); }
          catch (Exception ex) { }
        });
      });
    }


    /// <summary>
    /// This is async void, so callers cannot await it. After a fixed 4000 ms wait it starts the
    /// count refresh and then the rebind, and because both are async void, neither waits for the
    /// other.
    /// </summary>
    public async void UpdateActivePlayerList() {
      try {
        await Task.Delay(4000);
        GetActiveTablesCount();
        BindDataToListView();
      }
      catch (Exception ex) {
      }
    }

    public async void GetActiveTablesCount() {
      await vm.GetActiveTablesCount();
      Device.BeginInvokeOnMainThread(() => {
      });
    }
    #endregion

    #region -- User-Defined Methods --

    protected override void OnAppearing() {
      try {
        base.OnAppearing();
        IsTapped = false;
        BindDataToListView();
        GetActiveTablesCount();
      }
      catch (Exception ex) {
        ModCommon.TraceLog("Error ActiveTab-OnAppearing " + ex.Message.ToString());
      }
    }

    /// <summary>
    /// The list is disabled and IsBusy is set while loading, and both are restored on success and
    /// on failure, so a failed load does not leave the list disabled.
    /// </summary>
    public async void BindDataToListView() {
      try {
        vm.IsBusy = true;
        ActiveTableList.IsEnabled = false;
        await vm.GetActiveTables();
        // Setting the source to null first means SetTab's assignment is always a change, even when
        // the collection instance is the same.
        ActiveTableList.FlowItemsSource = null;
        SetTab(ActiveTab);
        ActiveTableList.IsEnabled = true;
        vm.IsBusy = false;
      }
      catch (Exception ex) {
        ActiveTableList.IsEnabled = true;
        vm.IsBusy = false;
        ModCommon.TraceLog("Error ActiveTab-BindDataToListView " + ex.Message.ToString());
      }
    }

    private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e) {
      try {
        if (e.Item == null)
          return;
        // Only the first tap goes through; later taps are ignored until the table is handed on,
        // OnAppearing or a failure resets the flag.
        if (!IsTapped) {
          IsTapped = true;
          TableData = e.Item;
          await ModCommon.ShowGamePageLoading();
          OpenTableFromActive();
        }
      }
      catch (Exception ex) {
        IsTapped = false;
        ModCommon.TraceLog("Error ActiveTables-Handle_ItemTapped " + ex.Message.ToString());
      }
    }

    private void Active_Clicked(object sender, EventArgs e) {
      try {
        SetTab("Active");
      }
      catch (Exception ex) {
        ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message.ToString());
      }
    }

    private void Watcher_Clicked(object sender, EventArgs e) {
      try {
        SetTab("Watcher");
      }
      catch (Exception ex) {
        ModCommon.TraceLog("Error ActiveTables-Watcher_Clicked " + ex.Message.ToString());
      }
    }

    /// <summary>
    /// A header other than "Active" or "Watcher" changes nothing. The empty label is shown when the
    /// chosen collection has 0 items and hidden when it has more; if the collection is null, the
    /// label keeps its previous state. For example, "Watcher" with 0 watched tables makes the
    /// watcher background opaque and shows the label.
    /// </summary>
    private void SetTab(string Header) {
      try {
        if (Header == "Active") {
          ImgActiveTabBG.Opacity = 1;
          ImgWatcherTabBG.Opacity = 0;
          ActiveTab = "Active";
          ActiveTableList.FlowItemsSource = vm.Items;
          if (vm.Items != null) {
            if (vm.Items.Count > 0) {
              lblActiveTable.IsVisible = false;
            }
            else {
              lblActiveTable.IsVisible = true;
            }
          }
        }
        else if (Header == "Watcher") {
          ImgWatcherTabBG.Opacity = 1;
          ImgActiveTabBG.Opacity = 0;
          ActiveTab = "Watcher";
          ActiveTableList.FlowItemsSource = vm.WatcherItems;
          if (vm.WatcherItems != null) {
            if (vm.WatcherItems.Count > 0) {
              lblActiveTable.IsVisible = false;
            }
            else {
              lblActiveTable.IsVisible = true;
            }
          }
        }
      }
      catch (Exception ex) {
        ModCommon.TraceLog("Error ActiveTab-SetTab " + ex.Message.ToString());
      }
    }
    #endregion

    #region -- Dispose --

    /// <summary>
    /// The finalizer passes false, so it only sets disposed and leaves the handle alone.
    /// </summary>
    ~ActiveTablePage() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
      // Once disposed is set, any further call does nothing.
      if (disposed)
        return;
      if (disposing) {
        handle.Dispose();
      }
      disposed = true;
    }
    #endregion
  }
}
