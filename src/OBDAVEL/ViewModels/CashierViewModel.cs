/*
 * Backs the cashier page: it loads the player's cashier summary, tracks the tab showing and the
 * amounts typed, and posts deposit, withdrawal and cancel requests to the web API. Every request
 * names its method, sends the player's id, and reads the JSON reply into a typed object. IsBusy is
 * true for the length of each request so the page can show a loader.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.Cashier;
using OBDAVEL.WebCall;

namespace OBDAVEL.ViewModels
{
    /// <summary>
    /// The cashier page of the logged-in player: its lists as the server answers them, the tab
    /// shown, the amounts typed, and the deposit, withdrawal and cancel requests.
    /// </summary>
    public class CashierViewModel : ChangePropertyClass
    {
        #region Properties
        private CashierDetails _details;
        public CashierDetails Details
        {
            get { return _details; }
            set { SetProperty(ref _details, value, "Details"); }
        }

        private List<WithdrawData> _requestDetails;
        public List<WithdrawData> RequestDetails
        {
            get { return _requestDetails; }
            set { SetProperty(ref _requestDetails, value, "RequestDetails"); }
        }

        private string _selectedTab;
        /// <summary>DEPOSIT, WITHDRAW, BONUS or HISTORY; anything else shows the deposit.</summary>
        public string SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                // Setting the tab also raises the four tab flags, since they are computed from
                // SelectedTab and nothing else would tell the page they changed.
                SetProperty(ref _selectedTab, value, "SelectedTab");
                OnPropertyChanged("IsDepositTab");
                OnPropertyChanged("IsWithdrawTab");
                OnPropertyChanged("IsBonusTab");
                OnPropertyChanged("IsHistoryTab");
            }
        }

        public bool IsWithdrawTab { get { return SelectedTab == "WITHDRAW"; } }
        public bool IsBonusTab { get { return SelectedTab == "BONUS"; } }
        public bool IsHistoryTab { get { return SelectedTab == "HISTORY"; } }
        /// <summary>
        /// The deposit tab is the fallback: with SelectedTab null or any unknown text the other
        /// three are false and this one is true.
        /// </summary>
        public bool IsDepositTab { get { return !IsWithdrawTab && !IsBonusTab && !IsHistoryTab; } }

        private string _depositAmount;
        public string DepositAmount
        {
            get { return _depositAmount; }
            set { SetProperty(ref _depositAmount, value, "DepositAmount"); }
        }

        private string _withdrawAmount;
        public string WithdrawAmount
        {
            get { return _withdrawAmount; }
            set { SetProperty(ref _withdrawAmount, value, "WithdrawAmount"); }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value, "IsBusy"); }
        }
        #endregion

        /// <summary>
        /// Read on every use, so requests always carry the current value of
        /// App.objMainUserViewModel.UserId.
        /// </summary>
        private static int UserId { get { return App.objMainUserViewModel.UserId; } }

        #region LoadCashierDetails()
        public async Task LoadCashierDetails()
        {
            try
            {
                IsBusy = true;
                string Reply = await WebServiceCall.GetDataFromAPI("GetCashierDetails", new { UserId });
                // A failed call or bad JSON leaves the previous Details in place; the error is
                // only logged.
                Details = JsonConvert.DeserializeObject<CashierDetails>(Reply);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-LoadCashierDetails " + ex.Message.ToString());
            }
            finally
            {
                // Runs on success and failure alike, so the loader always clears.
                IsBusy = false;
            }
        }
        #endregion

        #region Requests
        /// <summary>Opens a deposit order of DepositAmount; the answer holds the payment page.</summary>
        public Task<PayGatewayDetails> GetPaymentGatewayDetails()
        {
            // The amount goes as the typed text, unchecked here; a null result means the call
            // failed.
            return Ask<PayGatewayDetails>("GetPaymentGatewayDetails", new { UserId, Amount = DepositAmount });
        }

        public Task<WithdrawConditionsData> GetWithdrawConditions()
        {
            return Ask<WithdrawConditionsData>("GetWithdrawConditions", new { UserId, Amount = WithdrawAmount });
        }

        /// <summary>Sends the withdrawal of WithdrawAmount; its key/value lines then show.</summary>
        public async Task<CashierReply> SendWithdrawRequest()
        {
            CashierReply Reply = await Ask<CashierReply>("WithdrawRequest", new { UserId, Amount = WithdrawAmount });
            // Only a "Y" status counts as success: it shows the reply's details and empties the
            // amount box, while any other status, or null, keeps the typed amount for another try.
            if (Reply != null && Reply.Status == "Y")
            {
                RequestDetails = Reply.Details;
                WithdrawAmount = "";
            }
            return Reply;
        }

        public Task<CashierReply> CancelRequest(CashierRequestRow Request)
        {
            // The reply is returned as it comes; no list here is refreshed after a cancel.
            return Ask<CashierReply>("CancelWithdrawRequest", new { UserId, Request.RequestId });
        }

        /// <summary>Posts a request while busy; null if it failed (the error is logged).</summary>
        private async Task<T> Ask<T>(string Method, object Request) where T : class
        {
            try
            {
                IsBusy = true;
                return JsonConvert.DeserializeObject<T>(await WebServiceCall.GetDataFromAPI(Method, Request));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-" + Method + " " + ex.Message.ToString());
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
