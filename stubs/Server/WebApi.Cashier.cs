// The game server stand-in, cashier area of the web API: a real-money player's cashier (seed/cashier.json, one
// record per UserId): reward points, withdrawal requests, bonuses, history, transactions, deposit orders
// paid through the payment provider, withdrawal conditions and KYC.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        /// <summary>The merchant key deposit orders are signed with (new at each start).</summary>
        private readonly string MerchantKey = Guid.NewGuid().ToString("N");

        /// <summary>GetCashierDetails {UserId}: the lists of the cashier page.</summary>
        public object GetCashierDetails(JToken request, string[] pathArgs)
        {
            string error = Account(request, out JObject player, out JObject cashier);
            if (error != null) return new { Status = "N", Message = error };
            return new
            {
                Status = "Y",
                RewardPoints = cashier["RewardPoints"],
                PendingRequests = Rows(cashier, "Requests", "Date").Where(r => (string)r["Status"] == "Pending"),
                UnpaidBonuses = Rows(cashier, "Bonuses", null).Where(b => (decimal)b["BalanceAmount"] > 0),
                History = Rows(cashier, "History", "DATE"),
                Transactions = Rows(cashier, "Transactions", "DATE")
            };
        }

        /// <summary>
        /// GetPaymentGatewayDetails {UserId, Amount}: opens a deposit order within the deposit limits and answers
        /// its payment page and the hash the gateway signs the payment with.
        /// </summary>
        public object GetPaymentGatewayDetails(JToken request, string[] pathArgs)
        {
            string error = Account(request, out JObject player, out JObject cashier);
            decimal amount = error == null ? Amount(request) : 0;
            decimal min = (decimal?)State.Settings["MinDeposit"] ?? 100m, max = (decimal?)State.Settings["MaxDeposit"] ?? 100000m;
            if (error == null && (amount < min || amount > max))
                error = "Deposit amount must be between " + Money(min) + " and " + Money(max);
            if (error != null) return new { Status = "N", Message = error };

            string orderId = "ORD" + (1001 + State.Table("cashier").Sum(c => ((JArray)c["Orders"])?.Count ?? 0));
            string hash = Sha256(orderId + "|" + Money(amount) + "|" + (string)player["UserId"] + "|" + MerchantKey);
            List(cashier, "Orders").Add(new JObject { ["OrderId"] = orderId, ["Amount"] = amount, ["hash"] = hash, ["Status"] = "Open" });
            return new { Status = "Y", Message = "", OrderId = orderId, Amount = Money(amount), PaymentURL = Server.BaseUrl + "payment/" + orderId, hash };
        }

        /// <summary>
        /// UpdateTransaction {TxnId, OrderId, hash}: the gateway's transaction of a paid order. A signed open order
        /// is credited once: the chips, a transaction and a history row, the total deposit.
        /// </summary>
        public object UpdateTransaction(JToken request, string[] pathArgs)
        {
            string orderId = (string)(request as JObject)?["OrderId"], txnId = (string)(request as JObject)?["TxnId"];
            JObject cashier = State.Table("cashier").OfType<JObject>().FirstOrDefault(c => List(c, "Orders").Any(o => (string)o["OrderId"] == orderId));
            JObject order = cashier == null ? null : (JObject)List(cashier, "Orders").First(o => (string)o["OrderId"] == orderId);
            if (order == null) return new { Status = "N", Message = "Unknown order" };
            if ((string)order["hash"] != (string)request["hash"] || string.IsNullOrEmpty(txnId)) return new { Status = "N", Message = "Invalid transaction" };
            if ((string)order["Status"] == "Paid") return new { Status = "Y", Message = "Already paid", OrderId = orderId };

            decimal amount = (decimal)order["Amount"];
            JObject player = State.PlayerById((string)cashier["UserId"]);
            order["Status"] = "Paid";
            order["TxnId"] = txnId;
            player["PlayerChip"] = (decimal)player["PlayerChip"] + amount;
            Conditions(cashier)["TotalDeposit"] = (decimal)Conditions(cashier)["TotalDeposit"] + amount;
            AddRow(cashier, "Transactions", "Deposit", amount, txnId);
            AddRow(cashier, "History", "Deposit", amount, txnId);
            SendCredit(player);
            return new { Status = "Y", Message = "Payment received", OrderId = orderId, Amount = Money(amount) };
        }

        /// <summary>
        /// GetWithdrawConditions {UserId, Amount}: what withdrawing Amount pays. The wager charge applies while the
        /// accumulated wager is below the required one; TDS is due on the part that is net winnings; nothing is
        /// eligible beyond the player's chips.
        /// </summary>
        public object GetWithdrawConditions(JToken request, string[] pathArgs)
        {
            string error = Account(request, out JObject player, out JObject cashier);
            if (error == null && string.IsNullOrEmpty((string)request["Amount"])) error = "Please enter the amount";
            if (error != null) return new { Status = "N", Message = error };
            return Withdrawal(player, cashier, Amount(request));
        }

        /// <summary>
        /// WithdrawRequest {UserId, Amount}: a pending request for an eligible amount above 0. The chips are held
        /// from the balance; the answer lists the request's key/value lines.
        /// </summary>
        public object WithdrawRequest(JToken request, string[] pathArgs)
        {
            string error = Account(request, out JObject player, out JObject cashier);
            if (error != null) return new { Status = "N", Message = error };
            decimal amount = Amount(request);
            JObject w = Withdrawal(player, cashier, amount);
            decimal eligible = (decimal)w["Eligible"];
            if (eligible <= 0) return new { Status = "N", Message = "Withdrawal amount must be greater than 0." };

            int id = 1 + State.Table("cashier").OfType<JObject>().SelectMany(c => List(c, "Requests")).Select(r => (int)r["RequestId"]).DefaultIfEmpty(5000).Max();
            decimal solana = Math.Round(eligible / ((decimal?)State.Settings["ChipsPerSolana"] ?? 1000m), 4);
            DateTime now = DateTime.UtcNow;
            List(cashier, "Requests").Add(new JObject { ["RequestId"] = id, ["Date"] = now, ["Solana"] = solana, ["Chips"] = amount, ["Status"] = "Pending" });
            player["PlayerChip"] = (decimal)player["PlayerChip"] - amount;
            Conditions(cashier)["TotalWithdrawal"] = (decimal)Conditions(cashier)["TotalWithdrawal"] + amount;
            AddRow(cashier, "History", "Withdraw Request", amount, "REQ" + id);
            SendCredit(player);
            return new
            {
                Status = "Y",
                Message = "Your withdrawal request has been sent",
                Details = new[]
                {
                    Line("Request Id", "REQ" + id), Line("Date", now.ToString("dd MMM yyyy HH:mm", CultureInfo.InvariantCulture)),
                    Line("Chips", Money(amount)), Line("Wager Charge", (string)w["WagerCharge"]), Line("TDS Amount", (string)w["TDSAmount"]),
                    Line("Eligible Amount", Money(eligible)), Line("Solana", Money(solana)), Line("Status", "Pending")
                }
            };
        }

        /// <summary>CancelWithdrawRequest {UserId, RequestId}: a pending request of the player is cancelled and its chips come back.</summary>
        public object CancelWithdrawRequest(JToken request, string[] pathArgs)
        {
            string error = Account(request, out JObject player, out JObject cashier);
            if (error != null) return new { Status = "N", Message = error };
            JObject req = List(cashier, "Requests").OfType<JObject>().FirstOrDefault(r => (string)r["RequestId"] == (string)request["RequestId"]);
            if (req == null) return new { Status = "N", Message = "Request not found" };
            if ((string)req["Status"] != "Pending") return new { Status = "N", Message = "Only a pending request can be cancelled" };

            decimal chips = (decimal)req["Chips"];
            req["Status"] = "Cancelled";
            player["PlayerChip"] = (decimal)player["PlayerChip"] + chips;
            Conditions(cashier)["TotalWithdrawal"] = (decimal)Conditions(cashier)["TotalWithdrawal"] - chips;
            AddRow(cashier, "History", "Withdraw Cancelled", chips, "REQ" + (string)req["RequestId"]);
            SendCredit(player);
            return new { Status = "Y", Message = "Your withdrawal request has been cancelled" };
        }

        /// <summary>GetKYCDetails {UserId}: the player's KYC and the note for it.</summary>
        public object GetKYCDetails(JToken request, string[] pathArgs)
        {
            string error = Account(request, out JObject player, out JObject cashier);
            if (error != null) return new { Status = "N", Message = error };
            JObject kyc = Kyc(cashier);
            return new { Status = "Y", FirstName = (string)kyc["FirstName"], LastName = (string)kyc["LastName"],
                PANCardNumber = (string)kyc["PANCardNumber"], AdharCardNumber = (string)kyc["AdharCardNumber"], KYCNote = KycNote(kyc) };
        }

        /// <summary>
        /// UploadKYCDocument {UserId, PANCardNumber, AdharCardNumber, FirstName, LastName, PanCardImage, AdharCardImage}:
        /// a valid form with both images (base64 PNG or JPEG) is kept for review; the answer holds the note.
        /// </summary>
        public object UploadKYCDocument(JToken request, string[] pathArgs)
        {
            string error = Account(request, out JObject player, out JObject cashier);
            if (error != null) return new { Status = "N", Message = error };
            JObject kyc = Kyc(cashier);
            string pan = ((string)request["PANCardNumber"] ?? "").Trim().ToUpperInvariant();
            string aadhaar = ((string)request["AdharCardNumber"] ?? "").Trim();
            string first = ((string)request["FirstName"] ?? "").Trim(), last = ((string)request["LastName"] ?? "").Trim();
            if ((string)kyc["Status"] == "Approved") error = "Your KYC is already verified";
            else if (!IsImage((string)request["PanCardImage"])) error = "Please add the image of your PAN card";
            else if (!IsImage((string)request["AdharCardImage"])) error = "Please add the image of your Aadhaar card";
            else if (!Regex.IsMatch(pan, "^[A-Z]{5}[0-9]{4}[A-Z]$")) error = "Please enter a valid PAN number";
            else if (!Regex.IsMatch(aadhaar, "^[0-9]{12}$")) error = "Please enter a valid 12-digit Aadhaar number";
            else if (first.Length == 0 || last.Length == 0) error = "Please enter your first and last name";
            if (error != null) return new { Status = "N", Message = error, KYCNote = KycNote(kyc) };

            kyc["Status"] = "Pending";
            kyc["SubmittedOn"] = DateTime.UtcNow;
            kyc["PANCardNumber"] = pan;
            kyc["AdharCardNumber"] = aadhaar;
            kyc["FirstName"] = first;
            kyc["LastName"] = last;
            return new { Status = "Y", Message = "Your KYC documents have been uploaded", KYCNote = KycNote(kyc) };
        }

        #region Cashier helpers
        /// <summary>The logged-in real-money player of request's UserId and their cashier record (created empty); else why not.</summary>
        private string Account(JToken request, out JObject player, out JObject cashier)
        {
            string userId = request is JObject r ? (string)r["UserId"] : null;
            player = State.PlayerById(userId);
            cashier = null;
            if (player == null || !Server.SessionsOf(userId).Any()) return "Please login first";
            if (Lobby.YN(player["IsPlayMoney"]) == "Y") return "The cashier is only for real money accounts";
            JArray table = State.Table("cashier");
            cashier = table.OfType<JObject>().FirstOrDefault(c => (string)c["UserId"] == userId);
            if (cashier == null) table.Add(cashier = new JObject { ["UserId"] = userId });
            return null;
        }

        private static JArray List(JObject cashier, string name)
        {
            if (!(cashier[name] is JArray list)) cashier[name] = list = new JArray();
            return list;
        }

        /// <summary>The rows of a list, newest first when it has a date.</summary>
        private static System.Collections.Generic.IEnumerable<JToken> Rows(JObject cashier, string name, string date) =>
            date == null ? List(cashier, name) : List(cashier, name).OrderByDescending(r => (DateTime)r[date]);

        private static void AddRow(JObject cashier, string list, string type, decimal amount, string reference) =>
            List(cashier, list).Add(new JObject { ["TYPE"] = type, ["Amount"] = amount, ["DATE"] = DateTime.UtcNow, ["REFERENCE"] = reference });

        private static JObject Conditions(JObject cashier)
        {
            if (!(cashier["WithdrawConditions"] is JObject c))
                cashier["WithdrawConditions"] = c = new JObject { ["RequiredWager"] = 0, ["AccumWager"] = 0, ["WagerChargePercent"] = 0,
                    ["ExpectedVIPPoint"] = 0, ["TotalWithdrawal"] = 0, ["TotalDeposit"] = 0, ["TDSPercent"] = 0 };
            return c;
        }

        /// <summary>The WithdrawConditionsData of withdrawing amount now, plus Eligible as a number.</summary>
        private JObject Withdrawal(JObject player, JObject cashier, decimal amount)
        {
            JObject c = Conditions(cashier);
            decimal wager = (decimal)c["AccumWager"] < (decimal)c["RequiredWager"] ? amount * (decimal)c["WagerChargePercent"] / 100 : 0;
            decimal totalWithdrawal = (decimal)c["TotalWithdrawal"] + amount, totalDeposit = (decimal)c["TotalDeposit"];
            decimal tds = Math.Max(0, Math.Min(amount, totalWithdrawal - totalDeposit)) * (decimal)c["TDSPercent"] / 100;
            decimal eligible = amount <= 0 || amount > (decimal)player["PlayerChip"] ? 0 : Math.Max(0, amount - wager - tds);
            return new JObject
            {
                ["Status"] = "Y", ["Eligible"] = eligible,
                ["WithdrawAmount"] = Money(amount), ["ActualWithdraw"] = Money(eligible), ["WagerCharge"] = Money(wager),
                ["AccumWagere"] = Money((decimal)c["AccumWager"]), ["ExpectedVIPPoint"] = Money((decimal)c["ExpectedVIPPoint"]),
                ["AccumVIP"] = Lobby.Text(player["VIPChips"]), ["TDSAmount"] = Money(tds),
                ["TotalWithdrawal"] = Money(totalWithdrawal), ["TotalDeposit"] = Money(totalDeposit)
            };
        }

        private static JObject Kyc(JObject cashier)
        {
            if (!(cashier["KYC"] is JObject kyc)) cashier["KYC"] = kyc = new JObject { ["Status"] = "NotSubmitted" };
            return kyc;
        }

        private static string KycNote(JObject kyc)
        {
            switch ((string)kyc["Status"])
            {
                case "Pending": return "Your documents were received on " + ((DateTime)kyc["SubmittedOn"]).ToString("dd MMM yyyy", CultureInfo.InvariantCulture) + " and are under review.";
                case "Approved": return "Your KYC is verified.";
                default: return "Upload your PAN card and Aadhaar card (PNG or JPEG) to withdraw your winnings.";
            }
        }

        private static bool IsImage(string base64)
        {
            byte[] data;
            try { data = Convert.FromBase64String(base64 ?? ""); }
            catch (FormatException) { return false; }
            return data.Length > 4 && ((data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47) || (data[0] == 0xFF && data[1] == 0xD8));
        }

        private void SendCredit(JObject player) =>
            Server.SendToPlayer((string)player["UserId"], "CREDITINFO", Lobby.Text(player["PlayerChip"]), Lobby.Text(player["PlayerTourneyChips"]), Lobby.Text(player["VIPChips"]));

        private static decimal Amount(JToken request) =>
            decimal.TryParse((string)request["Amount"], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) ? amount : 0;

        private static string Money(decimal amount) => amount.ToString("0.####", CultureInfo.InvariantCulture);

        private static object Line(string key, string value) => new { DisplayKey = key, DisplayValue = value };

        private static string Sha256(string text)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
        #endregion
    }
}
