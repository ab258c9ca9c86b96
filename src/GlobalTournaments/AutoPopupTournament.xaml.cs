/*
 * Shows a popup of the running tournaments held in ModCommon.RunningTourneyList, lets the player
 * tick several, and joins the ticked ones. OnAppearing binds the shared list to ActiveTourneyList,
 * taps flip each item's IsTourneyChecked flag and tick image, and the join handler later reads
 * those flags from the same shared list. Joining checks the selection count against the open-table
 * limit, closes the popup, requests the loading page and asks the view model for each tournament's
 * data. When the page disappears, the shared list is emptied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.CommanPages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPopupTournament : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;
        /// <summary>
        /// View model whose GetRunningTourneyData is called once for each selected tournament id on
        /// join.
        /// </summary>
        private CommonPagesViewModel vm = new CommonPagesViewModel();
        public AutoPopupTournament()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The list is rebound on every appearance because OnDisappearing clears it.
                // Binding the shared list itself means the join handler reads the same objects the
                // taps change.
                BindRunningTourneyList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-OnAppearing " + ex.Message.ToString());
            }
        }

        public void BindRunningTourneyList()
        {
            try
            {
                ActiveTourneyList.ItemsSource = ModCommon.RunningTourneyList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-BindRunningTourneyList " + ex.Message.ToString());
            }
        }

        async private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // Items are accessed dynamically, so a bound item lacking IsTourneyChecked or
                    // TournamentCheckBoxImage throws at run time and the error is only logged.
                    dynamic selectedItem = e.Item;
                    // Each tap flips the selection, and the image name switches between the
                    // tick-on and tick-off resources to match the flag.
                    if (selectedItem.IsTourneyChecked)
                    {
                        selectedItem.IsTourneyChecked = false;
                        selectedItem.TournamentCheckBoxImage = "Tourney_TickOff";
                    }
                    else
                    {
                        selectedItem.IsTourneyChecked = true;
                        selectedItem.TournamentCheckBoxImage = "Tourney_TickOn";
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnCancelClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private async void OnBtnJoinClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The selection is read from the shared list rather than the view, so only flags
                // set by Handle_ItemTapped count.
                List<string> selectedTourneyIds = ModCommon.RunningTourneyList.Where(m => m.IsTourneyChecked == true).Select(m => m.TournamentId).ToList();
                if (selectedTourneyIds.Count > 0)
                {
                    // The whole selection is checked at once. With a limit of 3 and two games
                    // already active, picking two tournaments refuses both rather than joining
                    // one.
                    if (SetOpenTableLimit(selectedTourneyIds.Count))
                    {
                        ClosePopup();
                        // The popup is closed and the loading page requested before the
                        // per-tournament data calls start.
                        MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "AddGameLoadingPage");
                        for (int i = 0; i < selectedTourneyIds.Count; i++)
                        {
                            vm.GetRunningTourneyData(selectedTourneyIds[i].ToString());
                        }
                        // A modal page still on the stack is popped after the data requests are
                        // issued.
                        if (Navigation.ModalStack.Count > 0)
                            await Navigation.PopModalAsync();
                    }
                    else
                    {
                        // Spanish text is used when the app language is "es", otherwise English,
                        // with the current limit inserted in either.
                        CustomToast.LongMessage(SettingsImplementationChanges.Lang == "es" ? "¡¡¡Puedes jugar " + ModCommon.MaxTableOpenCount.ToString() + " mesas a la vez!!!" : "You can play " + ModCommon.MaxTableOpenCount.ToString() + " tables at a time!!!");
                    }
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSelectTourToJoin"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnBtnJoinClick " + ex.Message.ToString());
            }
        }

        public bool SetOpenTableLimit(int tableCount)
        {
            try
            {
                // Joining is allowed while the new total stays within the maximum: with
                // MaxTableOpenCount 3, one active game plus two selections make 3 and are allowed.
                if ((ModCommon.ActiveGameList.Count + tableCount) > ModCommon.MaxTableOpenCount)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
            }
            // Reached only if the limit check throws; the error is logged and the join is allowed.
            return true;
        }

        public void ClosePopup()
        {
            try
            {
                // The stack check means closing a page that is no longer on the popup stack does
                // nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament ClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Emptying the shared list also empties the bound list view and drops any ticked
                // selections.
                ModCommon.RunningTourneyList.Clear();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
