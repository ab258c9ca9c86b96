/*
 * A popup page that lists a tournament's blind structure. The constructor gives a view model the
 * tournament ID and binds it. The list is filled each time the page appears and again whenever the
 * view model raises its update event.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OBDAVEL.ViewModels.Tournament;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;

namespace OBDAVEL.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentBStructure : PopupPage
    {
        TournamentViewModel tvm;
        TourneyTablesBlindStructure blindStructure;
        public bool IsPageOpen = false;
        public TournamentBStructure(dynamic TourID)
        {
            tvm = new TournamentViewModel(0);
            tvm.TourID = TourID;
            BindingContext = tvm;
            InitializeComponent();
            // Each update event from the view model reloads the list.
            tvm.UpdateBStructList += () =>
            {
                BindDataToBlindListView();
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindDataToBlindListView();
        }

        /// <summary>
        /// Being async void, its failures cannot reach a caller, so they are caught and logged
        /// here.
        /// </summary>
        public async void BindDataToBlindListView()
        {
            try
            {
                blindStructure = await tvm.BindDataToBlindListView();
                BlindstructListView.ItemsSource = blindStructure;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentBStructure-BindDataToBlindListView " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Pops only when a popup is on the stack, so a tap with an empty stack does nothing.
            // The pop is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled here, so the default handling
            // applies.
            return false;
        }
    }
}
