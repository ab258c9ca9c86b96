/*
 * Shows a popup where the user marks game sounds, toggles a mute-all option and saves the result
 * into SettingsImplementationChanges. When the popup appears, it loads the rows from
 * ProfilePageViewModel and takes the volume and mute state from the stored settings. Each row has
 * two opacities: ImageOpacity2 at 1 means marked and ImageOpacity1 at 1 means unmarked. Mute-all
 * is shown by the RB_MuteImage and RB_MuteImage1 pair, and the handlers read their opacities back
 * as state. Confirming turns this visual state into view model flags, copies them to the settings
 * and closes the popup.
 */
namespace OBDAVEL.Views.Profile
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using OBDAVEL.NativeControls;
    using OBDAVEL.UtilityClasses;
    using OBDAVEL.ViewModels.Profile;
    using OBDAVEL.Views.ActionButton;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Button = Xamarin.Forms.Button;
    using Point = Xamarin.Forms.Point;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Serves as the binding context and holds the sound rows and the flags that
        /// SaveSoundSetting copies into the settings.
        /// </summary>
        private ProfilePageViewModel vm = new ProfilePageViewModel();
        object mulipleClick = new Object();
        /// <summary>
        /// Holds the same list as vm.SoundList and is refreshed whenever the list is reloaded; the
        /// tap and confirm handlers query it for marked rows.
        /// </summary>
        IEnumerable<ProfilePageViewModel.AllSoundType> allSoundType;
        object SelectedSound = null;
        /// <summary>
        /// Nothing here sets this to true; it is cleared when the popup disappears.
        /// </summary>
        public bool IsPageOpen = false;
        static int SliderCount = 0;
        public SoundSettingPopupPage()
        {
            // The binding context is set before the XAML is loaded, so bindings resolve against vm
            // from the start.
            this.BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetSoundList is async void and is not awaited, so the volume and mute lines below
            // run while the list may still be loading.
            GetSoundList();

            try
            {
                vm.lblVolume = SettingsImplementationChanges.MaxVolume;
                vm.IsMuteAll = SettingsImplementationChanges.IsMuteAll;
                // RB_MuteImage at opacity 1 means mute-all is on, and RB_MuteImage1 always gets
                // the opposite value; later handlers depend on this pair.
                if (vm.IsMuteAll == true)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Awaits the view model's load and then hands the resulting list both to the ListView and
        /// to allSoundType. Exceptions are logged, not rethrown.
        /// </summary>
        public async void GetSoundList()
        {
            try
            {
                await vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetSoundList " + ex.Message.ToString());
            }
        }

        #region Sound List And Select

        void SoundItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item, as can arrive from some tap events, is ignored.
                if (e.Item == null)
                    return;
                SoundListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Flips one row between marked and unmarked by swapping its two opacities. It then
        /// switches mute-all off if any row is left marked. TappedItem is dynamic, so a missing
        /// property fails at run time and is caught.
        /// </summary>
        public async void SoundListItemTapped(dynamic TappedItem)
        {
            try
            {
                // If neither opacity is exactly 1, the row is left as it is.
                if (TappedItem.ImageOpacity2 == 1)
                {
                    TappedItem.ImageOpacity2 = 0;
                    TappedItem.ImageOpacity1 = 1;
                }
                else if (TappedItem.ImageOpacity1 == 1)
                {
                    TappedItem.ImageOpacity1 = 0;
                    TappedItem.ImageOpacity2 = 1;
                }
                // Example: mute is on and every row is marked. Tapping BET unmarks it, but the
                // other rows stay marked, so the count is above zero and mute-all is turned off
                // below. If no rows are left marked, the mute state stays unchanged.
                var SelectedSoundIds = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                if (SelectedSoundIds.Count > 0)
                {
                    if (RB_MuteImage.Opacity == 1)
                    {
                        RB_MuteImage.Opacity = 0;
                        RB_MuteImage1.Opacity = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Plays the sound of the row whose image was clicked, taking the ID from the image's
        /// binding context. The lock means only one call can run PlaySound at a time.
        /// </summary>
        public void OnSoundClick(object sender, EventArgs args)
        {
            try
            {
                lock (mulipleClick)
                {
                    var imageButton = (Image)sender;
                    // The binding context is the row object; its SoundID is read dynamically and
                    // passed to PlaySound.
                    dynamic dynamicBtnObject = imageButton.BindingContext;
                    dynamic imgSoundID = dynamicBtnObject.SoundID;
                    PlaySound(imgSoundID);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnSoundClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Switching mute-all on marks every row. Switching it off changes only the mute images and
        /// leaves each row as it is.
        /// </summary>
        public async void OnMuteClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_MuteImage.Opacity == 0)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                    foreach (var z in vm.SoundList)
                    {
                        z.ImageOpacity1 = 0;
                        z.ImageOpacity2 = 1;
                    }
                   
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMuteClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Hands the ID to AnimationCLS.PlayGameSoundEffect; any exception from it is logged.
        /// </summary>
        public void PlaySound(string soundId)
        {
            try
            {
                AnimationCLS.PlayGameSoundEffect(soundId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-PlaySound " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies each vm flag and the volume into SettingsImplementationChanges. Any exception is
        /// swallowed without logging, so a failure partway through leaves only part of the settings
        /// updated.
        /// </summary>
        public void SaveSoundSetting()
        {
            try
            {
                SettingsImplementationChanges.IsTurnEnd = vm.IsTurnEnd;
                SettingsImplementationChanges.IsCardShuffle = vm.IsCardShuffle;
                SettingsImplementationChanges.IsYourTurn = vm.IsYourTurn;
                SettingsImplementationChanges.IsPlayerFold = vm.IsPlayerFold;
                SettingsImplementationChanges.IsPlayerBet = vm.IsPlayerBet;
                SettingsImplementationChanges.IsPlayerCheck = vm.IsPlayerCheck;
                SettingsImplementationChanges.IsPlayerAllIn = vm.IsPlayerAllIn;
                SettingsImplementationChanges.IsMuteAll = vm.IsMuteAll;
                SettingsImplementationChanges.IsPlayerRaise = vm.IsPlayerRaise;
                SettingsImplementationChanges.IsCardDeal = vm.IsCardDeal;
                SettingsImplementationChanges.IsChipMove = vm.IsChipMove;
                SettingsImplementationChanges.MaxVolume = vm.lblVolume;               
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Closes the top popup, if there is one, without saving.
        /// </summary>
        void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        #region Cross button click
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }
        #endregion
        /// <summary>
        /// Confirms the dialog: it works out the flags from the mute images and the marked rows,
        /// saves them, shows a toast and closes the popup.
        /// </summary>
        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                var SelectedSoundIds = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();

                // With mute-all on, every flag is set true, whatever the rows show.
                if (RB_MuteImage.Opacity == 1)
                {
                    vm.IsMuteAll = true;
                    vm.IsTurnEnd = true;
                    vm.IsYourTurn = true;
                    vm.IsPlayerFold = true;
                    vm.IsPlayerBet = true;
                    vm.IsPlayerCheck = true;
                    vm.IsPlayerAllIn = true;
                    vm.IsPlayerRaise = true;
                    vm.IsCardDeal = true;
                    vm.IsChipMove = true;
                    vm.IsCardShuffle = true;                   
                }
                else if (SelectedSoundIds.Count >= 0 && RB_MuteImage.Opacity != 1)
                {
                    // All flags are cleared first, so a sound that is no longer marked ends up
                    // false.
                    vm.IsMuteAll = false;
                    vm.IsTurnEnd = false;
                    vm.IsCardShuffle = false;
                    vm.IsYourTurn = false;
                    vm.IsPlayerFold = false;
                    vm.IsPlayerBet = false;
                    vm.IsPlayerCheck = false;
                    vm.IsPlayerAllIn = false;
                    vm.IsMuteAll = false;
                    vm.IsPlayerRaise = false;
                    vm.IsCardDeal = false;
                    vm.IsChipMove = false;
                    // Example: only BET and FOLD are marked, so IsPlayerBet and IsPlayerFold
                    // become true and the other flags stay false. A marked ID not listed in the
                    // switch changes nothing.
                    foreach (var s in SelectedSoundIds)
                    {
                        switch (s)
                        {
                            case "ENDTURN":
                                vm.IsTurnEnd = true;
                                break;
                            case "CARDSHUFF":
                                vm.IsCardShuffle = true;
                                break;
                            case "YOURTURN":
                                vm.IsYourTurn = true;
                                break;
                            case "POT":
                                vm.IsChipMove = true;
                                break;
                            case "DEALCARD":
                                vm.IsCardDeal = true;
                                break;
                            case "CHECK":
                                vm.IsPlayerCheck= true;
                                break;
                            case "BET":
                                vm.IsPlayerBet = true;
                                break;                        
                            case "RAISE":
                                vm.IsPlayerRaise = true;
                                break;
                            case "FOLD":
                                vm.IsPlayerFold = true;
                                break;
                            case "ALLIN":
                                vm.IsPlayerAllIn = true;
                                break;
                        }
                    }

                }
                // The settings are saved before the popup closes; the toast confirms the save.
                SaveSoundSetting();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSoundSettingSaved"));
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(true);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets the volume to "1" and mute-all on and saves at once, without closing the popup;
        /// the list is then reloaded from the saved settings, so every row shows marked. The sound
        /// flags are saved as vm holds them at this moment.
        /// </summary>
        public async void OnReset(object sender, EventArgs args)
        {
            try
            {
                vm.lblVolume = "1";
                vm.IsMuteAll = true;
                SaveSoundSetting();
                await vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
                RB_MuteImage.Opacity = 1;
                RB_MuteImage1.Opacity = 0;
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSoundSettingSet"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-OnReset " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears IsPageOpen when the popup leaves the screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// Returning false marks the back press as not handled, so the default back handling
        /// proceeds.
        /// </summary>
        protected override bool OnBackButtonPressed()
        { 
            return false;
        }
    }
}
