/*
 * Shows another player's profile in a popup at a game table. On appearing it copies the name and
 * ID the caller set into the view model, then loads the stored note colour and mute state from the
 * server. Tapping one of six colours ticks it and saves the note, and a "Y" reply broadcasts the
 * new colour through MessagingCenter. Mute, report and reaction taps call the view model or raise
 * PopupCommand, and closing raises PopupClose before the page leaves the popup stack. Each server
 * call converts PlayerID to an int, so it must be set before the page appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.GameTables;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : PopupPage
    {
        #region Properties
        public dynamic PlayerName;
        public dynamic PlayerID;
        /// <summary>
        /// Cleared in OnDisappearing.
        /// </summary>
        public bool IsPageOpen;

        /// <summary>
        /// The page's one view model: it is the BindingContext and also the single item of the
        /// reaction row.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();

        public event PopupCloseDelegate PopupClose = null;
        public event PopupCommandDelegate PopupCommand = null;
        #endregion

        public ShowOtherProfileData()
        {
            // Set before InitializeComponent so the bindings created there resolve against vm.
            BindingContext = vm;
            InitializeComponent();
            // One row that holds the four reactions.
            EmojiItemList.FlowItemsSource = new List<object> { vm };
        }

        /// <summary>
        /// PlayerName and PlayerID, set by the table before it shows the popup, name the player;
        /// the figures and the note come from the server.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                vm.lblUserName = Convert.ToString(PlayerName);
                vm.lblUserId = Convert.ToString(PlayerID);
                // The name and ID are assigned before this await, so they show even if the request
                // throws or returns null.
                ProfileDataOnTable Data = await vm.GetProfileDataOnTable(Convert.ToInt32(PlayerID));
                if (Data != null)
                {
                    // Colours are 1-based, and a stored value outside 1–6, such as 0, leaves every
                    // tick hidden.
                    ShowNoteColor(Data.NoteColor);
                    chkMutePlayer.IsChecked = Data.IsMuted;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-OnAppearing " + ex.Message.ToString());
            }
        }

        #region Note
        /// <summary>
        /// Each handler passes its colour's 1-based position, which must match the order of
        /// Tick1–Tick6 and of NoteColors.
        /// </summary>
        void FirstTap(object sender, EventArgs args) { SetNoteColor(1); }
        void SecondTap(object sender, EventArgs args) { SetNoteColor(2); }
        void ThirdTap(object sender, EventArgs args) { SetNoteColor(3); }
        void FourthTap(object sender, EventArgs args) { SetNoteColor(4); }
        void FifthTap(object sender, EventArgs args) { SetNoteColor(5); }
        void SixthTap(object sender, EventArgs args) { SetNoteColor(6); }

        /// <summary>
        /// Ticks the colour and saves the note with it; the table gets the player's new colour.
        /// </summary>
        private async void SetNoteColor(int NoteColor)
        {
            try
            {
                // The tick shows before the save, so it stays even when the server refuses; only a
                // "Y" reply reaches the table.
                ShowNoteColor(NoteColor);
                ServerReply Reply = await vm.SavePlayerNote(Convert.ToInt32(PlayerID), NoteColor);
                if (Reply != null && Reply.Status == "Y")
                {
                    // NoteColor - 1 turns the 1-based choice into an array index, so colour 3
                    // sends the hex of NoteColors[2], together with the ID and vm.TagText.
                    MessagingCenter.Send((App)Application.Current, "SetPlayerNoteColor",
                        new string[] { Convert.ToString(PlayerID), GameTablePopupViewModel.NoteColors[NoteColor - 1].ToHex(), vm.TagText });
                }
                // The toast shows whatever the status; a null reply passes a null message.
                CustomToast.ShortMessage(Reply?.Message);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-SetNoteColor " + ex.Message.ToString());
            }
        }

        private void ShowNoteColor(int NoteColor)
        {
            Image[] Ticks = { Tick1, Tick2, Tick3, Tick4, Tick5, Tick6 };
            for (int i = 0; i < Ticks.Length; i++)
                Ticks[i].Opacity = i + 1 == NoteColor ? 1 : 0;
        }
        #endregion

        #region Mute, report, reactions
        private async void CSTCheckBox_OnCheckedChanged(string CheckID, bool IsChecked)
        {
            try
            {
                // The new checked state is sent as is, and if the call fails the box stays as
                // toggled.
                ServerReply Reply = await vm.MutePlayer(Convert.ToInt32(PlayerID), IsChecked);
                CustomToast.ShortMessage(Reply?.Message);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-CSTCheckBox_OnCheckedChanged " + ex.Message.ToString());
            }
        }

        private async void OnReportAbuse(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ServerReply Reply = await vm.ReportPlayer(Convert.ToInt32(PlayerID));
                CustomToast.ShortMessage(Reply?.Message);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-OnReportAbuse " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A reaction (OMG, Heart, Clown, Abuse, named by its placeholder image) is ticked and
        /// handed to the table as {"REACTION", PlayerID, reaction}.
        /// </summary>
        private void OnBtnPlayerEmojiTapped(object sender, EventArgs args)
        {
            try
            {
                // The name comes from the placeholder file with "Reaction_" removed. If the sender
                // or its placeholder has another type, the cast throws and the catch logs it.
                string Reaction = ((FileImageSource)((ExtCachedImage)sender).LoadingPlaceholder).File.Replace("Reaction_", "");
                // At most one image becomes visible, and a name matching none of the four hides
                // them all but is still forwarded.
                vm.ReactionOMGImageyOpacity = Reaction == "OMG" ? 1 : 0;
                vm.ReactionHeartImageOpacity = Reaction == "Heart" ? 1 : 0;
                vm.ReactionClowanImageOpacity = Reaction == "Clown" ? 1 : 0;
                vm.ReactionR17ImageOpacity = Reaction == "Abuse" ? 1 : 0;
                PopupCommand?.Invoke(new string[] { "REACTION", Convert.ToString(PlayerID), Reaction });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-OnBtnPlayerEmojiTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The row holds all four reactions; each takes its own tap.
        /// </summary>
        private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
        #endregion

        #region Close
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                // Removal is attempted only while the page is on the stack, and it is not awaited.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            OnBtnClosePopup(this, EventArgs.Empty);
            // Returning true consumes the back press, so Back closes the page by the same path as
            // the close button.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        #endregion
    }
}
