/*
 * Hosts a payment gateway inside a hybrid web view and turns the pipe-delimited messages it sends
 * back into either a transaction update call or an on-page result list. The constructor registers
 * MakePayment as the web view's message action. A "TransID" message is forwarded to the
 * UpdateTransaction API. A "success" or "failure" message hides the web view and fills the status
 * list. IsSuccess, set there, decides whether the close button raises PopupClose before popping
 * the modal page, while the hardware back key instead opens a confirmation popup whose close
 * handler pops the page.
 */
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels;
using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;
using OBDAVEL.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Cashier
{   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentGatewayWebView : ContentPage
    {
        #region[declaration]

        // POPUP Close Event defined here
        public event PopupCloseDelegate PopupClose;
        /// <summary>
        /// Kept so that back presses made while the confirmation popup is still open are swallowed
        /// instead of stacking another popup.
        /// </summary>
        private ClosePaymentGatewayPopup ObjClosePaymentPage = null;
        /// <summary>
        /// Stays false until a success message arrives, so closing the page before any result, or
        /// after a failure, never raises PopupClose.
        /// </summary>
        bool IsSuccess = false;
        /// <summary>
        /// Flips once per appearing cell and is never reset when the list is refilled, so the first
        /// row's colour depends on how many cells appeared before.
        /// </summary>
        bool IsRowEven=false;
        #endregion

        #region[observablecollection declaration]
        /// <summary>
        /// The single collection that is cleared and refilled on each result, then bound as the
        /// list's ItemsSource.
        /// </summary>
        private ObservableCollection<PaymentGateWayStatus> ObjPaymentStatus = new ObservableCollection<PaymentGateWayStatus>();
        #endregion

        #region[class declaration]
        /// <summary>
        /// One row of the result list, pairing a label with its value.
        /// </summary>
        public class PaymentGateWayStatus : ChangePropertyClass
        {
            public string HeaderName { get; set; }
            public string Values { get; set; }
        }
        #endregion

        #region[Constructor]

        /// <summary>
        /// This method is used to intialize the component
        /// </summary>
        /// <param name="vm"></param>
        public PaymentGatewayWebView(PayGatewayDetails vm)
        {
            try
            {
                // The binding context is set before InitializeComponent so bindings created while
                // the XAML loads resolve against vm.
                BindingContext = vm;
                InitializeComponent();
                hybridWebView.objPayGatewayDetails = vm;
                // Each message the web view hands to this action is passed to MakePayment.
                hybridWebView.RegisterAction(message => MakePayment(message));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("PaymentGatewayWebView : " + ex.Message);
            }
        }
        #endregion
        #region[Method]

        /// <summary>
        /// This method is used to Make Payment
        /// </summary>
        /// <param name="message"></param>
        public async void MakePayment(string message)
        {
            string[] gatewayresponse;

            try
            {
                // For a message such as "success|ORD1|PAY9|100.00|x|Done", [0] is "success", [1]
                // is the order id, [2] the payment id, [3] the amount and [5] the text shown; [4]
                // is not read.
                gatewayresponse = message.Split('|');
                
                OnSuccesCall ObjOnSuccessCall = new OnSuccesCall();
                ObjOnSuccessCall.Message = gatewayresponse[0];

                // "TransID" is matched case-sensitively after trimming, while success and failure
                // ignore case; any other first field does nothing.
                if (ObjOnSuccessCall.Message.Trim() == "TransID")
                {
                    #region[Incomplete transaction]
                    UpdatePayUTxnid ObjTxnid = new UpdatePayUTxnid();
                    // In this layout [1] is the transaction id and [2] the order id, the reverse
                    // of the success and failure layout, where [1] is the order id.
                    ObjTxnid.OrderId = gatewayresponse[2];
                    ObjTxnid.TxnId = gatewayresponse[1];
                    ObjTxnid.hash = gatewayresponse[3];
                    // Errors from the network call or from JSON parsing reach the outer catch and
                    // are only logged.
                    string resUser = await WebServiceCall.GetDataFromAPI("UpdateTransaction", ObjTxnid);
                    var ResponseSignUp = JsonConvert.DeserializeObject<PayGatewayDetails>(resUser);
                    #endregion
                }
                else if (ObjOnSuccessCall.Message.Trim().ToLower() == "success")
                {
                    // Work is marshalled to the main thread because it touches UI controls.
                    // Exceptions thrown inside the lambda run later, outside the outer try, which
                    // is why it has its own catch.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            IsSuccess = true;
                            hybridWebView.IsVisible = false;
                            GrdPaymentDetails.IsVisible = true;
                            BoxTransMsg.BackgroundColor = Color.FromHex("#95B75D");
                            // With fewer than six fields this throws after the visibility and
                            // colour are already switched, leaving the result grid shown with an
                            // empty or stale list.
                            lblTransMsg.Text = gatewayresponse[5];
                            ObjPaymentStatus.Clear();
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Order Id", Values = gatewayresponse[1] });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Payment Id", Values = gatewayresponse[2] });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Amount", Values = gatewayresponse[3] });
                            // The time is the device's local time when the message is handled, not
                            // a value from the gateway.
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Date And Time", Values = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt")});
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Status", Values = gatewayresponse[0] });
                            // The same instance is reassigned on every result. Clearing and
                            // re-adding already notifies the list.
                            List_PaymentDetails.ItemsSource = ObjPaymentStatus;
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("PaymentGatewayWebView MakePayment - OnSuccess : " + ex.Message);
                        }
                    });
                }
                else if (ObjOnSuccessCall.Message.Trim().ToLower() == "failure")
                {
                    // Same steps as the success branch, except that IsSuccess is false and the
                    // banner colour differs.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            IsSuccess = false;
                            hybridWebView.IsVisible = false;
                            GrdPaymentDetails.IsVisible = true;
                            BoxTransMsg.BackgroundColor = Color.FromHex("#b64645");
                            lblTransMsg.Text = gatewayresponse[5];
                            ObjPaymentStatus.Clear();
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Order Id", Values = gatewayresponse[1] });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Payment Id", Values = gatewayresponse[2] });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Amount", Values = gatewayresponse[3] });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Date And Time", Values = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt") });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Status", Values = gatewayresponse[0] });
                            List_PaymentDetails.ItemsSource = ObjPaymentStatus;
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("PaymentGatewayWebView MakePayment - OnFailure : " + ex.Message);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("PaymentGatewayWebView MakePayment : " + ex.Message);
            }
        }

        /// <summary>
        /// This method is used to Change the LIstView Rows Colour
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cell_OnAppearing(object sender, System.EventArgs e)
        {
            try
            {
                // If sender is not a ViewCell, the cast throws and the empty catch swallows it, so
                // that cell keeps its default colour.
                var cell = (ViewCell)sender;
                if (cell.View != null)
                {
                    if (IsRowEven)
                    {
                        cell.View.BackgroundColor = Color.FromHex("#262632");
                    }
                    else
                    {
                        cell.View.BackgroundColor = Color.FromHex("#292D33");
                    }
                }

                // The toggle also runs when cell.View is null, so the stripe parity tracks the
                // count of appearing cells rather than the count of painted ones.
                IsRowEven = !IsRowEven;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// This method is used to Handle Item Tapped
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var temp = e.Item;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PaymentGatewayWebView-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// This method is used to Close The Page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private async void OnBtnClosePage(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Listeners hear of the close only after a successful payment. The modal page is
                // popped in both cases.
                if (IsSuccess)
                {
                    PopupClose?.Invoke();
                }
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("PaymentGatewayWebView OnBtnConfirmPopup : " + ex.Message);
            }
        }
        #region[Java Button Event]

        /// <summary>
        /// Hardware Back Button Press
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Returning true consumes the key, so a second press while the popup is showing
                // neither navigates nor opens another popup.
                if (ObjClosePaymentPage != null)
                {
                    if (ObjClosePaymentPage.IsPageOpen)
                    {
                        return true;
                      }
                }

                // The popup is pushed asynchronously, and the method returns true at once, so the
                // platform never performs its own back navigation here.
                Device.BeginInvokeOnMainThread(async () =>
                  {
                      try
                      {
                          ObjClosePaymentPage = new ClosePaymentGatewayPopup();
                          // Closing the confirmation popup runs PopupCloseCommand, which removes
                          // this modal page.
                          ObjClosePaymentPage.PopupClose += PopupCloseCommand;
                          ObjClosePaymentPage.IsPageOpen = true;
                          await PopupNavigation.Instance.PushAsync(ObjClosePaymentPage);
                      }
                      catch (Exception ex)
                      {
                          ModCommon.TraceLog("Error PaymentGatewayWebView-OnBackButtonPressed[INNER] " + ex.Message.ToString());
                      }
                  });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PaymentGatewayWebView-OnBackButtonPressed " + ex.Message.ToString());
            }
            // Every path returns true, including after an exception, so the back key never leaves
            // the page directly.
            return true;
        }

        /// <summary>
        /// Pops the page without animation and, unlike the close button, never raises PopupClose,
        /// even after a successful payment.
        /// </summary>
        private async Task PopupCloseCommand()
        {
            try
            {
                await Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PaymentGatewayWebView-PopupCloseCommand " + ex.Message.ToString());
            }
        }
        #endregion
        #endregion
    }
}
