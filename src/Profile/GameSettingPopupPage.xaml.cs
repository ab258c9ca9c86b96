/*
 * Lets the user pick pre-flop and post-flop bet presets. On appearing it copies both presets from
 * settings into local strings, labels and the two slides, and hides both slides. Tapping a row
 * toggles its slide and hides the other. A pick changes only the local string and label. The save
 * touch writes both to settings and closes, while closing any other way discards the picks.
 */
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    /// <summary>
    /// Game settings: the pre-flop and post-flop bet presets, each picked on its slide.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;
        /// <summary>
        /// Working copies of the presets; the settings are untouched until Handle_TouchCompleted.
        /// </summary>
        string StrPreFlop, StrPostFlop;

        public GameSettingPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            StrPreFlop = SettingsImplementationChanges.PreFlopPreset;
            StrPostFlop = SettingsImplementationChanges.PostFlopPreset;
            lblPreFlopValue.Text = StrPreFlop;
            lblPostFlopValue.Text = StrPostFlop;
            // Each slide is told the current preset so its own selection matches.
            PreFlopSLide.UpdatePreflop(StrPreFlop);
            PostFlopSLide.UpdatePostflop(StrPostFlop);
            PreFlopSLide.IsVisible = false;
            PostFlopSLide.IsVisible = false;
        }

        #region Slides
        private void OnPreFlopTap(object sender, EventArgs args)
        {
            // Toggles this slide and closes the other, so at most one slide is open.
            PreFlopSLide.IsVisible = !PreFlopSLide.IsVisible;
            PostFlopSLide.IsVisible = false;
        }

        private void OnPostFlopTap(object sender, EventArgs args)
        {
            PostFlopSLide.IsVisible = !PostFlopSLide.IsVisible;
            PreFlopSLide.IsVisible = false;
        }

        private void PreFlopCommand(string StrPreset)
        {
            // Takes the preset picked on the pre-flop slide, shows it and closes the slide;
            // nothing is stored yet.
            StrPreFlop = StrPreset;
            lblPreFlopValue.Text = StrPreset;
            PreFlopSLide.IsVisible = false;
        }

        private void PostFlopCommand(string StrPreset)
        {
            StrPostFlop = StrPreset;
            lblPostFlopValue.Text = StrPreset;
            PostFlopSLide.IsVisible = false;
        }
        #endregion

        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Both presets are written, even when only one was changed.
                SettingsImplementationChanges.PreFlopPreset = StrPreFlop;
                SettingsImplementationChanges.PostFlopPreset = StrPostFlop;
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgGameSettingSaved"));
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameSetting-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        #region Close Popup
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared here; nothing in this class sets it to true.
            IsPageOpen = false;
        }
        #endregion
    }
}
