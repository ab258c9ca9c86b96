/*
 * Shows a popup that lists facts about one tournament as label/value rows, with labels in Spanish
 * when the app language is "es" and in English otherwise. Each time the page appears,
 * OnSetTourneyData awaits GetTourneyInfoData, which asks the web API for the tournament named by
 * TourneyId and deserializes the JSON reply. It then rebuilds the row collection and binds it to
 * the list view. TourneyId and MyRank should be set before the popup is shown, since both are read
 * when it appears.
 */
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyInfo : PopupPage, IDisposable
    {
        public bool IsPageOpen = false;
        public string TourneyId;
        public string MyRank;
        /// <summary>
        /// The same collection instance is cleared and refilled on each appearance rather than
        /// replaced.
        /// </summary>
        private ObservableCollection<TourneyListClass> TourneyDatalist = new ObservableCollection<TourneyListClass>();
        readonly CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();

        public TourneyInfo()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            OnSetTourneyData();
        }

        /// <summary>
        /// Being async void, callers cannot await it, so every failure is caught and logged here.
        /// </summary>
        public async void OnSetTourneyData()
        {
            try
            {
                // Clearing first keeps rows from piling up when the popup appears more than once.
                TourneyDatalist.Clear();

                GetTourneyData mGetTourneyData = await GetTourneyInfoData();

                // This is null when the call fails or the response deserializes to null; no rows
                // are shown then.
                if (mGetTourneyData != null)
                {
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "ID del Torneo : " : "Tournament ID : ", Value = TourneyId });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Tipo : " : "Type : ", Value = mGetTourneyData.Gametype });

                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Límite : " : "Limit : ", Value = mGetTourneyData.Limit });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Tiempo acción : " : "Action Time : ", Value = mGetTourneyData.MoveTime });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Banco de tiempo : " : "Time Bank : ", Value = mGetTourneyData.BonusTime });
                    // Substring(5) drops the first five characters, so "abcde7" shows "7". A rank
                    // shorter than five characters throws, the catch logs it, and ItemsSource is
                    // left unassigned.
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Mi posición : " : "My Position : ", Value = MyRank != null ? MyRank.Substring(5) : "-" });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Nivel Actual : " : "Current Level : ", Value = mGetTourneyData.CurrentLevel });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Próximo Nivel : " : "Next Level : ", Value = mGetTourneyData.NextLevel });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Puestos Pagos : " : "Places Paid : ", Value = mGetTourneyData.CurrentPlacesPaid });
                    // The prize total goes through the currency converter with the "WithoutSymbol"
                    // parameter and the app's culture, and the result is cast to string.
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Bote de Premios : " : "Prize Pool : ", Value = (string)ObjCurrencyConverter.Convert(mGetTourneyData.TotalPrize, typeof(string), "WithoutSymbol", App.CustCultureInfo) });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Pila más alta : " : "Highest Stack : ", Value = mGetTourneyData.LargestStack });

                    TourneyDatalist.Add(new TourneyListClass { HeaderName = SettingsImplementationChanges.Lang == "es" ? "Pila promedio : " : "Average Stack : ", Value = mGetTourneyData.AverageStack });

                    // Assigned only after every row is added, so a failure partway through binds
                    // nothing.
                    TourneyInfoList.ItemsSource = TourneyDatalist;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand TourneyInfo OnSetTourneyData() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        private async Task<GetTourneyData> GetTourneyInfoData()
        {
            GetTourneyData ObjTourneyInfo = new GetTourneyData();
            try
            {
                var TourneyInfoList = new TourneyLobbyFilter { TourId = TourneyId };
                // The tournament id travels in a TourneyLobbyFilter under the "GetTourneyInfoData"
                // method name.
                string Querystring = await WebServiceCall.GetDataFromAPI("GetTourneyInfoData", TourneyInfoList);
                ObjTourneyInfo = JsonConvert.DeserializeObject<GetTourneyData>(Querystring);
            }
            catch (Exception ex)
            {
                // Any exception from the call or from deserializing yields null, which the caller
                // treats as "show nothing".
                ObjTourneyInfo = null;
                ModCommon.TraceLog("Error TourneyInfo-GetTourneyInfoData " + ex.Message.ToString());
            }

            return ObjTourneyInfo;
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Popping only when the popup stack is non-empty avoids popping from an empty stack.
            // The pop is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returns false, so the back press is not reported as handled by this page.
            return false;
        }

        #region Dispose
        /// <summary>
        /// Wraps a zero pointer with ownsHandle false, so disposing it releases no native resource.
        /// </summary>
        readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        ~TourneyInfo()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;
        /// <summary>
        /// The disposed flag makes repeat calls no-ops. The handle is disposed only on the explicit
        /// Dispose path, not from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
