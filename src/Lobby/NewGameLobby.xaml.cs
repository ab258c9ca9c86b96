/*
 * Runs the lobby page's table-open flow and its list filtering and sorting. A table tap passes
 * through ordered gates in OnTapOpenGameTable: the open-table limit, then GPS permission and a
 * location fix for GPS tables, then an optional password popup whose result reaches
 * GetProtectedCommand, which pushes the table options popup. Every exit that abandons the tap
 * clears IsTapped so the list accepts taps again. Tab taps go through SetGameType, which updates
 * the view model's tab flags and images and the shared LobbyFilters, then LoadLobbydata refetches
 * tables and SetDataToList rebinds them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CommanPages;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace OBDAVEL.Views.Lobby {
  public partial class NewGameLobby : ContentPage {
    #region TABLE CLICK

    /// <summary>
    /// Gates run in a fixed order and each failing gate returns early after clearing IsTapped, so
    /// the next gate only runs once the earlier ones have passed.
    /// </summary>
    public async Task OnTapOpenGameTable() {
      try {
        // A false result means the player already has the maximum number of tables open and this
        // table is not one of them.
        if (!SetOpenTableLimit(ObjLobbyData.tableid.ToString())) {
          IsTapped = false;
          await ModCommon.ClosePopupPage();
          // The toast is in Spanish only when Lang is "es" and in English for every other value.
          CustomToast.LongMessage(SettingsImplementationChanges.Lang == "es"
            ? $"¡¡¡Puedes jugar {ModCommon.MaxTableOpenCount.ToString()} mesas a la vez!!!"
            : $"You can play {ModCommon.MaxTableOpenCount.ToString()} tables at a time!!!");
          return;
        } else if (ObjLobbyData.IsGPSEnable) {
          var GPSService = DependencyService.Get<IGPSPermission>();
          // The device's location-services state is read now but only acted on after the
          // permission check.
          bool IsDeviceGPSIsEnable = GPSService.IsLocationEnabled();

          // The app-level permission check is skipped on iOS, so there the device-level check
          // below is the only gate before the location request.
          if (Device.RuntimePlatform != "iOS") {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
            if (status != PermissionStatus.Granted) {
              // Denied shows the GPS popup with (true, false), while any other non-granted status
              // asks for permission. Both paths then abandon this tap, so the player must tap the
              // table again after granting.
              if (status == PermissionStatus.Denied) {
                await PopupNavigation.Instance.PushAsync(new GPSPopup(true, false));
              } else {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
              }
              IsTapped = false;
              return;
            }
          }

          // Location services switched off on the device show the GPS popup with (false, false)
          // instead.
          if (!IsDeviceGPSIsEnable) {
            await PopupNavigation.Instance.PushAsync(new GPSPopup(false, false));
            IsTapped = false;
            return;
          }

          //GetMy Location
          vm.IsBusy = true;
          // The request asks for best accuracy and gives up after ten seconds.
          var request = new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10));
          var _location = await Geolocation.GetLocationAsync(request);

          // On success the coordinates are stored as strings in shared ModCommon state. A null fix
          // resets them to "0.0" and abandons the tap.
          if (_location != null) {
            ModCommon.MYLATITUDE = _location.Latitude.ToString();
            ModCommon.MYLONGITUDE = _location.Longitude.ToString();
          } else {
            ModCommon.MYLATITUDE = "0.0";
            ModCommon.MYLONGITUDE = "0.0";
            vm.IsBusy = false;
            IsTapped = false;
            return;
          }
        }

        // Password tables hand the stored password to the popup, and its ProtectedTableCommand
        // event later reports the outcome to GetProtectedCommand. Open tables call it directly
        // with true.
        if (ObjLobbyData.IsPassword) {
          var passwordPage = new PasswordProtectedPanel(ObjLobbyData.Password);
          passwordPage.ProtectedTableCommand += GetProtectedCommand;
          await PopupNavigation.Instance.PushAsync(passwordPage);
        } else
          GetProtectedCommand(true);

      } catch (Exception ex) {
        IsTapped = false;
        vm.IsBusy = false;
        await ModCommon.ClosePopupPage();
        ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [INNER]" + ex.Message.ToString());
      }
    }

    /// <summary>
    /// Receives the password outcome. False undoes the tap state and closes the password popup, and
    /// true moves on to the options popup.
    /// </summary>
    private async Task GetProtectedCommand(bool IsPasswordOK) {
      try {
        if (!IsPasswordOK) {
          IsTapped = false;
          vm.IsBusy = false;
          await ModCommon.ClosePopupPage();
          return;
        }

        vm.IsBusy = true;
        // The popup is built and pushed on the main thread after this method has returned, so this
        // try block does not cover exceptions raised inside the lambda.
        Device.BeginInvokeOnMainThread(async () => {
          var optionsPage = new GameTableOptions(vm, ObjLobbyData);
          // The player's choice hands the table on; a cancel re-arms the list's taps.
          optionsPage.TableOptionSelected += (IsChosen) => { if (IsChosen) GetProtectedCommand(); else IsTapped = false; };
          await PopupNavigation.Instance.PushAsync(optionsPage);
        });
      } catch (Exception ex) {
        IsTapped = false;
        ModCommon.TraceLog("Error Lobby-GetProtectedCommand " + ex.Message.ToString());
      }
    }

    /// <summary>
    /// Returns true when the table may be opened. Example: MaxTableOpenCount 2 with tables "A" and
    /// "B" open gives true for "A", since reopening is not counted, and false for "C", since 2
    /// &gt;= 2. A thrown exception is logged and falls through to true.
    /// </summary>
    public bool SetOpenTableLimit(string TableId) {
      try {
        if (ModCommon.ActiveGameList.ContainsKey(TableId))
          return true;
        else if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
          return false;
      } catch (Exception ex) {
        ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
      }

      return true;
    }

    #endregion

    #region FILTER VIEW SETTING

    /// <summary>
    /// Keeps exactly one game tab selected: each case sets its own flag and "On" image and turns
    /// every other tab off. It then sets LobbyFilters.GameType to that tab's code before calling
    /// the matching LobbyFilters setter.
    /// </summary>
    public void SetGameType(string FilterType) {
      try {
        // An unknown key matches no case, yet LoadLobbydata below still runs.
        switch (FilterType) {
          case "ALL": {
            // Breaking here skips only the state changes. Because the key is not "FILTER", the
            // table list is still reloaded when an already-selected tab is tapped again.
            if (vm.BtnAllSelected) break;

            vm.BtnAllSelected = true;
            vm.BtnTexasSelected = false;
            vm.BtnPLOSelected = false;
            vm.BtnHiLoSelected = false;
            vm.Btn5CardsSelected = false;
            // Clearing the Filter flag lets a later Filter tap get past that case's guard.
            vm.BtnFilterSelected = false;
            vm.Btn6CardsSelected = false;
            vm.Btn7CardsSelected = false;

            vm.ImageAllSource = "GameLobbyBtnAllOn";
            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

            // The code is stored before LobbyFilters.SetGameType is called.
            LobbyFilters.GameType = "AT";
            LobbyFilters.SetGameType();
          }
            break;
          case "TEXAS": {
            if (vm.BtnTexasSelected) break;

            vm.BtnTexasSelected = true;
            vm.BtnAllSelected = false;
            vm.BtnPLOSelected = false;
            vm.BtnHiLoSelected = false;
            vm.Btn5CardsSelected = false;
            vm.BtnFilterSelected = false;
            vm.Btn6CardsSelected = false;
            vm.Btn7CardsSelected = false;

            vm.ImageTexasSource = "GameLobbyBtnTexasOn";
            vm.ImageAllSource = "GameLobbyBtnAllOff";
            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

            LobbyFilters.GameType = "TX";
            LobbyFilters.SetTexasTab();
          }
            break;
          case "PLO": {
            if (vm.BtnPLOSelected) break;

            vm.BtnPLOSelected = true;
            vm.BtnAllSelected = false;
            vm.BtnTexasSelected = false;
            vm.BtnHiLoSelected = false;
            vm.Btn5CardsSelected = false;
            vm.BtnFilterSelected = false;
            vm.Btn6CardsSelected = false;
            vm.Btn7CardsSelected = false;

            vm.ImagePLOSource = "GameLobbyBtnPLOOn";
            vm.ImageAllSource = "GameLobbyBtnAllOff";
            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

            LobbyFilters.GameType = "OH";
            LobbyFilters.SetOmahaTab();
          }
            break;
          case "HILO": {
            if (vm.BtnHiLoSelected) break;

            vm.BtnHiLoSelected = true;
            vm.BtnAllSelected = false;
            vm.BtnTexasSelected = false;
            vm.BtnPLOSelected = false;
            vm.Btn5CardsSelected = false;
            vm.BtnFilterSelected = false;
            vm.Btn6CardsSelected = false;
            vm.Btn7CardsSelected = false;

            vm.ImageHILOSource = "GameLobbyBtnHILOOn";
            vm.ImageAllSource = "GameLobbyBtnAllOff";
            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

            LobbyFilters.GameType = "HILO";
            LobbyFilters.SetOmahaHILOTab();
          }
            break;
          case "5CARD": {
            if (vm.Btn5CardsSelected) break;

            vm.Btn5CardsSelected = true;
            vm.BtnAllSelected = false;
            vm.BtnTexasSelected = false;
            vm.BtnPLOSelected = false;
            vm.BtnHiLoSelected = false;
            vm.BtnFilterSelected = false;
            vm.Btn6CardsSelected = false;
            vm.Btn7CardsSelected = false;

            vm.Image5CardsSource = "GameLobbyBtn5CardsOn";
            vm.ImageAllSource = "GameLobbyBtnAllOff";
            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

            LobbyFilters.GameType = "5CARD";
            LobbyFilters.SetOmaha5CardTab();
          }
            break;
          // The 6- and 7-card cases follow the same pattern, each turning the other off alongside
          // the rest.
          case "6CARD": {
            if (vm.Btn6CardsSelected) break;

            vm.Btn6CardsSelected = true;
            vm.Btn7CardsSelected = false;
            vm.Btn5CardsSelected = false;
            vm.BtnAllSelected = false;
            vm.BtnTexasSelected = false;
            vm.BtnPLOSelected = false;
            vm.BtnHiLoSelected = false;
            vm.BtnFilterSelected = false;

            vm.Image6CardsSource = "GameLobbyBtn6CardsOn";
            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
            vm.ImageAllSource = "GameLobbyBtnAllOff";
            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
            vm.ImageHILOSource = "GameLobbyBtnHILOOff";

            LobbyFilters.GameType = "6CARD";
            LobbyFilters.SetOmaha6CardTab();
          }
            break;
          case "7CARD": {
            if (vm.Btn7CardsSelected) break;

            vm.Btn7CardsSelected = true;
            vm.Btn6CardsSelected = false;
            vm.Btn5CardsSelected = false;
            vm.BtnAllSelected = false;
            vm.BtnTexasSelected = false;
            vm.BtnPLOSelected = false;
            vm.BtnHiLoSelected = false;
            vm.BtnFilterSelected = false;

            vm.Image7CardsSource = "GameLobbyBtn7CardsOn";
            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
            vm.ImageAllSource = "GameLobbyBtnAllOff";
            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
            vm.ImageHILOSource = "GameLobbyBtnHILOOff";

            LobbyFilters.GameType = "7CARD";
            LobbyFilters.SetOmaha7CardTab();
          }
            break;
          // The Filter case changes no game tab flags or images. It only opens the filter panel
          // with its background frame and hides both menus.
          case "FILTER": {
            if (vm.BtnFilterSelected) break;

            vm.BtnFilterSelected = true;
            vm.IsFilterVisible = true;
            vm.IsBGFrameVisible = true;
            vm.IsMenuVisible = false;
            vm.IsIPhoneMenuVisible = false;
          }
            break;
        }

        // Opening the filter panel does not refetch. Every other key, including unknown ones and
        // repeated taps, reloads the list.
        if (FilterType != "FILTER") LoadLobbydata();
      } catch (Exception ex) {
        ModCommon.TraceLog($"Error Lobby-SetGameType {ex.Message} {ex.StackTrace}");
      }
    }

    /// <summary>
    /// Each tab's tap handler forwards a fixed key to SetGameType. The keys must match the case
    /// labels exactly, or only the reload runs.
    /// </summary>
    void OnTabAll_Tapped(object sender, EventArgs e) {
      SetGameType("ALL");
    }

    void OnTabTexas_Tapped(object sender, EventArgs e) {
      SetGameType("TEXAS");
    }

    void OnTabPLO_Tapped(object sender, EventArgs e) {
      SetGameType("PLO");
    }

    void OnTabHILO_Tapped(object sender, EventArgs e) {
      SetGameType("HILO");
    }

    void OnTab5Card_Tapped(object sender, EventArgs e) {
      SetGameType("5CARD");
    }

    void OnTab6Card_Tapped(object sender, EventArgs e) {
      SetGameType("6CARD");
    }

    void OnTab7Card_Tapped(object sender, EventArgs e) {
      SetGameType("7CARD");
    }

    void OnTabFilter_Tapped(object sender, EventArgs e) {
      SetGameType("FILTER");
    }

    /// <summary>
    /// Because the method is async void, callers cannot await it and get control back at the first
    /// await. Errors are handled here, and the busy flag is cleared on both paths.
    /// </summary>
    public async void LoadLobbydata() {
      try {
        vm.IsShowNoDataFoundIcon = false;
        vm.IsBusy = true;
        // The fetched result replaces ObjLobbyTables entirely before SetDataToList rebinds the
        // list from it.
        ObjLobbyTables = await vm.GetLobbyTables();
        SetDataToList();
        vm.IsBusy = false;
      } catch (Exception ex) {
        vm.IsBusy = false;
        ModCommon.TraceLog("Error Lobby-LoadLobbydata " + ex.Message.ToString());
      }
    }
    #endregion

    public void OnBuyInAscDescTap(object sender, EventArgs e) {
      try {
        // The flag holds the direction of the last sort, so each tap flips it before reordering.
        if (!isBuyInAscDscClicked) {
          isBuyInAscDscClicked = true;
          ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
        } else {
          isBuyInAscDscClicked = false;
          ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
        }
        SetDataToList();
      } catch (Exception) {}
    }
  }
}
