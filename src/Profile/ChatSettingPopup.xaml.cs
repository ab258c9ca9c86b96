/*
 * Shows the stored chat colours, font size and emoticon choice in a view model when the popup
 * appears, and changes them through slide-out pickers. It writes them back to the settings store
 * only when the save touch completes. Colour pickers report through ColorCommand events wired in
 * the constructor, and every pick closes all slides. The emoticon choice is not held in vm but as
 * the opacity of the Check image, which both loading and saving read as the flag. Reset writes
 * fixed defaults straight to the settings and reloads, so a reset is stored at once without the
 * save button.
 */
using System;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Profile;
using OBDAVEL.Views.ActionButton;
using OBDAVEL.Views.Menu;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    /// <summary>
    /// Chat settings: dealer, player and winning-text colours, chat font size and emoticons.
    /// The choices live in vm until Save writes them to the settings.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Classlevel Variables Declartion
        /// <summary>
        /// Cleared in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Per-popup view model used as the binding context; choices held here are not stored until
        /// SaveChatSetting runs.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        private Label lblchatheader, lblDealerchat, lblPlayerchat, lblWinText, lblfontsize, lblDisableEmo;
        private Image ImgClosePopup, Uncheck, Check, ImgFooterBG;
        private RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView DealerChatPicker, PlayerChatPicker, WinningTextPicker, FontSizePicker;
        private DealerColorPicker ColorPickerSlide1;
        private PlayerColorPicker ColorPickerSlide2;
        private WinningTextColorPicker ColorPickerSlide3;
        private FontSizeSlide FontSizeSLide;
        private SubmitImage LblBack, lblSaveButton;
        #endregion

        public ChatSettingPopup()
        {
            // Set before InitializeComponent so the XAML bindings resolve against vm from the
            // moment they are created.
            BindingContext = vm;
            InitializeComponent();
            // Each picker hands back the chosen colour; the handler stores it in vm and closes
            // every slide, so a pick always collapses the open picker.
            ColorPickerSlide1.ColorCommand += (ObjColor) => { vm.SelectedDealerColor = ObjColor; HideAllSlides(null, null); };
            ColorPickerSlide2.ColorCommand += (ObjColor) => { vm.SelectedPlayerColor = ObjColor; HideAllSlides(null, null); };
            ColorPickerSlide3.ColorCommand += (ObjColor) => { vm.SelectedWinningTextColor = ObjColor; HideAllSlides(null, null); };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads on every appearing, so unsaved picks from an earlier showing of the same
            // instance are thrown away.
            LoadChatSetting();
        }

        /// <summary>
        /// Shows the saved choices, with every slide closed.
        /// </summary>
        private void LoadChatSetting()
        {
            // Any exception is only logged, and the steps after it, including hiding the slides,
            // are then skipped.
            try
            {
                vm.SelectedDealerColor = Color.FromHex(SettingsImplementationChanges.DealerChatColor);
                vm.SelectedPlayerColor = Color.FromHex(SettingsImplementationChanges.PlayerChatColor);
                vm.SelectedWinningTextColor = Color.FromHex(SettingsImplementationChanges.WinningTextColor);
                vm.ChatFontSizeText = SettingsImplementationChanges.ChatFontSize;
                // Gives the font slide the current size so its own selection matches the label.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
                // Opacity 1 means emoticons are disabled; until a save, this opacity is the only
                // place the flag is kept.
                Check.Opacity = SettingsImplementationChanges.IsDisableEmoticons ? 1 : 0;
                HideAllSlides(null, null);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSetting-LoadChatSetting " + ex.Message.ToString());
            }
        }

        #region Slides
        /// <summary>
        /// Has the event-handler signature so XAML can wire it, while code calls it with nulls.
        /// </summary>
        private void HideAllSlides(object sender, EventArgs args)
        {
            ColorPickerSlide1.IsVisible = false;
            ColorPickerSlide2.IsVisible = false;
            ColorPickerSlide3.IsVisible = false;
            FontSizeSLide.IsVisible = false;
        }

        /// <summary>
        /// Opens one slide and closes the others; a second tap on its picker closes it.
        /// </summary>
        private void ShowSlide(View ObjSlide)
        {
            // Visibility is read before everything is hidden; otherwise the slide would always
            // read as hidden and a second tap could not close it. For example, if the slide is
            // open, IsShow is false, all slides hide, and it stays hidden.
            bool IsShow = !ObjSlide.IsVisible;
            HideAllSlides(null, null);
            ObjSlide.IsVisible = IsShow;
        }

        private void OnDealerChatPicker(object sender, EventArgs args)
        {
            ShowSlide(ColorPickerSlide1);
        }

        private void OnPlayerChatPicker(object sender, EventArgs args)
        {
            ShowSlide(ColorPickerSlide2);
        }

        private void OnWinningTextPicker(object sender, EventArgs args)
        {
            ShowSlide(ColorPickerSlide3);
        }

        private void OnFontSizePicker(object sender, EventArgs args)
        {
            ShowSlide(FontSizeSLide);
        }

        /// <summary>
        /// Stores the size picked on the font slide and closes all slides; nothing is written to
        /// settings yet.
        /// </summary>
        private void FontSizeCommand(string StrSize)
        {
            vm.ChatFontSizeText = StrSize;
            HideAllSlides(null, null);
        }

        private void OnDisableEmo(object sender, EventArgs args)
        {
            // Flips between 0 and 1; any opacity other than 1 becomes 1.
            Check.Opacity = Check.Opacity == 1 ? 0 : 1;
        }
        #endregion

        #region Save And Reset
        /// <summary>
        /// Turns the colours back into hex strings. Emoticons count as disabled only when Check
        /// opacity is exactly 1.
        /// </summary>
        public void SaveChatSetting()
        {
            SettingsImplementationChanges.DealerChatColor = vm.SelectedDealerColor.ToHex();
            SettingsImplementationChanges.PlayerChatColor = vm.SelectedPlayerColor.ToHex();
            SettingsImplementationChanges.WinningTextColor = vm.SelectedWinningTextColor.ToHex();
            SettingsImplementationChanges.ChatFontSize = vm.ChatFontSizeText;
            SettingsImplementationChanges.IsDisableEmoticons = Check.Opacity == 1;
        }

        private void ResetSetting(object sender, EventArgs args)
        {
            try
            {
                // Defaults go straight to the settings store, so a reset is stored even if the
                // popup is then closed without saving.
                SettingsImplementationChanges.DealerChatColor = "#FFD700";
                SettingsImplementationChanges.PlayerChatColor = "#FFFFFF";
                SettingsImplementationChanges.WinningTextColor = "#00FF00";
                SettingsImplementationChanges.ChatFontSize = "Medium";
                SettingsImplementationChanges.IsDisableEmoticons = false;
                // Reloads so vm, the font slide and the check image all show the defaults just
                // written.
                LoadChatSetting();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChatSettingReset"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSetting-ResetSetting " + ex.Message.ToString());
            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Saves before closing; if saving throws, the error is logged and the popup stays
                // open.
                SaveChatSetting();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChatSettingSaved"));
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSetting-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }
        #endregion

        #region Close Popup
        /// <summary>
        /// Closes without saving; picks in vm are dropped and replaced from settings on the next
        /// appearing.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            // Pops only when a popup is on the stack. PopAsync is not awaited, so this returns
            // before the close animation ends.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        #endregion
    }
}
