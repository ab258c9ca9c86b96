// Stand-in for the payment provider behind the payment page (HybridWebView): a billing service. It
// answers every payment unpaid ("failure|…"); only a test's own call to PayNext() makes the next payment
// answer paid: the gateway's transaction ("TransID|TxnId|OrderId|hash"), then "success|…".
using System;
using OBDAVEL.Models;
using OBDAVEL.NativeControls;
using Xamarin.Forms;

namespace OBDAVEL.Phone
{
    public class PaymentGateway : IPaymentGateway
    {
        private readonly Phone Phone;
        private bool payNext;

        public PaymentGateway(Phone phone) { Phone = phone; }

        /// <summary>The one registered on the phone.</summary>
        public static PaymentGateway Current => (PaymentGateway)DependencyService.Get<IPaymentGateway>();

        /// <summary>Makes the next payment answer paid (for tests only).</summary>
        public void PayNext() => payNext = true;

        public void Open(PayGatewayDetails order, Action<string> message)
        {
            bool paid = payNext;
            payNext = false;
            Phone.Print("payment: order " + order.OrderId + " of " + order.Amount + (paid ? " paid" : " unpaid"));
            Device.BeginInvokeOnMainThread(() =>
            {
                if (paid)
                {
                    string txnId = "PAY" + order.OrderId;
                    message("TransID|" + txnId + "|" + order.OrderId + "|" + order.hash);
                    message("success|" + order.OrderId + "|" + txnId + "|" + order.Amount + "||Your payment was successful");
                }
                else
                    message("failure|" + order.OrderId + "||" + order.Amount + "||Your payment was not completed");
            });
        }
    }
}
