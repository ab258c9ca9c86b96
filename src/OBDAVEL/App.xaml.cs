/*
 * Sets up the shared state that every page reads through App's static fields, then shows a
 * LoginPage that is handed an already built MainTabPage. Sleep and resume only flip
 * ModCommon.IsAppActive.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using OBDAVEL.LanguageHelpers;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels;
using OBDAVEL.Views.LOGIN;
using OBDAVEL.Views.Lobby;
using Xamarin.Forms;

namespace OBDAVEL
{
    public partial class App : Application
    {
        #region Global Variable
        /// <summary>
        /// Assigned in the constructor, so it is null until the App has been constructed.
        /// </summary>
        public static MainUserViewModel objMainUserViewModel;
        public static TranslateExtension translateExtension = new TranslateExtension();
        public static ResourceManager ResMgr = new ResourceManager("OBDAVEL.Resources.AppResources", typeof(App).Assembly);
        public static CultureInfo CustCultureInfo = CultureInfo.InvariantCulture;
        public static string CurrencySymbol = "";
        /// <summary>
        /// Plain mutable statics: a value assigned anywhere changes it for every later reader.
        /// </summary>
        public static double DefaultFontSize8 = 8;
        public static double DefaultFontSize10 = 10;
        public static double DefaultFontSize11 = 11;
        public static double DefaultFontSize12 = 12;
        public static double DefaultFontSize13 = 13;
        public static double DefaultFontSize14 = 14;
        public static double DefaultFontSize15 = 15;
        public static double DefaultFontSize16 = 16;
        public static double DefaultFontSize18 = 18;
        public static double DefaultFontSize19 = 19;
        public static double DefaultFontSize20 = 20;
        public static double DefaultFontSize22 = 22;
        public static double DefaultFontSize25 = 25;
        public static List<string> PlayerCardsList = new List<string>();
        #endregion

        public App()
        {
            InitializeComponent();
            // Runs before the view model and the pages are created, so any defaults it sets are in
            // place when their constructors run.
            ModCommon.SetDefaultValues();
            objMainUserViewModel = new MainUserViewModel();
            MainPage = new LoginPage(new MainTabPage());
        }

        /// <summary>
        /// The navigation of the page shown after login (MainTabPage): the pages opened from the
        /// lobbies go over it.
        /// </summary>
        public INavigation HomePage
        {
            // Reads MainPage on each call, so it returns the navigation of whichever page is
            // MainPage at that moment.
            get { return MainPage.Navigation; }
        }

        protected override void OnSleep()
        {
            ModCommon.IsAppActive = false;
        }

        protected override void OnResume()
        {
            ModCommon.IsAppActive = true;
        }
    }
}
