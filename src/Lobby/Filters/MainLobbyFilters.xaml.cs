using System;
using System.Collections.Generic;
using System.Linq;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.GameTables.SubViews;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Lobby.Filters
{
    /// <summary>
    /// The cash lobby's filter panel: the stakes and table sizes ticked wait in LobbyFilters until
    /// the lobby applies them; Reset clears them and raises ItemClicked_Reset.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainLobbyFilters : ContentView
    {
        public event EventHandler ItemClicked_Reset;

        public MainLobbyFilters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CheckID is "STAKES|LOW", "SEATS|6", ...: the list it goes in, then the value.
        /// </summary>
        private void OnFilterChecked(string CheckID, bool IsChecked)
        {
            try
            {
                string[] Filter = CheckID.Split('|');
                List<string> Selected = Filter[0] == "STAKES" ? LobbyFilters.Sel_Stakes : LobbyFilters.Sel_TableSize;
                Selected.Remove(Filter[1]);
                if (IsChecked)
                    Selected.Add(Filter[1]);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilters-OnFilterChecked " + ex.Message.ToString());
            }
        }

        private void OnBtnReset(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                foreach (CSTCheckBox Box in FilterPanel.Children.OfType<CSTCheckBox>())
                    Box.IsChecked = false;
                LobbyFilters.ResetFilters();
                ItemClicked_Reset?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilters-OnBtnReset " + ex.Message.ToString());
            }
        }
    }
}
