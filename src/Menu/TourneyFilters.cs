/*
 * Turns the Choices table into one checkbox and one translated label per row. Each box starts from
 * whether TournamentFilters.Ticked already holds its choice, and every change is passed to
 * TournamentFilters.Tick. Reset unticks the boxes through that same path, then calls
 * TournamentFilters.ResetFilters, and raises ItemClicked_Reset only after ResetFilters has
 * returned.
 */
using System;
using System.Collections.Generic;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;

namespace OBDAVEL.Views.Menu
{
    /// <summary>
    /// The tournament lobby's filter panel. Each box ticks a choice of TournamentFilters, which the
    /// lobby applies when it closes the panel; Reset clears every choice and raises
    /// ItemClicked_Reset.
    /// </summary>
    public class TourneyFilters : ContentView
    {
        public event EventHandler ItemClicked_Reset;
        /// <summary>
        /// Holds the boxes in Choices order; Reset walks this list, since the boxes are otherwise
        /// reachable only through the layout tree.
        /// </summary>
        private readonly List<CheckBox> Boxes = new List<CheckBox>();

        // The choice each box ticks, and the key of its text.
        private static readonly string[,] Choices =
        {
            { "SPEED:REGULAR", "lblRegular" }, { "SPEED:TURBO", "lblTurbo" }, { "SPEED:FAST", "lblFast" },
            { "LIMIT:NL", "lblNoLimit" }, { "LIMIT:PL", "lblPotLimit" },
            { "TYPE:FREEROLL", "lblFreeroll" }, { "TYPE:BOUNTY", "IsBountyLbl" }, { "TYPE:REBUY", "lblRebuys" },
            { "STATUS:REGISTERING", "lblRegistering" }, { "STATUS:RUNNING", "lblRunning" }, { "STATUS:COMPLETED", "lblCompleted" },
            { "PVT", "lblPrivate" }, { "LR", "lblLateReg" }, { "HE", "lblHideEmpty" }, { "HF", "lblHideFull" }
        };

        public TourneyFilters()
        {
            var Panel = new StackLayout { BackgroundColor = Color.FromHex("#1F1F1F"), Padding = new Thickness(10), Spacing = 2 };
            for (int i = 0; i < Choices.GetLength(0); i++)
            {
                string Choice = Choices[i, 0];
                // Named after the choice without its group: ChkTURBO, ChkPVT...
                var Box = new CheckBox { StyleId = "Chk" + Choice.Substring(Choice.IndexOf(':') + 1), Color = Color.White, IsChecked = TournamentFilters.Ticked.Contains(Choice) };
                // Choice is a per-iteration local, so each handler passes its own row's choice.
                Box.CheckedChanged += (sender, e) => TournamentFilters.Tick(Choice, e.Value);
                Boxes.Add(Box);
                // The label text is translated once here from the key in column 1 and is not
                // bound, so it keeps the language in use at construction.
                var Text = new Label { Text = App.translateExtension.TranslateTextValue(Choices[i, 1]), TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center };
                Panel.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Box, Text } });
            }
            var BtnReset = new Button { StyleId = "BtnFilterReset", Text = App.translateExtension.TranslateTextValue("lblReset") };
            BtnReset.Clicked += OnReset_Clicked;
            Panel.Children.Add(BtnReset);
            Content = new ScrollView { Content = Panel };
        }

        private void OnReset_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each box that was ticked raises CheckedChanged and so calls Tick(choice, false);
                // boxes that are already clear raise nothing.
                foreach (CheckBox Box in Boxes)
                    Box.IsChecked = false;
                TournamentFilters.ResetFilters();
                ItemClicked_Reset?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyFilters-OnReset_Clicked " + ex.Message.ToString());
            }
        }
    }
}
