using System;
using System.Collections.Generic;
using OBDAVEL.Views.Cashier;

namespace OBDAVEL.Models
{
    /// <summary>
    /// The cashier of the logged-in player as the server answers GetCashierDetails: the rows of
    /// the cashier page's lists.
    /// </summary>
    public class CashierDetails
    {
        public List<RewardPoints> RewardPoints { get; set; }
        public List<CashierRequestRow> PendingRequests { get; set; }
        public List<UnpaidBonus> UnpaidBonuses { get; set; }
        public List<CashierTransaction> History { get; set; }
        public List<CashierTransaction> Transactions { get; set; }
    }

    public class RewardPoints
    {
        public double Points { get; set; }
        public double CreditEarn { get; set; }
        public double PointsperRewardCredit { get; set; }
    }

    /// <summary>A withdrawal request: its chips and what they pay out in Solana.</summary>
    public class CashierRequestRow
    {
        public int RequestId { get; set; }
        public DateTime Date { get; set; }
        public double Solana { get; set; }
        public double Chips { get; set; }
        public string Status { get; set; }
    }

    public class UnpaidBonus
    {
        public string BonusTitle { get; set; }
        public string BonusType { get; set; }
        public double BonusAmount { get; set; }
        public double AmountCleared { get; set; }
        public double BalanceAmount { get; set; }
        public string Status { get; set; }
    }

    /// <summary>A row of the cashier history or of the transactions.</summary>
    public class CashierTransaction
    {
        public string TYPE { get; set; }
        public double Amount { get; set; }
        public DateTime DATE { get; set; }
        public string REFERENCE { get; set; }
    }

    /// <summary>The server's answer to a cashier request: Status "Y" or "N" and its message.</summary>
    public class CashierReply
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public List<WithdrawData> Details { get; set; }
    }

    /// <summary>What a withdrawal of WithdrawAmount pays after the wager charge and the TDS.</summary>
    public class WithdrawConditionsData
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public string WithdrawAmount { get; set; }
        public string ActualWithdraw { get; set; }
        public string WagerCharge { get; set; }
        public string AccumWagere { get; set; }
        public string ExpectedVIPPoint { get; set; }
        public string AccumVIP { get; set; }
        public string TDSAmount { get; set; }
        public string TotalWithdrawal { get; set; }
        public string TotalDeposit { get; set; }
    }

    /// <summary>
    /// A deposit order as the server opens it: the payment page of the gateway and the merchant
    /// hash the gateway signs the payment with.
    /// </summary>
    public class PayGatewayDetails
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public string OrderId { get; set; }
        public string Amount { get; set; }
        public string PaymentURL { get; set; }
        public string hash { get; set; }
    }

    /// <summary>The first field of a message from the payment page.</summary>
    public class OnSuccesCall
    {
        public string Message { get; set; }
    }

    /// <summary>The gateway's transaction id of an order, sent on to the server.</summary>
    public class UpdatePayUTxnid
    {
        public string OrderId { get; set; }
        public string TxnId { get; set; }
        public string hash { get; set; }
    }

    /// <summary>The player's KYC as the server holds it, and the note it has for the player.</summary>
    public class KYCDetails
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PANCardNumber { get; set; }
        public string AdharCardNumber { get; set; }
        public string KYCNote { get; set; }
    }
}
