/*
 * Code-behind for a cashier page with tabs, list templates built in code, and tap handlers for
 * deposit, withdrawal, document upload and cancelling pending requests. The constructor creates
 * the CashierViewModel, sets the starting tab and gives each list its row template. OnAppearing
 * and every completed server action await vm.LoadCashierDetails. Handlers that call the server
 * share the IsTapped flag, so a second tap does nothing until the first call finishes. Each
 * handler catches its own exceptions and sends them to ModCommon.TraceLog.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using RoundedBoxView.Forms.Plugin.Abstractions;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Models;
using OBDAVEL.ViewModels;
using OBDAVEL.Views.CommanPages;
using Rg.Plugins.Popup.Services;
using OBDAVEL.Views.Cashier;
using System.Net.NetworkInformation;

namespace OBDAVEL.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        #region declaration
        CashierViewModel vm;
        /// <summary>
        /// Re-entry guard shared by deposit and withdraw. A tap that arrives while either is
        /// awaiting the server returns at once.
        /// </summary>
        bool IsTapped = false;
        #endregion

        #region Constructor
        /// <summary>
        /// The cashier of the logged-in player, opened on the tab CallFrom names (e.g. "DEPOSIT").
        /// </summary>
        public CashierHomePage(string CallFrom)
        {
            try
            {
                InitializeComponent();
                // The view model is both the binding source and the object the handlers call, so
                // every list and handler works on the same state.
                BindingContext = vm = new CashierViewModel();
                vm.SelectedTab = CallFrom;
                List_RewardPoints.ItemTemplate = CreatePointsTemplate();
                // Each pending-request row gets this page as root and as its only parentValues
                // entry.
                List_PendingRequests.ItemTemplate = new DataTemplate(() => new RequestRowTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate());
                List_UnpaidBonus.ItemTemplate = CreateUnpaidBonusItemTemplate();
                List_History.ItemTemplate = new DataTemplate(() => new ViewCell { View = CreateHistoryItemView() });
                List_Transactions.ItemTemplate = new DataTemplate(LoadTransactionTemplate);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage-Constructor " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Runs each time the page shows again, including after a modal page pops. The reload is
        /// not wrapped in try/catch here, unlike the tap handlers.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await vm.LoadCashierDetails();
        }

        #region Tapped events
        private void OnTabClicked(object sender, EventArgs e)
        {
            // The tapped element's ClassId is the tab key, the same kind of string the constructor
            // takes in CallFrom.
            vm.SelectedTab = ((VisualElement)sender).ClassId;
        }

        private async void OnBtnClosePage(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage-OnBtnClosePage " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The server opens an order of the amount; its payment page then shows. A paid order
        /// reloads the lists when that page closes.
        /// </summary>
        private async void OnDepositClicked(object sender, EventArgs e)
        {
            try
            {
                if (IsTapped)
                    return;
                IsTapped = true;
                PayGatewayDetails ObjDetails = await vm.GetPaymentGatewayDetails();
                // Status must be exactly "Y". A null result shows nothing, and any other status
                // shows the server's message as a toast.
                if (ObjDetails != null && ObjDetails.Status == "Y")
                {
                    PaymentGatewayWebView ObjPaymentPage = new PaymentGatewayWebView(ObjDetails);
                    // The reload is subscribed before the push, so it is in place when the payment
                    // page raises PopupClose.
                    ObjPaymentPage.PopupClose += vm.LoadCashierDetails;
                    await Navigation.PushModalAsync(ObjPaymentPage);
                }
                else if (ObjDetails != null)
                    CustomToast.ShortMessage(ObjDetails.Message);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage-OnDepositClicked " + ex.Message.ToString());
            }
            // Set after the try/catch, so the guard is cleared even when the server call or the
            // navigation throws.
            IsTapped = false;
        }

        private async void OnDepositWebClicked(object sender, EventArgs e)
        {
            try
            {
                // The popup gets the key "DepositMoney" and a URL built by appending the page path
                // to ModCommon.BaseURL.
                await PopupNavigation.Instance.PushAsync(new DepositWebView("DepositMoney", ModCommon.BaseURL + "APP/deposit.asp"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage-OnDepositWebClicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The server's conditions for the amount show in WithdrawConfirmPopup; its confirm sends
        /// the request.
        /// </summary>
        private async void OnWithdrawClicked(object sender, EventArgs e)
        {
            try
            {
                if (IsTapped)
                    return;
                IsTapped = true;
                WithdrawConditionsData ObjConditions = await vm.GetWithdrawConditions();
                if (ObjConditions != null && ObjConditions.Status == "Y")
                {
                    WithdrawConfirmPopup ObjWithdrawPopup = new WithdrawConfirmPopup(ObjConditions);
                    // The popup's confirm event calls OnWithdrawConfirm, which sends the request
                    // and reloads.
                    ObjWithdrawPopup.PopupConfirm += OnWithdrawConfirm;
                    await PopupNavigation.Instance.PushAsync(ObjWithdrawPopup);
                }
                else if (ObjConditions != null)
                    CustomToast.ShortMessage(ObjConditions.Message);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage-OnWithdrawClicked " + ex.Message.ToString());
            }
            IsTapped = false;
        }

        private async Task OnWithdrawConfirm()
        {
            try
            {
                CashierReply ObjReply = await vm.SendWithdrawRequest();
                if (ObjReply != null)
                    CustomToast.ShortMessage(ObjReply.Message);
                // The reload runs even when the reply is null, so the lists refresh whether or not
                // a message was shown.
                await vm.LoadCashierDetails();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage-OnWithdrawConfirm " + ex.Message.ToString());
            }
        }

        private async void OnUploadKYCClicked(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new UploadKYCDocument());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage-OnUploadKYCClicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The X of a pending request: ConfirmationPage asks first; its Yes cancels the request on
        /// the server and the lists reload without it.
        /// </summary>
        private async void OnCancelRequest(object sender, EventArgs e)
        {
            try
            {
                // The tapped control's BindingContext is the row it belongs to. Anything that is
                // not a CashierRequestRow ends the handler silently.
                CashierRequestRow ObjRequest = ((BindableObject)sender).BindingContext as CashierRequestRow;
                if (ObjRequest == null)
                    return;
                ConfirmationPage ObjConfirmation = new ConfirmationPage();
                ObjConfirmation.PopupClose += async () =>
                {
                    // This handler runs later, when the popup closes, and the outer try has
                    // already finished by then. It therefore needs its own catch.
                    try
                    {
                        CashierReply ObjReply = await vm.CancelRequest(ObjRequest);
                        if (ObjReply != null)
                            CustomToast.ShortMessage(ObjReply.Message);
                        await vm.LoadCashierDetails();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error CashierHomePage-CancelRequest " + ex.Message.ToString());
                    }
                };
                await PopupNavigation.Instance.PushAsync(ObjConfirmation);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage-OnCancelRequest " + ex.Message.ToString());
            }
        }
        #endregion

        private DataTemplate CreatePointsTemplate()
        {
            // The converter lookup and the grid are built inside the lambda, so each created cell
            // gets a fresh grid.
            return new DataTemplate(() =>
            {
                IValueConverter currencyConverter = FindCurrencyConverter();

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };
                // The star weights add up to 100, so each column gets about a third of the width.
                // The middle column takes the extra 0.01.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.34, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });

                var row = new RowDefinition();
                // The 130-unit row height is set through BiDi.RowHeightProperty instead of
                // RowDefinition.Height.
                row.SetValue(BiDi.RowHeightProperty, new GridLength(130));
                grid.RowDefinitions.Add(row);

                // Points and PointsperRewardCredit pass "WithoutSymbol" as the converter
                // parameter. CreditEarn, in the middle column, passes null.
                grid.Children.Add(CreateValueLabel("Points", currencyConverter, "WithoutSymbol", new Thickness(20, 0, 0, 0), 0));
                grid.Children.Add(CreateValueLabel("CreditEarn", currencyConverter, null, new Thickness(10, 0, 0, 0), 1));
                grid.Children.Add(CreateValueLabel("PointsperRewardCredit", currencyConverter, "WithoutSymbol", new Thickness(10, 0, 0, 0), 2));

                return new ViewCell { View = grid };
            });
        }

        private static Label CreateValueLabel(string path, IValueConverter converter, object converterParameter, Thickness margin, int column)
        {
            var label = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            // Text binds to the given path on the row's item, passing the value through the
            // converter with the given parameter.
            label.SetBinding(Label.TextProperty, new Binding(path, converter: converter, converterParameter: converterParameter));
            // The margin is set through BiDi.MarginProperty, not Label.Margin.
            label.SetValue(BiDi.MarginProperty, margin);
            return label;
        }

        private IValueConverter FindCurrencyConverter()
        {
            // Page resources are checked first and the application resources second. If neither
            // has the key, the ResourceDictionary indexer throws. An entry that is not an
            // IValueConverter makes the cast throw.
            if (Resources != null && Resources.TryGetValue("CurrencyConverter", out object converter))
                return (IValueConverter)converter;
            return (IValueConverter)Application.Current.Resources["CurrencyConverter"];
        }
    }
}
