/*
 * Connects the controls declared in this page's XAML to its fields, and handles one tap that may
 * send an app-wide message and then closes the popup. __InitComponentRuntime first loads the XAML
 * into this instance and then looks up each named element in the name scope that loading creates,
 * so it must run before any code reads those fields. InviteFriends_Tapped checks IsGameTableOpen
 * to decide whether to publish "ShowTableGameTable" through MessagingCenter, then calls
 * ClosePopupPage. It clears IsTapped whether that work completes or throws.
 */
using System;
using Xamarin.Forms;
using static OBDAVEL.UtilityClasses.ModCommon;

namespace OBDAVEL.Views.GlobalTournaments
{
    public  partial class TournamentGameDetails : Xamarin.Forms.ContentPage, IDisposable
    { 
        /// <summary>
        /// Builds the page's visual tree at runtime and fills each control field in turn. The
        /// fields are only usable after this has run, because every lookup below depends on the
        /// name scope that the first call creates.
        /// </summary>
        private void __InitComponentRuntime() {
            // LoadFromXaml uses the type argument to find the XAML tied to TournamentGameDetails,
            // builds its elements into this page and registers their x:Name values. This call must
            // stay first, because the FindByName calls below search that registration.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::OBDAVEL.Views.GlobalTournaments.TournamentGameDetails));
            // FindByName<T> looks up an x:Name in the page's name scope and casts the match to T.
            // The string has to match the XAML name exactly, character for character. If no
            // element has that name, the lookup yields nothing and the field is left null.
            ImgClosePopup = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgClosePopup");
            lblGameDetail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblGameDetail");
            // The header images come in pairs, such as ImgDetails and ImgDetails1, each pair
            // followed by its label, and there are four such groups: details, entries, table and
            // rewards. A renamed or removed element in the XAML must be changed here too.
            ImgDetails = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgDetails");
            ImgDetails1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgDetails1");
            lblDetailsTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblDetailsTxt");
            ImgEntries = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgEntries");
            ImgEntries1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgEntries1");
            Entrlbl = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Entrlbl");
            ImgTable = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgTable");
            ImgTable1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgTable1");
            Tablelbl = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Tablelbl");
            ImgRewards = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgRewards");
            ImgRewards1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgRewards1");
            RewardsTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "RewardsTxt");
            // DetailsGrid opens the detail block. The fields from Block1 down to BlindBoxview are
            // looked up in the same order as their names, with no nesting reflected in the code.
            DetailsGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "DetailsGrid");
            Block1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Block1");
            // EventTxt and timer are single labels, as are LBlMinRegistration, EndREg and
            // LblTotalSeats below. The entries from BlindUp onward mostly come in pairs named X
            // and XTxt.
            EventTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EventTxt");
            timer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "timer");
            LBlMinRegistration = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LBlMinRegistration");
            EndREg = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EndREg");
            LblTotalSeats = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LblTotalSeats");
            // Each X/XTxt pair is two independent Label lookups, so code that fills one label of a
            // pair does not touch the other.
            BlindUp = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "BlindUp");
            BlindUpTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "BlindUpTxt");
            LReg = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LReg");
            LRegTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LRegTxt");
            CLevel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "CLevel");
            CLevelTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "CLevelTxt");
            Block2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Block2");
            PricePool = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "PricePool");
            PricePoolTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "PricePoolTxt");
            BuyIn = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "BuyIn");
            BuyInTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "BuyInTxt");
            Entries = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Entries");
            EntriesTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EntriesTxt");
            EntryRange = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EntryRange");
            EntryRangeTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EntryRangeTxt");
            StrtChip = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "StrtChip");
            StrtChipTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "StrtChipTxt");
            AvgStack = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AvgStack");
            AvgStackTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AvgStackTxt");
            Ruby = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Ruby");
            RubyTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "RubyTxt");
            RebuyFees = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "RebuyFees");
            RebuyFeesTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "RebuyFeesTxt");
            Addon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Addon");
            AddonTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AddonTxt");
            AddonFees = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AddonFees");
            AddonFeesTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AddonFeesTxt");
            IsBounty = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "IsBounty");
            IsBountyTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "IsBountyTxt");
            IsTwiseRebuy = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "IsTwiseRebuy");
            IsTwiseRebuyTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "IsTwiseRebuyTxt");
            AddOnBonus = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AddOnBonus");
            AddOnBonusTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AddOnBonusTxt");
            // Break, TotalByin, TotalAddon, TotalRebuys, RebuyChips and the lbl-prefixed pairs
            // that follow keep the same X and XTxt naming. The lbl-prefixed pairs keep the
            // lowercase prefix on both halves.
            Break = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Break");
            BreakTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "BreakTxt");
            TotalByin = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TotalByin");
            TotalByinTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TotalByinTxt");
            TotalAddon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TotalAddon");
            TotalAddonTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TotalAddonTxt");
            TotalRebuys = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TotalRebuys");
            TotalRebuysTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TotalRebuysTxt");
            RebuyChips = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "RebuyChips");
            RebuyChipsTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "RebuyChipsTxt");
            lblMaxpertable = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblMaxpertable");
            lblMaxpertableTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblMaxpertableTxt");
            AddonChips = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AddonChips");
            AddonChipsTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "AddonChipsTxt");
            PlacePaid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "PlacePaid");
            PlacePaidTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "PlacePaidTxt");
            lblRebuyThreshold = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblRebuyThreshold");
            lblRebuyThresholdTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblRebuyThresholdTxt");
            lblRebuyEndAfter = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblRebuyEndAfter");
            lblRebuyEndAfterTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblRebuyEndAfterTxt");
            lblReentry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblReentry");
            lblReentryTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblReentryTxt");
            lblRemainPlayer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblRemainPlayer");
            lblRemainPlayerTxt = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblRemainPlayerTxt");
            // NextLevel and LblDescription break the XTxt pattern: their partner labels are named
            // NextLevelText and DescriptionText.
            NextLevel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "NextLevel");
            NextLevelText = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "NextLevelText");
            LblDescription = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LblDescription");
            DescriptionText = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "DescriptionText");
            // IsBountyLbl and BlindStuct are each followed by an Image and a BoxView, so each of
            // these two entries owns three elements rather than two.
            IsBountyLbl = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "IsBountyLbl");
            BountyInfoImg = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "BountyInfoImg");
            // The names BontyBoxview and BlindStuct are spelled this way in the XAML lookup, and
            // the strings must stay as written for the lookups to resolve.
            BontyBoxview = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "BontyBoxview");
            BlindStuct = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "BlindStuct");
            StructImg = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "StructImg");
            BlindBoxview = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "BlindBoxview");
            // EntryGrid, TableGrid and RewardsGrid each follow the same layout: a Grid, a Block
            // image, one or more heading labels, and a ListView.
            EntryGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "EntryGrid");
            Block5 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Block5");
            EntrollMent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EntrollMent");
            // EntryListView, TableListView and RewardListView are the only list controls on the
            // page.
            EntryListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "EntryListView");
            TableGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "TableGrid");
            Block6 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Block6");
            TableTitle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TableTitle");
            TableListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "TableListView");
            // The rewards grid has four heading labels (Ranking, Percentage, Payout and Ticket)
            // before RewardListView, where the entry and table grids have one.
            RewardsGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "RewardsGrid");
            Block7 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Block7");
            Ranking = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Ranking");
            Percentage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Percentage");
            Payout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Payout");
            Ticket = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Ticket");
            RewardListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "RewardListView");
            // ActPageLoder is the page's only ActivityIndicator.
            ActPageLoder = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "ActPageLoder");
            // These two lookups use the project's SubmitImage type instead of a Xamarin.Forms
            // type, so the XAML elements named here must be declared as that type for the cast to
            // succeed.
            ImgInviteFriends = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::OBDAVEL.Views.ActionButton.SubmitImage>(this, "ImgInviteFriends");
            ObserveTableButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::OBDAVEL.Views.ActionButton.SubmitImage>(this, "ObserveTableButton");
        }

        /// <summary>
        /// This is an async void event handler, so nothing can await it and an exception that
        /// escaped it would not reach the code that raised the event. The try/catch keeps every
        /// failure from the body inside the handler.
        /// </summary>
        private async void InviteFriends_Tapped(object sender, EventArgs e) {
            try {
                // The message is sent only while IsGameTableOpen is false. When it is true, the
                // handler goes straight to closing the popup.
                if (!IsGameTableOpen)
                {
                    // MessagingCenter.Send<App, bool> delivers true to every subscriber registered
                    // for sender type App, argument type bool and the exact text
                    // "ShowTableGameTable". A change to this string or to the type arguments has
                    // to be mirrored in the Subscribe call, or the message is silently dropped.
                    // Casting Application.Current to App throws if the running application is not
                    // an App, and the catch below handles that.
                    MessagingCenter.Send<App, bool>((App)Xamarin.Forms.Application.Current, "ShowTableGameTable", true);
                }
                // ClosePopupPage runs on both branches of the check above, after any message has
                // been sent. Subscribers are therefore notified before the popup is closed.
                ClosePopupPage();
                // IsTapped is reset only after the close call returns. If the close throws, the
                // catch block resets it instead.
                IsTapped = false;
            }
            catch (Exception ex)
            {
                // IsTapped is also cleared on failure, so an exception from the send or the close
                // does not leave it true.
                IsTapped = false;
                // The message is prefixed with the page and handler names so the log entry shows
                // where it came from. Only ex.Message is logged, without the stack trace.
                TraceLog("Error TournamentGameDetails-InviteFriends_Tapped " + ex.Message.ToString());
            }
        }
    }
}
