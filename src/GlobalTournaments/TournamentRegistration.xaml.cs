/*
 * Shows a popup where the player registers for one tournament and pays with cash, tournament
 * chips, VIP points or a ticket. OnAppearing copies the public tournamentInfo into the bound view
 * model and starts the registration-status and ticket fetches without awaiting them. It then
 * enables each pay option the player's balances allow. The selected option is the pair whose "2"
 * button has opacity 1; SetTab writes that state and CheckRegistrationType reads it back into
 * TournamentType. OnOK turns TournamentType and the fetched status into a tab-separated
 * REGISTERPLAYER command, sends it with CREDITINFO over the shared socket client, raises
 * TournyRegisterCommand and pops the popup.
 */
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Tournament;
using OBDAVEL.Views.Cashier;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentRegistration : PopupPage
    {
        /// <summary>
        /// Created with 0 in the constructor and used as the BindingContext, so XAML bindings such
        /// as TicketName and RegisterTicketNote show whatever the handlers below write into it.
        /// </summary>
        TournamentViewModel tvm;
        /// <summary>
        /// Must be set by the caller before the popup appears, because OnAppearing and
        /// SetRegistrationList read it directly; if it is null, an exception is logged and the
        /// popup stays unfilled.
        /// </summary>
        public TournamentInfo tournamentInfo;
        /// <summary>
        /// Holds one of "R", "TC", "VP" or "TK". SetTab and CheckRegistrationType set it, and OnOK
        /// branches on it. It is null until one of them runs.
        /// </summary>
        private string TournamentType;
        /// <summary>
        /// Cleared in OnDisappearing, so a holder of this popup can read it to learn that the popup
        /// has gone.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// Set only by GetTourTicketList after its await returns. OnAppearing calls
        /// SetRegistrationList before GetTourTicketList, so on a first appearance
        /// SetRegistrationList sees false and writes the no-ticket text, which the fetch later
        /// overwrites.
        /// </summary>
        private bool IsTicketExists;
        /// <summary>
        /// Turns a double into a display string with App.CustCultureInfo; callers cast the object
        /// it returns to string.
        /// </summary>
        private CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        /// <summary>
        /// The view model is set as BindingContext before InitializeComponent, so bindings resolve
        /// against it as soon as the XAML loads.
        /// </summary>
        public TournamentRegistration()
        {
            tvm = new TournamentViewModel(0);
            this.BindingContext = tvm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // If any step fails, such as a null tournamentInfo, a non-numeric id or a BuyIn
            // without a dash, the exception is logged and every later step in this block is
            // skipped.
            try
            {
                tvm.GenericTicket = tournamentInfo.GenericTicket;
                tvm.SpecificTicket = tournamentInfo.SpecificTicket;
                // Convert.ToInt32 throws on a non-numeric id, which lands in the catch below.
                tvm.TourID = Convert.ToInt32(tournamentInfo.Tournamentid);
                // BuyIn is "FREEROLL" or at least two dash-separated numbers. The shown buy-in is
                // their sum, so "10-1" becomes 11, formatted for App.CustCultureInfo.
                tvm.BuyIn = tournamentInfo.BuyIn == "FREEROLL" ? tournamentInfo.BuyIn : (string)ObjCurrencyConverter.Convert((Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[1])), typeof(string), null, App.CustCultureInfo);
                tvm.TourneyChips = tournamentInfo.TourneyChips;
                tvm.VipPoints = tournamentInfo.VipPoints;
                tvm.IsFreeRoll = tournamentInfo.IsFreeRoll;
                // Clears the note left from an earlier appearance; SetRegistrationList and SetTab
                // write the new one.
                tvm.RegisterTicketNote = "";
                // Not awaited, so tvm.playerRegStatus is filled later; OnOK reads it when the
                // player confirms.
                GetTourRegStatus(tvm.TourID);
                SetRegistrationList();
                // Tickets are fetched only when the tournament accepts them. Otherwise the picker
                // text is set to a no-ticket message, in Spanish when Lang is "es" and in English
                // otherwise.
                if (tournamentInfo.AcceptTicket == "Y")
                {
                    GetTourTicketList();
                }
                else
                {
                    if (SettingsImplementationChanges.Lang == "es")
                    {
                        tvm.TicketName = "No se encontró ticket";
                    }
                    else
                    {
                        tvm.TicketName = "No Ticket Found";
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnAppearing " + ex.Message.ToString());
            }

        }


        /// <summary>
        /// An async void wrapper, so OnAppearing cannot await it; exceptions from the awaited fetch
        /// are caught and logged here instead of escaping.
        /// </summary>
        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                await tvm.GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourRegStatus " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Stores the fetched list in tvm.tourTickets, which OnTapSelectTicket checks, fills the
        /// picker with ticket numbers, preselects the first and switches to the ticket tab.
        /// Example: tickets "A1" and "B2" fill the picker with both, set TicketName to "A1", set
        /// IsTicketExists true, and SetTab shows the congratulations note.
        /// </summary>
        public async void GetTourTicketList()
        {
            try
            {
                tvm.tourTickets = await tvm.TourTicketList();
                if (tvm.tourTickets != null)
                {
                    List<string> TourTicketNo;
                    TourTicketNo = (from x in tvm.tourTickets
                                    select x.TicketNo)
                                   .ToList();
                    if (TourTicketNo.Count > 0)
                    {
                        TicketPicker.ItemsSource = TourTicketNo;
                        tvm.TicketName = TourTicketNo[0];
                        // The first ticket's TicketNo can be null, in which case no ticket counts
                        // as found.
                        if (tvm.TicketName != null)
                        {
                            IsTicketExists = true;
                            SetTab("TICKETS");
                        }
                    }
                }
                // Covers a null list, an empty list and a null first number; the English text is
                // used here whatever the language.
                if (!IsTicketExists)
                {
                    tvm.TicketName = "No Ticket Found";
                    tvm.RegisterTicketNote = App.translateExtension.TranslateTextValue("TMsgTourTicketNotAvalible");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourTicketList " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Sets TourFeeTotal and enables only the pay options the player can afford, in two
        /// branches: freeroll ("Y") and paid. In the freeroll branch, each enabled option also gets
        /// the selected opacity. Example: a freeroll allowing both chips and VIP points, with
        /// enough of both, leaves TourneyChipsBtn2 and VIPPointsBtn2 at 1, and
        /// CheckRegistrationType then picks "TC".
        /// </summary>
        private void SetRegistrationList()
        {
            try
            {
                // For "FREEROLL", TourFeeTotal keeps its prior value. Otherwise only the first two
                // parts are added, so "10-1-3" gives 11.
                if (tournamentInfo.BuyIn == "FREEROLL")
                {
                    tournamentInfo.BuyIn = "FREEROLL";
                }
                else
                {
                    tvm.TourFeeTotal = Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[1]);
                }
                if (tvm.IsFreeRoll == "Y")
                {
                    // Needs both the tournament's permission and a tourney chip balance at least
                    // equal to the required chips; the VIP check below works the same way.
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = App.translateExtension.TranslateTextValue("TMsgTourTicketNotAvalible");
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }

                    // Cash is shown as unselected here; its IsEnabled is not changed in this
                    // branch.
                    PayCashBtn1.Opacity = 1;
                    PayCashBtn2.Opacity = 0;
                }
                else
                {
                    // In the paid branch, enabling does not change opacity, so the option selected
                    // at first comes from the cash step below or from a later SetTab.
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    // Cash is enabled and preselected only when PlayerChip covers TourFeeTotal;
                    // otherwise the note reports that the balance is not available.
                    if (App.objMainUserViewModel.PlayerChip >= tvm.TourFeeTotal)
                    {
                        PayCashBtn1.IsEnabled = true;
                        PayCashBtn2.IsEnabled = true;
                        LblPayCash.IsEnabled = true;
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        LblPayCash.TextColor = Color.White;
                        // The note lists the fee parts separately instead of as the sum shown in
                        // BuyIn.
                        string[] TourFees = tournamentInfo.BuyIn.Split('-');
                        string TourBuyIn = "";
                        if (TourFees.Length >= 2)
                        {
                            string BuyInCollection = (string)ObjCurrencyConverter.Convert(Convert.ToDouble(TourFees[0]), typeof(string), null, App.CustCultureInfo);
                            string UsaBounty = (string)ObjCurrencyConverter.Convert(Convert.ToDouble(TourFees[1]), typeof(string), null, App.CustCultureInfo);
                            // The third part is optional; when it is absent, "0" is used.
                            string TomrrowsFee = TourFees.Length > 2 ? (string)ObjCurrencyConverter.Convert(Convert.ToDouble(TourFees[2]), typeof(string), null, App.CustCultureInfo) : "0";
                            string[] TF = TomrrowsFee.Split(' ');
                            // The first space-separated token of the formatted string is parsed
                            // back to a number, and any value up to 2 is shown as "0". Example:
                            // "10-1-2" gives formatted 10 + formatted 1 + 0.
                            if (Convert.ToDouble(TF[0]) <= 2)
                            {
                                TomrrowsFee = "0";
                            }
                            TourBuyIn = BuyInCollection + " + " + UsaBounty + " + " + TomrrowsFee;
                        }
                        // The Spanish note is used when Lang is "es", the English one otherwise.
                        if (SettingsImplementationChanges.Lang == "es")
                        {
                            tvm.RegisterTicketNote = "¿Quieres pagar  " + TourBuyIn + " por este evento?";
                        }
                        else
                        {
                            tvm.RegisterTicketNote = "Do you wish to pay " + TourBuyIn + " for this event?";
                        }
                    }
                    else
                    {
                        tvm.RegisterTicketNote = App.translateExtension.TranslateTextValue("TMsgBalanceNotAvalible");
                    }
                    // Runs after the cash step, so when no ticket exists it replaces the pay or
                    // balance note with the no-ticket message.
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = App.translateExtension.TranslateTextValue("TMsgTourTicketNotAvalible");
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetRegistrationList " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Each of the four option handlers only calls SetTab with its mode, so the choice stays in
        /// opacities and TournamentType until OnOK.
        /// </summary>
        public void OnPayCash(object sender, EventArgs args)
        {
            try
            {
                SetTab("CASH");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayCash " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Selects the tournament-chip option.
        /// </summary>
        public void OnPayTourneyChips(object sender, EventArgs args)
        {
            try
            {
                SetTab("TOURNEYCHIPS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayTourneyChips " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Selects the VIP-point option.
        /// </summary>
        public void OnPayVIPPoints(object sender, EventArgs args)
        {
            try
            {
                SetTab("VIPPOINTS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayVIPPoints " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Selects the ticket option.
        /// </summary>
        public void OnUseTickets(object sender, EventArgs args)
        {
            try
            {
                SetTab("TICKETS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnUseTickets " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Opens the picker only after the ticket fetch has returned a list; before that, a tap
        /// does nothing.
        /// </summary>
        public void OnTapSelectTicket(object sender, EventArgs args)
        {
            try
            {
                if (tvm.tourTickets != null)
                {
                    TicketPicker.Focus();
                    TicketPicker.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnTapSelectTicket " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Marks one option as selected (Btn1 at 0, Btn2 at 1), marks the other three as
        /// unselected, records TournamentType and rewrites the note. Any other string matches no
        /// case and changes nothing.
        /// </summary>
        private void SetTab(string RegisterOn)
        {
            try
            {
                switch (RegisterOn)
                {
                    case "CASH":
                        {
                            PayCashBtn1.Opacity = 0;
                            PayCashBtn2.Opacity = 1;
                            TourneyChipsBtn1.Opacity = 1;
                            TourneyChipsBtn2.Opacity = 0;
                            VIPPointsBtn1.Opacity = 1;
                            VIPPointsBtn2.Opacity = 0;
                            UseTicketsBtn1.Opacity = 1;
                            UseTicketsBtn2.Opacity = 0;
                            TournamentType = "R";
                            // Uses the raw BuyIn text, such as "10-1", and always in English,
                            // unlike the formatted note in SetRegistrationList.
                            tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";

                            break;
                        }

                    case "TOURNEYCHIPS":
                        {
                            PayCashBtn1.Opacity = 1;
                            PayCashBtn2.Opacity = 0;
                            TourneyChipsBtn1.Opacity = 0;
                            TourneyChipsBtn2.Opacity = 1;
                            VIPPointsBtn1.Opacity = 1;
                            VIPPointsBtn2.Opacity = 0;
                            UseTicketsBtn1.Opacity = 1;
                            UseTicketsBtn2.Opacity = 0;
                            TournamentType = "TC";
                            tvm.RegisterTicketNote = "Do you wish to pay by Tournament chips " + tournamentInfo.TourneyChips.ToString() + " for this event?";

                            break;
                        }

                    case "VIPPOINTS":
                        {
                            PayCashBtn1.Opacity = 1;
                            PayCashBtn2.Opacity = 0;
                            TourneyChipsBtn1.Opacity = 1;
                            TourneyChipsBtn2.Opacity = 0;
                            VIPPointsBtn1.Opacity = 0;
                            VIPPointsBtn2.Opacity = 1;
                            UseTicketsBtn1.Opacity = 1;
                            UseTicketsBtn2.Opacity = 0;
                            TournamentType = "VP";
                            tvm.RegisterTicketNote = "Do you wish to pay by VIP Points " + tournamentInfo.VipPoints.ToString() + " for this event?";

                            break;
                        }

                    case "TICKETS":
                        {
                            PayCashBtn1.Opacity = 1;
                            PayCashBtn2.Opacity = 0;
                            TourneyChipsBtn1.Opacity = 1;
                            TourneyChipsBtn2.Opacity = 0;
                            VIPPointsBtn1.Opacity = 1;
                            VIPPointsBtn2.Opacity = 0;
                            UseTicketsBtn1.Opacity = 0;
                            UseTicketsBtn2.Opacity = 1;
                            TournamentType = "TK";
                            // With no ticket, the earlier note stays in place.
                            if (IsTicketExists)
                            {
                                tvm.RegisterTicketNote = "Congratulations!!! You already have a ticket for this tournament.";
                            }

                            break;
                        }


                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetTab " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Raises the event before the popup is popped.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            TournyRegisterCommand?.Invoke();
            ClosePopup();
        }


        /// <summary>
        /// Reads the selection back from the "2" buttons in the order cash, chips, VIP, tickets, so
        /// when several show 1, the first one wins. When none shows 1, TournamentType keeps its
        /// earlier value.
        /// </summary>
        public void CheckRegistrationType()
        {
            if (PayCashBtn2.Opacity == 1)
            {
                TournamentType = "R";
            }
            else if (TourneyChipsBtn2.Opacity == 1)
            {
                TournamentType = "TC";
            }
            else if (VIPPointsBtn2.Opacity == 1)
            {
                TournamentType = "VP";
            }
            else if (UseTicketsBtn2.Opacity == 1)
            {
                TournamentType = "TK";
            }
        }

        private void OnOK(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                CheckRegistrationType();
                // playerRegStatus comes from the unawaited status fetch; if it is still null, the
                // exception is logged and nothing is sent.
                if (tvm.playerRegStatus.REGALWD == "Y")
                {
                    string RegisterCMD = string.Empty;
                    // When MinLimit is 0 and WithOutTicket is "true", the FREEROLLTICKET command
                    // is built whatever option is selected.
                    if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) == 0 && tvm.WithOutTicket == "true")
                    {
                        RegisterCMD = string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\t{2}\tO\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);

                    }
                    else if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) >= 0 && TournamentType == "R" && App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // Cash needs PlayerChip of at least MinLimit. Example: MinLimit 11 with
                        // PlayerChip 20 builds this command; PlayerChip 5 falls through to the
                        // balance toast.
                        RegisterCMD = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tRM\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // Tournament chips are compared against the same MinLimit as cash.
                        RegisterCMD = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tTC\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // VIP points are also checked against MinLimit.
                        RegisterCMD = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tVP\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TK" && tvm.TicketName != "Select Ticket" && tvm.TicketName != "No Ticket Found" && !string.IsNullOrEmpty(tvm.TicketName))
                    {
                        // Only the text before the first '|' is sent, trimmed, so "T123 | x" sends
                        // "T123".
                        string TicketName = tvm.TicketName.Split('|')[0].ToString().Trim();
                        RegisterCMD = string.Format("REGISTERPLAYER\t{0}\t{1}\t{2}\tR\t{3}\tTK\t{4}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, TicketName, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    // An empty command means no branch matched, and the toast below is chosen by
                    // mode.
                    if (!string.IsNullOrWhiteSpace(RegisterCMD))
                    {
                        // When SendCommand is null, nothing is sent, the popup stays open and no
                        // toast is shown.
                        if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(RegisterCMD);
                            // Sent through the same command right after the registration, followed
                            // by the event and the close.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                            TournyRegisterCommand?.Invoke();
                            ClosePopup();
                        }
                    }
                    else if (TournamentType == "TK" && (string.IsNullOrEmpty(tvm.TicketName) || tvm.TicketName == "Select Ticket" || tvm.TicketName == "No Ticket Found"))
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourTicketNotAvalible"));
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourChipsNotAvalible"));
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourVIPPointNotAvalible"));
                    }
                    else
                    {
                        // Covers a cash shortfall, and also a TournamentType that is still unset.
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgBalanceNotAvalible"));
                    }
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgAlreadyRegister"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnOK " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Only raises the event and closes; nothing is sent.
        /// </summary>
        private void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                TournyRegisterCommand?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnCancel " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the cashier's deposit page on the main thread unless it is already the top modal
        /// page. The popup closes and the event fires at once, without waiting for the push.
        /// Exceptions inside the delegate are dropped.
        /// </summary>
        private void OnBtnDepositClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(delegate
                {
                    try
                    {
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
                ClosePopup();
                TournyRegisterCommand?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnDeposit " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// invoked when ticket is selected from tournament ticket list
        /// </summary>
        private void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the selection is cleared, and that case is ignored.
                if (TicketPicker.SelectedIndex >= 0)
                {
                    tvm.TicketName = TicketPicker.Items[TicketPicker.SelectedIndex];
                    TicketPicker.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration TicketPicker_SelectedIndexChanged " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pops the top popup, whichever it is, and does nothing when the popup stack is empty.
        /// </summary>
        public async void ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Returns false, so the platform's default back handling still runs after the event is
        /// raised.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();

            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// Raised on close, cancel, deposit and back, and on OK only when a command was sent.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;
    }
}
