/*
 * Offers English and Spanish, marking the entry that matches the current language each time the
 * popup appears. Tapping an entry stores its code in SettingsImplementationChanges.Lang and at
 * once translates the popup's own header and back button again, since those texts were produced
 * under the previous language.
 */
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.Menu;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    /// <summary>
    /// The languages the app's texts come in; a pick switches SettingsImplementationChanges.Lang,
    /// so every text translated from then on is in that language.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;

        /// <summary>
        /// OpenFrom names the opener ("Settings"); the choice is the same from anywhere.
        /// </summary>
        public LanguagePopup(string OpenFrom)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The list is rebuilt on every appearance, so IsSelected follows the language stored
            // at that moment; if Lang is neither "en" nor "es", no entry is marked.
            LanguageMenu.ItemDataSource = new List<ItemDataSource>
            {
                new ItemDataSource { DisplayString = "English", Value = "en", IsSelected = SettingsImplementationChanges.Lang == "en" },
                new ItemDataSource { DisplayString = "Español", Value = "es", IsSelected = SettingsImplementationChanges.Lang == "es" }
            };
            LanguageMenu.BindingContext = LanguageMenu.ItemDataSource;
        }

        private void OnLanguageClicked(object sender, EventArgs e)
        {
            try
            {
                // This expects the event to come from an item tap; any other EventArgs throws
                // InvalidCastException here, which the catch logs, and the language stays
                // unchanged.
                ItemDataSource ObjItem = (ItemDataSource)((ItemTappedEventArgs)e).Item;
                SettingsImplementationChanges.Lang = ObjItem.Value;
                lblLanguageHdr.Text = App.translateExtension.TranslateTextValue("lblSetLanguage");
                LblBack.LabelText = App.translateExtension.TranslateTextValue("LblBack");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LanguagePopup-OnLanguageClicked " + ex.Message.ToString());
            }
        }

        #region Close Popup
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            // Same guard as the general settings popup: the pop happens only while the popup stack
            // is non-empty.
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
