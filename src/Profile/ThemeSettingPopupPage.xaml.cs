/*
 * Shows a popup where the user picks a game table, a face-card deck and a card-back design from
 * three flow lists, and saves those picks to shared settings. Each time it appears, it has its own
 * ProfilePageViewModel build the three lists and binds them to the list views. A tap moves the
 * single highlight (ImageOpacity2) to the tapped item and records its name in the view model.
 * Nothing is stored until a save or reset writes the names into SettingsImplementationChanges and
 * broadcasts "ChangeTableTheme".
 */
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : PopupPage
    {
        /// <summary>
        /// Public flag that this page only ever clears, when the popup disappears.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Each popup instance builds its own view model, so selections held here start fresh for
        /// every new page object.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        #region Screen Load Event
        public ThemeSettingPopupPage()
        {
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against vm as soon as the view tree is built.
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The three loaders are async void and are not awaited. They start one after another
            // but may finish in any order, and each binds only its own list.
            GetTableList();
            GetFaceCardList();
            GetBackCardList();
        }

        public async void GetBackCardList()
        {
            try
            {
                await vm.ShowBackCardList();
                // The list is assigned after the await so the view gets the collection the view
                // model holds once loading ends.
                this.BackCardItemList.FlowItemsSource = vm.BackCardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetBackCardList " + ex.Message);
            }
        }

        public async void GetFaceCardList()
        {
            try
            {
                await vm.ShowFaceCardList();
                this.FaceCardItemList.FlowItemsSource = vm.CardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetFaceCardList " + ex.Message);
            }
        }

        public async void GetTableList()
        {
            try
            {
                await vm.ShowTableList();
                this.TableItemList.FlowItemsSource = vm.TableList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetTableList " + ex.Message);
            }
        }
        #endregion

        #region Item tap Event
        private void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item means there is nothing to select, so the current highlight and
                // selection stay unchanged.
                if (e.Item == null)
                    return;

                // The item is passed on as dynamic. The handler then reads ImageOpacity2 and a
                // name property by member name at run time.
                TableItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }

        private void FaceCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                // Face-card taps go through the same path as table taps, but against vm.CardList
                // and the CardName property.
                FaceItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }

        private void BackCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                BackItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }

        private void BackItemTapped(dynamic TappedItem)
        {
            try
            {
                // Clearing every item first keeps at most one item highlighted. For example, with
                // three backs where the first was lit, tapping the second gives opacities 0, 1, 0.
                foreach (var item in vm.BackCardList)
                {
                    item.ImageOpacity2 = 0;
                }

                TappedItem.ImageOpacity2 = 1;
                // TappedItem is dynamic, so a missing BackCardName fails only at run time. That error
                // is caught and logged below, after the highlight has already moved.
                vm.SelectedBackCard = TappedItem.BackCardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
            }
        }

        private void FaceItemTapped(dynamic TappedItem)
        {
            try
            {
                foreach (var item in vm.CardList)
                {
                    item.ImageOpacity2 = 0;
                }

                TappedItem.ImageOpacity2 = 1;
                // Only the view model changes here. The stored CARDDECK setting keeps its old
                // value until SaveThemeSetting runs.
                vm.SelectedFaceCard = TappedItem.CardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-FaceItemTapped " + ex.Message);
            }
        }

        private void TableItemTapped(dynamic TappedItem)
        {
            try
            {
                foreach (var item in vm.TableList)
                {
                    item.ImageOpacity2 = 0;
                }

                TappedItem.ImageOpacity2 = 1;
                // TableName becomes the pending table choice that SaveThemeSetting later copies
                // into TABLENAME.
                vm.SelectedTable = TappedItem.TableName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme setting-TableItemTapped " + ex.Message);
            }
        }
        #endregion

        #region Button Click Events
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Cancel just closes the popup. Any taps made since the last save stay only in this
            // page's view model and are lost with it.
            ClosePopup();
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // SaveThemeSetting catches and logs its own errors, so the toast and the close
                // that follow still run.
                SaveThemeSetting();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTheameSave"));
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-Handle_TouchCompleted " + ex.Message);
            }
        }

        public void SaveThemeSetting()
        {
            try
            {
                // All three pending names are copied together. Saving therefore commits every
                // list's current pick, not just the one that changed.
                SettingsImplementationChanges.TABLENAME = vm.SelectedTable;
                SettingsImplementationChanges.CARDDECK = vm.SelectedFaceCard;
                SettingsImplementationChanges.BACKCARDNAME = vm.SelectedBackCard;

                // The settings are assigned before SetFaceCard and the message, so code reacting
                // to either one reads the new names.
                ModCommon.SetFaceCard();
                // The current App is the sender, so subscribers to "ChangeTableTheme" on the App
                // type receive it.
                MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "ChangeTableTheme");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-SaveThemeSetting " + ex.Message);
            }
        }
        #endregion

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        #region Close Popup

        public void ClosePopup()
        {
            try
            {
                // The pop is only attempted when some popup is on the stack. PopAsync is not
                // awaited, so this returns before the popup has finished closing.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-ClosePopup " + ex.Message);
            }
        }

        public async void OnTableResetClick(object sender, EventArgs args)
        {
            try
            {
                string DefaultTable = "GameTable1";
                // The default is written to both the setting and the view model. SaveThemeSetting
                // then rewrites TABLENAME from vm and also stores the pending face-card and
                // back-card picks.
                SettingsImplementationChanges.TABLENAME = DefaultTable;
                vm.SelectedTable = DefaultTable;
                SaveThemeSetting();
                // The list is rebuilt after saving so its highlight can reflect the default table
                // instead of the item tapped earlier.
                await vm.ShowTableList();
                this.TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTableSettingReset"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnTableResetClick " + ex.Message);
            }
        }

        public async void OnFaceCardResetClick(object sender, EventArgs args)
        {
            try
            {
                string DefaultFaceCard = "facecards1";
                // This resets only the deck. The table and back picks currently in vm are still
                // saved by the call below.
                SettingsImplementationChanges.CARDDECK = DefaultFaceCard;
                vm.SelectedFaceCard = DefaultFaceCard;
                SaveThemeSetting();
                await vm.ShowFaceCardList();
                this.FaceCardItemList.FlowItemsSource = vm.CardList;
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgFaceSettingReset"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnFaceCardResetClick " + ex.Message);
            }
        }

        public async void OnBackCardResetClick(object sender, EventArgs args)
        {
            try
            {
                string DefaultBackCard = "backcard1";
                // This resets only the card back. The pending table and face-card names in vm are
                // persisted along with it.
                SettingsImplementationChanges.BACKCARDNAME = DefaultBackCard;
                vm.SelectedBackCard = DefaultBackCard;
                SaveThemeSetting();
                await vm.ShowBackCardList();
                this.BackCardItemList.FlowItemsSource = vm.BackCardList;
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgBackCardSettingReset"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnBackCardResetClick " + ex.Message);
            }
        }

        public void OnResetTapClick(object sender, EventArgs args)
        {
            // Wraps the parameterless reset so it can be used as an event handler.
            OnResetClick();
        }

        public async void OnResetClick()
        {
            try
            {
                // All three defaults match the single-list reset handlers, so a full reset leaves
                // the same state as running each of them.
                SettingsImplementationChanges.TABLENAME = "GameTable1";
                vm.SelectedTable = "GameTable1";
                SettingsImplementationChanges.CARDDECK = "facecards1";
                vm.SelectedFaceCard = "facecards1";
                SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                vm.SelectedBackCard = "backcard1";
                // One save commits all three defaults before any list is rebuilt. A failure while
                // rebuilding therefore leaves the settings already reset.
                SaveThemeSetting();
                // The lists reload one at a time, back, face and then table, each awaited before
                // the next starts.
                await vm.ShowBackCardList();
                this.BackCardItemList.FlowItemsSource = vm.BackCardList;
                await vm.ShowFaceCardList();
                this.FaceCardItemList.FlowItemsSource = vm.CardList;
                await vm.ShowTableList();
                this.TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTheameSettingReset"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-OnResetClick " + ex.Message);
            }
        }

        #endregion

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag is cleared on every disappearance, including the closes made by save,
            // cancel and the close button.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled by this page.
            return false;
        }
    }
}
