using System;
using OBDAVEL.Models;
using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// The payment page: a web view showing the gateway's page of objPayGatewayDetails, whose
    /// messages ('|'-separated) come back to the action registered with RegisterAction. The
    /// payment provider behind the page (IPaymentGateway) is what the platform supplies.
    /// </summary>
    public class HybridWebView : WebView
    {
        private Action<string> action;
        private PayGatewayDetails _objPayGatewayDetails;

        public PayGatewayDetails objPayGatewayDetails
        {
            get { return _objPayGatewayDetails; }
            set
            {
                _objPayGatewayDetails = value;
                Source = new UrlWebViewSource { Url = value?.PaymentURL };
            }
        }

        /// <summary>Opens the payment of objPayGatewayDetails; each message of its page goes to callback.</summary>
        public void RegisterAction(Action<string> callback)
        {
            action = callback;
            DependencyService.Get<IPaymentGateway>()?.Open(objPayGatewayDetails, InvokeAction);
        }

        public void InvokeAction(string data)
        {
            action?.Invoke(data);
        }
    }

    /// <summary>
    /// The payment provider (a billing service): takes an order and reports what its payment
    /// page sends back: "TransID|TxnId|OrderId|hash", then "success|…" or "failure|…".
    /// </summary>
    public interface IPaymentGateway
    {
        void Open(PayGatewayDetails order, Action<string> message);
    }
}
