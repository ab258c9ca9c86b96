/*
 * Exercises the cashier: its deposit, withdrawal, bonus and history lists, payments through the
 * gateway, withdrawal requests and KYC uploads. OpenCashier logs a player in, opens the cashier as
 * a modal and waits until its view model has loaded. Each test then taps through the phone and
 * checks two things: the screen, through Show, and the player's record on the server, through
 * Alice. Balances are checked on App.objMainUserViewModel against the 2500 chips this player has
 * at login.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using OBDAVEL.Phone;
using OBDAVEL.ViewModels;
using OBDAVEL.Views.Cashier;
using Xamarin.Forms;
using Xunit;

namespace OBDAVEL.Tests
{
    public class CashierTests
    {
        /// <summary>alice logs in and opens the cashier as the home lobby does; its lists are loaded.</summary>
        static Harness OpenCashier()
        {
            var h = new Harness();
            h.Login("alice", "alice123");
            // Navigation is UI work, so the page is pushed through the main-thread dispatcher. The
            // first test finds the deposit button showing.
            Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.Navigation.PushModalAsync(new CashierHomePage("DEPOSIT")));
            Assert.True(h.Phone.WaitFor("page: CashierHomePage"));
            // Details stays null until the lists arrive. Waiting on it keeps later taps off a
            // half-loaded page.
            Assert.True(h.Phone.RunUntil(() => ((CashierViewModel)h.Phone.Top.BindingContext).Details != null));
            return h;
        }

        /// <summary>What "show" prints of the top page now.</summary>
        static List<string> Show(Harness h)
        {
            int from = h.Phone.Lines.Count;
            h.Phone.Do("show");
            return h.Phone.Lines.Skip(from).ToList();
        }

        static JObject Alice(Harness h, string list = null, string key = null, string value = null)
        {
            // The player's record is the one with UserId "101". Without a list name the whole
            // record is returned; otherwise the result is the first row of that array whose key
            // field equals value. First throws when nothing matches, which fails the test.
            var cashier = h.Server.State.Table("cashier").OfType<JObject>().First(c => (string)c["UserId"] == "101");
            return list == null ? cashier : ((JArray)cashier[list]).OfType<JObject>().First(r => (string)r[key] == value);
        }

        [Fact]
        public void CashierShowsThePlayersLists()
        {
            using var h = OpenCashier();
            Assert.Contains(Show(h), l => l.StartsWith("  btnDeposit: "));
            h.Phone.Do("tap tabWithdraw");
            var screen = Show(h);
            // Only one withdrawal, of 500, is pending, so no row [1] follows.
            Assert.Contains(screen, l => l.StartsWith("    [0] 02 May 2024 | ") && l.EndsWith("| 500 | Pending"));
            Assert.DoesNotContain(screen, l => l.StartsWith("    [1]"));
            h.Phone.Do("tap tabBonus");
            screen = Show(h);
            Assert.Contains(screen, l => l.StartsWith("    [1] 5,000 | 75"));
            // Amounts print with a thousands separator. Only the active Welcome Bonus is listed,
            // not Reload Bonus.
            Assert.Contains(screen, l => l.StartsWith("    [0] Welcome Bonus | Deposit Match | ") && l.EndsWith(" | 250 | 750 | Active"));
            Assert.DoesNotContain(screen, l => l.Contains("Reload Bonus"));
            h.Phone.Do("tap tabHistory");
            screen = Show(h);
            Assert.Contains(screen, l => l.StartsWith("    [0] Withdraw Request | 500 |") && l.EndsWith("REQ5001"));
            Assert.Contains(screen, l => l.StartsWith("    [0] 20 Apr 2024 | 1,000 | Withdraw | REQ5000"));
        }

        [Fact]
        public void CancelPendingRequestAsksFirst()
        {
            using var h = OpenCashier();
            h.Phone.Do("tap tabWithdraw");
            // The tap names the list, a row, and the icon inside that row.
            h.Phone.Do("tap List_PendingRequests 0 Icon_CancelPendingReq.png");
            Assert.True(h.Saw("popup: ConfirmationPage"));
            h.Phone.Do("tap ImgNo");
            Assert.True(h.Saw("popup gone: ConfirmationPage"));
            // Answering No leaves request 5001 pending on the server.
            Assert.Equal("Pending", (string)Alice(h, "Requests", "RequestId", "5001")["Status"]);

            h.Phone.Do("tap List_PendingRequests 0 Icon_CancelPendingReq.png");
            h.Phone.Do("tap ImgYes");
            Assert.True(h.Phone.WaitFor("toast: Your withdrawal request has been cancelled"));
            Assert.True(h.Phone.RunUntil(() => !Show(h).Any(l => l.StartsWith("    [0]"))));
            Assert.Equal("Cancelled", (string)Alice(h, "Requests", "RequestId", "5001")["Status"]);
            // The balance rises from 2500 by the request's 500 to 3000.
            Assert.True(h.Phone.RunUntil(() => App.objMainUserViewModel.PlayerChip == 3000));
        }

        [Fact]
        public void UnpaidDepositShowsFailedSummary()
        {
            using var h = OpenCashier();
            h.Phone.Do("type txtDepositAmount 500");
            h.Phone.Do("tap btnDeposit");
            Assert.True(h.Phone.WaitFor("page: PaymentGatewayWebView"));
            // This first deposit creates order ORD1001, and the web view loads its page from the
            // server's base URL.
            Assert.True(h.Saw("web: " + h.Server.BaseUrl + "payment/ORD1001"));
            Assert.True(h.Phone.WaitFor("payment: order ORD1001 of 500 unpaid"));
            Assert.True(h.Phone.RunUntil(() => Show(h).Contains("  lblTransMsg: Your payment was not completed")));
            // Row [4] of the summary carries the status.
            Assert.Contains(Show(h), l => l == "    [4] Status | : failure");
            h.Phone.Do("tap ImgClosePage");
            Assert.True(h.Saw("page gone: PaymentGatewayWebView"));
            Assert.Equal("Open", (string)Alice(h, "Orders", "OrderId", "ORD1001")["Status"]);
            // An unpaid order stays Open, and the balance stays at 2500.
            Assert.Equal(2500, App.objMainUserViewModel.PlayerChip);
        }

        [Fact]
        public void PaidDepositIsCreditedAndListed()
        {
            using var h = OpenCashier();
            // PayNext must come before the deposit so the gateway pays the order it is about to
            // receive.
            PaymentGateway.Current.PayNext();
            h.Phone.Do("type txtDepositAmount 500");
            h.Phone.Do("tap btnDeposit");
            Assert.True(h.Phone.WaitFor("payment: order ORD1001 of 500 paid"));
            Assert.True(h.Phone.RunUntil(() => (string)Alice(h, "Orders", "OrderId", "ORD1001")["Status"] == "Paid"));
            Assert.True(h.Phone.RunUntil(() => Show(h).Contains("  lblTransMsg: Your payment was successful")));
            // The payment id is PAY followed by the order id.
            Assert.Contains(Show(h), l => l == "    [1] Payment Id | : PAYORD1001");
            h.Phone.Do("tap ImgClosePage");
            Assert.True(h.Saw("page gone: PaymentGatewayWebView"));
            h.Phone.Do("tap tabHistory");
            Assert.True(h.Phone.RunUntil(() => Show(h).Any(l => l.StartsWith("    [0] Deposit | 500 |") && l.EndsWith("PAYORD1001"))));
            // 2500 plus the 500 deposited gives 3000.
            Assert.True(h.Phone.RunUntil(() => App.objMainUserViewModel.PlayerChip == 3000));
        }

        [Fact]
        public void BackOnPaymentPageAsksBeforeLeaving()
        {
            using var h = OpenCashier();
            h.Phone.Do("type txtDepositAmount 500");
            h.Phone.Do("tap btnDeposit");
            Assert.True(h.Phone.WaitFor("page: PaymentGatewayWebView"));
            h.Phone.Do("back");
            Assert.True(h.Saw("popup: ClosePaymentGatewayPopup"));
            // Back asks first. No keeps the payment page on top, and Yes returns to the cashier.
            h.Phone.Do("tap BtnNo");
            Assert.True(h.Saw("popup gone: ClosePaymentGatewayPopup"));
            Assert.IsType<PaymentGatewayWebView>(h.Phone.Top);
            h.Phone.Do("back");
            h.Phone.Do("tap BtnYes");
            Assert.True(h.Phone.WaitFor("page gone: PaymentGatewayWebView"));
            Assert.IsType<CashierHomePage>(h.Phone.Top);
        }

        [Fact]
        public void DepositOutsideLimitsGetsServerMessage()
        {
            using var h = OpenCashier();
            // 50 is below the lower limit of 100, so the server's message is shown and no payment
            // page opens.
            h.Phone.Do("type txtDepositAmount 50");
            h.Phone.Do("tap btnDeposit");
            Assert.True(h.Phone.WaitFor("toast: Deposit amount must be between 100 and 100000"));
            Assert.IsType<CashierHomePage>(h.Phone.Top);
        }

        [Fact]
        public void DepositOnTheWebShowsItsPage()
        {
            using var h = OpenCashier();
            h.Phone.Do("tap btnDepositWeb");
            Assert.True(h.Saw("popup: DepositWebView"));
            Assert.True(h.Phone.WaitFor("web: " + h.Server.BaseUrl + "APP/deposit.asp"));
        }

        [Fact]
        public void ConfirmedWithdrawalJoinsPendingRequests()
        {
            using var h = OpenCashier();
            h.Phone.Do("tap tabWithdraw");
            h.Phone.Do("type txtWithdrawAmount 1000");
            h.Phone.Do("tap btnWithdraw");
            Assert.True(h.Phone.WaitFor("popup: WithdrawConfirmPopup"));
            var screen = Show(h);
            // From the 1000 asked, a wager charge of 100 and TDS of 150 are taken off: 1000 - 100
            // - 150 = 750 eligible.
            Assert.Contains("  lblActualWithdrawAmount: Eligible Withdraw Amount: 750", screen);
            Assert.Contains("  lblWagerCharge: Wager Charge : 100", screen);
            Assert.Contains("  lblTDS: TDS Amount : 150", screen);
            h.Phone.Do("tap BtnYes");
            Assert.True(h.Phone.WaitFor("toast: Your withdrawal request has been sent"));
            // The new request is row [1], after the one already pending.
            Assert.True(h.Phone.RunUntil(() => Show(h).Any(l => l.StartsWith("    [1]") && l.EndsWith("| Pending"))));
            screen = Show(h);
            Assert.Contains("    [0] Request Id | REQ5002", screen);
            Assert.Contains("    [6] Solana | 0.75", screen);
            // The server stores the full 1000 asked rather than the 750, and the balance falls
            // from 2500 to 1500.
            Assert.Equal(1000, (int)Alice(h, "Requests", "RequestId", "5002")["Chips"]);
            Assert.True(h.Phone.RunUntil(() => App.objMainUserViewModel.PlayerChip == 1500));
        }

        [Fact]
        public void WithdrawalBeyondTheChipsIsNotEligible()
        {
            using var h = OpenCashier();
            h.Phone.Do("tap tabWithdraw");
            h.Phone.Do("type txtWithdrawAmount 5000");
            h.Phone.Do("tap btnWithdraw");
            Assert.True(h.Phone.WaitFor("popup: WithdrawConfirmPopup"));
            h.Phone.Do("tap BtnYes");
            // 5000 is more than the 2500 held. The popup still opens, but confirming only shows
            // the toast and leaves the popup up.
            Assert.True(h.Saw("toast: Withdrawal amount must be greater than 0."));
            Assert.IsType<WithdrawConfirmPopup>(h.Phone.Top);
            h.Phone.Do("tap BtnNo");
            Assert.True(h.Saw("popup gone: WithdrawConfirmPopup"));
            // The server still holds just its two requests.
            Assert.Equal(2, ((JArray)Alice(h)["Requests"]).Count);
        }

        [Fact]
        public void KycDocumentsAreUploaded()
        {
            using var h = OpenCashier();
            h.Phone.Do("tap tabWithdraw");
            h.Phone.Do("tap btnUploadKYC");
            Assert.True(h.Saw("popup: UploadKYCDocument"));
            Assert.True(h.Phone.RunUntil(() => Show(h).Contains("  KycNote1: Upload your PAN card and Aadhaar card (PNG or JPEG) to withdraw your winnings.")));
            h.Phone.Do("tap KYCDocument1");
            h.Phone.Do("tap KYCDocument2");
            Assert.True(h.Phone.WaitFor("picker: gallery"));
            h.Phone.Do("type lblPanNo ABCDE1234F");
            h.Phone.Do("type lblAdharNo 1234 5678 9012");
            h.Phone.Do("type txt_LastName Smith");
            var screen = Show(h);
            // The number typed with spaces is kept as its twelve digits without them.
            Assert.Contains("  lblAdharNo: 123456789012", screen);
            // The first name arrives filled in; only the last name is typed.
            Assert.Contains("  txt_FirstName: Alice", screen);
            h.Phone.Do("tap SubmitButton");
            Assert.True(h.Phone.WaitFor("toast: Your KYC documents have been uploaded"));
            Assert.Contains(Show(h), l => l.StartsWith("  KycNote1: Your documents were received on "));
            // Submitting moves the server's KYC status to Pending and stores the typed last name.
            Assert.Equal("Pending", (string)Alice(h)["KYC"]["Status"]);
            Assert.Equal("Smith", (string)Alice(h)["KYC"]["LastName"]);
        }

        [Fact]
        public void KycWithADeletedDocumentIsRefused()
        {
            using var h = OpenCashier();
            h.Phone.Do("tap tabWithdraw");
            h.Phone.Do("tap btnUploadKYC");
            Assert.True(h.Phone.RunUntil(() => Show(h).Contains("  txt_FirstName: Alice")));
            h.Phone.Do("tap KYCDocument1");
            h.Phone.Do("tap KYCDocument2");
            Assert.True(h.Phone.WaitFor("picker: gallery"));
            // delete removes one of the picked images, so the submit is refused and the server's
            // status stays NotSubmitted.
            h.Phone.Do("tap delete");
            h.Phone.Do("type lblPanNo ABCDE1234F");
            h.Phone.Do("type lblAdharNo 123456789012");
            h.Phone.Do("type txt_LastName Smith");
            h.Phone.Do("tap SubmitButton");
            Assert.True(h.Phone.WaitFor("toast: Please add the image of your PAN card"));
            Assert.Equal("NotSubmitted", (string)Alice(h)["KYC"]["Status"]);
        }
    }
}
