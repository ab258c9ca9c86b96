/*
 * Shows a web banner inside a Xamarin.Forms view, with the CallFrom bindable property choosing the
 * top or bottom banner page. Setting CallFrom fires a static change callback that calls
 * LoadContent. LoadContent first shows a dark blank HTML page, waits one second, then points the
 * WebView at the live URL.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using OBDAVEL.UtilityClasses;

namespace OBDAVEL.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppBanners : ContentView
    {
        public event FromCallChangeEvent CallChange;
        /// <summary>
        /// Registered as "CallFrom" with default "TopBanner". Setting CallFrom later loads that
        /// banner.
        /// </summary>
        public static readonly BindableProperty CallFromProperty = BindableProperty.Create("CallFrom", typeof(string),
            typeof(AppBanners), "TopBanner", BindingMode.TwoWay, null, OnCallFromChanged);
        public AppBanners() {
            InitializeComponent();
            // Both sources are built once and reused; each load only rewrites liveSource.Url.
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
            // If CallFrom already holds "TopBanner", setting the same value does not fire
            // OnCallFromChanged, so the load below still runs.
            if (this.ClassId == "TopBanner") {
                CallFrom = "TopBanner";
            }
            // Attribute values from XAML are applied after the constructor, so this call normally
            // sees the default "TopBanner"; CallFrom="BottomBanner" then reloads through the change
            // callback.
            LoadContent(CallFrom);
        }

        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        public bool IsPageOpen = false;
        public string CallFrom {
            get { return (string)GetValue(CallFromProperty); }
            set { SetValue(CallFromProperty, value); }
        }

        static void OnCallFromChanged(BindableObject bindable, object oldValue, object newValue) {
            ((AppBanners)bindable).LoadContent((string)newValue);
        }

        /// <summary>
        /// Any CallFrom value other than the two banner names leaves the WebView untouched.
        /// </summary>
        public async void LoadContent(string CallFrom) {
            try {
                if (CallFrom == "TopBanner") {
                    // A play-money user gets the "-ios" page and everyone else gets the "-android"
                    // page.
                    liveSource.Url = ModCommon.IsPlayMoneyUser ? ModCommon.BaseURL + "APP/mobile/topbanner-ios.asp" : ModCommon.BaseURL + "APP/mobile/topbanner-android.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    // Because liveSource is shared, a top load followed quickly by a bottom load
                    // leaves both delayed assignments showing the bottom URL.
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "BottomBanner") {
                    liveSource.Url = ModCommon.IsPlayMoneyUser ? ModCommon.BaseURL + "APP/mobile/bottombanner-ios.asp" : ModCommon.BaseURL + "APP/mobile/bottombanner-android.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
            }
            catch (Exception ex) {
                // This is async void, so the catch is the only place these errors surface; they
                // are logged and swallowed.
                ModCommon.TraceLog("Error  AppBannersWebView LoadContent " + ex.Message + ex.StackTrace);
            }
        }
    }
}
