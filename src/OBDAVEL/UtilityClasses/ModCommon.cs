/*
 * Shared static state and helpers for the whole app. It holds server hosts and ports per game
 * type, service URLs, session flags, the card-deck prefix, timers and popup references that many
 * pages read. LoadDefaults replaces the main host, port and URLs from an encrypted server reply.
 * SetDefaultValues fills CurrentDevice, the UTC offset and the deck prefix that GetDeckCard uses.
 * TraceLog sends error text over the socket client with a CurrentDevice prefix, so before
 * SetDefaultValues runs that prefix is blank. UnsubscribeMessage undoes session setup: it resets
 * flags, removes MessagingCenter handlers, stops timers and clears shared lists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CommanPages;
using OBDAVEL.Views.Lobby;
using OBDAVEL.WebCall;
using Newtonsoft.Json;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using static OBDAVEL.App;

namespace OBDAVEL.UtilityClasses
{
    public class ModCommon
    {
        #region Required Properties
        private static string IPAddr = "203.0.113.10";
        public static string DeviceName = "";
        /// <summary>
        /// Starts with the value of IPAddr. LoadDefaults overwrites it from the server reply and
        /// writes a fixed host back when loading fails.
        /// </summary>
        public static string IP_ADDRESS = IPAddr;

        /// <summary>
        /// GetServerIPPort reads these per-game hosts and ports in pairs. The ports are strings and
        /// are returned as strings, unlike PORT, which is an int.
        /// </summary>
        public static string TEXASIP_ADDRESS = "203.0.113.20";
        public static string OMAHAIP_ADDRESS = "203.0.113.20";
        public static string OMAHAHILOIP_ADDRESS = "203.0.113.20";
        public static string OMAHAHILO5IP_ADDRESS = "203.0.113.20";
        public static string OMAHACAPADOIP_ADDRESS = "203.0.113.20";
        public static string TEENPATTIIP_ADDRESS = "203.0.113.20";
        public static string TEXASRITIP_ADDRESS = "203.0.113.20";
        public static string OMAHARITIP_ADDRESS = "203.0.113.20";
        public static string TOURNAMENTIP_ADDRESS = "203.0.113.20";
        public static string OMAHA5IP_ADDRESS = "203.0.113.20";
        public static string OMAHA6IP_ADDRESS = "203.0.113.20";
        public static string OMAHA6IPRIT_ADDRESS = "203.0.113.20";
        public static string OMAHA7IP_ADDRESS = "203.0.113.20";
        public static string OMAHA7IPRIT_ADDRESS = "203.0.113.20";

        public static bool IsPassChanged = false;
        public static string OMAHA5RITIP_ADDRESS = "203.0.113.20";
        public static string SHORTDECKTEXASIP_ADDRESS = "203.0.113.20";

        public static int PORT = 9660;
        public static string TEXASPORT = "9801";
        public static string TEXASRITPORT = "9804";
        public static string TEENPATTIPORT = "0000";
        public static string SHORTDECKTEXASPORT = "0000";
        public static string OMAHAPORT = "9802";
        public static string OMAHARITPORT = "9805";
        public static string OMAHAHILOPORT = "9803";
        public static string OMAHAHILO5PORT = "0000";
        public static string OMAHACAPADOPORT = "0000";
        public static string OMAHA5PORT = "9806";
        public static string OMAHA6PORT = "9812";
        public static string OMAHA6PORTRIT = "9817";
        public static string OMAHA7PORT = "9813";
        public static string OMAHA7PORTRIT = "9814";
        public static string OMAHA5RITPORT = "9807";
        public static string TOURNAMENTPORT = "9880";

        public static string WebAPi = "https://ws.poker-site.example/MobileAPI/mobilewebapi.aspx/";
        public static string MainAPIService_URL = "https://ws1.game-provider.example/ProviderWS/providerapi.aspx/";
        public static string BaseURL = "https://www.poker-site.example/";
        public static string UpdateURL = "https://www.poker-site.example/";
        public static string SkinName = "OBDAVEL";
        public static string isPrintLogs = "N";
        public static string SolanaAPI = "https://www.poker-site.example/";

        /// <summary>
        /// Local offset from UTC in minutes, including the daylight delta while daylight saving is
        /// in effect; set by SetDefaultValues.
        /// </summary>
        public static double TotalOffsetMinutes = 0.00;
        public static string CurrentVersion = "";
        public static string AndroidVersion = "";
        public static string IOSVersion = "";
        /// <summary>
        /// UnsubscribeMessage resets IsVersionChecked to false, IsPlayMoneyUser to true and
        /// IsDefaultValuesLoaded to false.
        /// </summary>
        public static bool IsVersionChecked = false;
        public static bool IsIOSApproved = false;
        public static string IOSDownloadLink = "SAMPLEAPP  IOS";
        public static bool IsPlayMoneyUser = true;
        public static bool IsDefaultValuesLoaded = false;
        public static string MYLATITUDE = "0.0";
        public static string MYLONGITUDE = "0.0";
        public static string MyIPAddress;
        public static string CommonColorCode = "#f3f3f3";

        /// <summary>
        /// UnsubscribeMessage only stops CreditInfoTimer and keeps it assigned.
        /// SendPlayerLocationTimer is stopped, released and set to null there.
        /// </summary>
        public static SharedTimer CreditInfoTimer;
        public static SharedTimer SendPlayerLocationTimer;

        /// <summary>
        /// GetCurrentDevice sets this to "A" or "I"; on any other platform it keeps its current
        /// value.
        /// </summary>
        public static string OS = "A";
        /// <summary>
        /// Image-name prefix for card faces; SetFaceCard chooses it and GetDeckCard prepends it.
        /// </summary>
        public static string PlayerCardDeck = "d_";
        public static bool IsChatBan = false;
        /// <summary>
        /// Fixed at eight entries, each starting as the default Point (0, 0).
        /// </summary>
        public static Point[] ScallingArray = new Point[8];
        /// <summary>
        /// Gates every CustomToast method except DisplayMsg.
        /// </summary>
        public static bool IsAppActive = true;
        public static bool IsGameTableOpen = false;
        public static string CurrentDevice;
        public static string BlockTableChat = "N";
        public static string AllowWatcherChat = "N";
        public static List<HandVisualizerDataList> ObjHandVisualizerList = new List<HandVisualizerDataList>();
        public static string DeviceIMEI = "";
        public static bool IsUserLogin = false;
        public static int MaxTableOpenCount = 3;
        public static ObservableCollection<AutoPopupTournamentClass> RunningTourneyList = new ObservableCollection<AutoPopupTournamentClass>();
        /// <summary>
        /// A ConcurrentDictionary, so it can be read and written from several threads without extra
        /// locking; UnsubscribeMessage clears it.
        /// </summary>
        public static ConcurrentDictionary<string, int> ActiveGameList = new ConcurrentDictionary<string, int>();
        internal static int myVIPLevel;
        public static string allowBelowMinRealodCredit;
        public static bool IsGarbageCollectorCall = false;
        public static int IsCheck = 0;
        public static bool isCheckedLocationPermission = false;
        public static ObjInvokeGameTable ImplemultiTable;
        public static GamePageLoadingPopup ObjGamePageLoadingPopup;
        /// <summary>
        /// SetDefaultValues fills this only while daylight saving is in effect; otherwise it keeps
        /// its previous value.
        /// </summary>
        public static DaylightTime daylightTime;

        private static string LogFileName = "";
        public static GameTypeList ObjGameTypeList;
        #endregion

        #region Common Methods
        /// <summary>
        /// Abbreviates using invariant-culture custom formats, in which each comma just before the
        /// decimal point divides by 1000. For example, 1234567890 gives "1.235B", 2500000 gives
        /// "2.5M", 1500 gives "1.5K" and -1500 gives "-1.5K". Values from -999 to 999 print
        /// unchanged, and 1000 prints "1K" because # digits are dropped when they are zero.
        /// </summary>
        public static string ToKMB(double num)
        {
            if (num > 999999999 || num < -999999999)
            {
                return num.ToString("0,,,.###B", CultureInfo.InvariantCulture);
            }

            if (num > 999999 || num < -999999)
            {
                return num.ToString("0,,.##M", CultureInfo.InvariantCulture);
            }

            if (num > 999 || num < -999)
            {
                return num.ToString("0,.#K", CultureInfo.InvariantCulture);
            }

            return num.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text that already contains K, M or B anywhere (case-sensitive) is returned as is.
        /// Anything else gets App.CurrencySymbol appended, so "250" becomes "250" followed by the
        /// symbol. Null and empty strings come back unchanged.
        /// </summary>
        public static string ToValidKMB(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (str.Contains("K") || str.Contains("M") || str.Contains("B"))
                {
                    return str;
                }
                else
                {
                    return str + App.CurrencySymbol;
                }
            }
            else
                return str;
        }

        /// <summary>
        /// Daylight saving is tested once, for the current moment, and that single result drives
        /// both steps below, so daylightTime is read only after it has been filled.
        /// GetCurrentDevice runs first and also sets OS; SetFaceCard runs last.
        /// </summary>
        public static void SetDefaultValues()
        {
            CurrentDevice = GetCurrentDevice();
            DateTime myDate = DateTime.Now;
            bool isDaylightSaving = TimeZoneInfo.Local.IsDaylightSavingTime(myDate);
            if (isDaylightSaving)
            {
                System.TimeZone localZone = System.TimeZone.CurrentTimeZone;
                daylightTime = localZone.GetDaylightChanges(DateTime.Today.Year);
            }

            if (isDaylightSaving)
            {
                // Example: a base offset of 60 minutes plus a 60-minute daylight delta gives 120;
                // outside daylight saving the same zone gives 60.
                TotalOffsetMinutes = (TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes + daylightTime.Delta.TotalMinutes);
            }
            else
            {
                TotalOffsetMinutes = TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes;
            }

            SetFaceCard();
        }

        /// <summary>
        /// Returns a two-element array: element 0 is the host and element 1 the port string. The
        /// four tournament types share one endpoint, BIGO uses the OMAHAHILO5 pair, and any
        /// unlisted type falls back to the TEXAS pair.
        /// </summary>
        public static string[] GetServerIPPort(GameType gameType)
        {
            switch (gameType)
            {
                case GameType.TEXAS:
                    return new string[] { TEXASIP_ADDRESS, TEXASPORT };
                case GameType.OMAHA:
                    return new string[] { OMAHAIP_ADDRESS, OMAHAPORT };
                case GameType.OMAHAHILO:
                    return new string[] { OMAHAHILOIP_ADDRESS, OMAHAHILOPORT };
                case GameType.OMAHACAPADO:
                    return new string[] { OMAHACAPADOIP_ADDRESS, OMAHACAPADOPORT };
                case GameType.TEENPATTI:
                    return new string[] { TEENPATTIIP_ADDRESS, TEENPATTIPORT };
                case GameType.TEXASRIT:
                    return new string[] { TEXASRITIP_ADDRESS, TEXASRITPORT };
                case GameType.OMAHARIT:
                    return new string[] { OMAHARITIP_ADDRESS, OMAHARITPORT };
                case GameType.OMAHA5:
                    return new string[] { OMAHA5IP_ADDRESS, OMAHA5PORT };
                case GameType.OMAHA5RIT:
                    return new string[] { OMAHA5RITIP_ADDRESS, OMAHA5RITPORT };
                case GameType.TEXASSTT:
                case GameType.TEXASMTT:
                case GameType.OMAHASTT:
                case GameType.OMAHAMTT:
                    return new string[] { TOURNAMENTIP_ADDRESS, TOURNAMENTPORT };
                case GameType.SHORTDECKTEXAS:
                    return new string[] { SHORTDECKTEXASIP_ADDRESS, SHORTDECKTEXASPORT };
                case GameType.BIGO:
                    return new string[] { OMAHAHILO5IP_ADDRESS, OMAHAHILO5PORT };
                case GameType.OMAHA6:
                    return new string[] { OMAHA6IP_ADDRESS, OMAHA6PORT };
                case GameType.OMAHA6RIT:
                    return new string[] { OMAHA6IPRIT_ADDRESS, OMAHA6PORTRIT };
                case GameType.OMAHA7:
                    return new string[] { OMAHA7IP_ADDRESS, OMAHA7PORT };
                case GameType.OMAHA7RIT:
                    return new string[] { OMAHA7IPRIT_ADDRESS, OMAHA7PORTRIT };
                default:
                    return new string[] { TEXASIP_ADDRESS, TEXASPORT };
            }
        }

        public static void LogWriter(string MessageFunction, Exception ex)
        {

        }
        #endregion

        //Get IP Address
        #region GetIPAddress()
        /// <summary>
        /// Get My IP-Address
        /// </summary>
        public static async Task GetMyIPAddress()
        {
            try
            {
                // The locally reported address is stored first, so it stays in place if the web
                // call throws or returns blank.
                MyIPAddress = DependencyService.Get<IIPAddressManager>().GetIPAddress();

                string response;
                response = await WebServiceCall.GetDataFromAPI("GetMyIP", null);
                // A non-blank reply is parsed as a JSON string and replaces the local address.
                if (!string.IsNullOrWhiteSpace(response))
                {
                    MyIPAddress = JsonConvert.DeserializeObject<string>
                         (response);
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error Login-GetMyIPAddress " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Set Device Name
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentDevice()
        {
            // Returns "ANDROID" or "iOS" and sets OS to match. On any other platform it returns an
            // empty string and leaves OS unchanged.
            string Device = "";
            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                Device = "ANDROID";
                OS = "A";
            }
            else if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                Device = "iOS";
                OS = "I";
            }

            return Device;
        }

        /// <summary>
        /// Get Game MetaData 
        /// </summary>
        /// <returns></returns>
        public static async Task GetGameList()
        {
            // Fetches the game list into ObjGameTypeList and replaces DisplayString with a
            // translated label for each GameID matched below; unmatched IDs keep the text sent by
            // the server. Any exception during the fetch, parse or loop is traced and swallowed,
            // so the list may be missing or only partly translated.
            try
            {
                string response;
                response = await WebServiceCall.GetDataFromAPI("GetGameList", "");

                ObjGameTypeList = JsonConvert.DeserializeObject<GameTypeList>(response);

                if (ObjGameTypeList != null)
                {
                    // The checks are separate ifs on exact string IDs. Because the IDs differ,
                    // each game matches at most one of them.
                    foreach (GameList objGame in ObjGameTypeList.ObjGameListDetails)
                    {
                        if (objGame.GameID == "1")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerTexasHoldem");
                        }
                        if (objGame.GameID == "2")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmaha");
                        }
                        if (objGame.GameID == "3")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmahaHILO");
                        }
                        if (objGame.GameID == "8")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerSTT");
                        }
                        if (objGame.GameID == "9")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerMTT");
                        }
                        if (objGame.GameID == "10")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOMAHASTT");
                        }
                        if (objGame.GameID == "11")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOMAHAMTT");
                        }
                        if (objGame.GameID == "13")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwice");
                        }
                        if (objGame.GameID == "14")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwiceOmaha");
                        }
                        if (objGame.GameID == "18")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmaha5Card");
                        }
                        if (objGame.GameID == "19")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwiceOmaha5Card");
                        }
                        if (objGame.GameID == "23")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmaha6Card");
                        }
                        if (objGame.GameID == "24")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwiceOmaha6Card");
                        }
                        if (objGame.GameID == "25")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmaha7Card");
                        }
                        if (objGame.GameID == "26")
                        {
                            objGame.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwiceOmaha7Card");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-GetGameList " + ex.Message.ToString());
            }
        }

        public static async Task LoadDefaults()
        {
            try
            {
                Encryption ObjEncrypt = new Encryption();

                // The token has the form "1|skin|random" and is encrypted before sending. The
                // random part makes the token differ on each call.
                string Data = ObjEncrypt.Encrypt("1|" + SkinName + "|" + GetRandomString());

                ClientVerion ObjClientVerion = new ClientVerion
                {
                    ClientToken = Data
                };

                string response = await WebServiceCall.GetDataDefaultAPI("GetClientDetails/" + SkinName, ObjClientVerion);

                // The reply is deserialized as a plain object, and its ToString result is what
                // gets decrypted. A null or empty result leaves every value unchanged and
                // IsDefaultValuesLoaded false.
                var Result = JsonConvert.DeserializeObject
                    <object>(response);

                if (Result != null && Result.ToString() != "")
                {
                    // Set before the reply is parsed, so it stays true even if a later index or
                    // conversion throws.
                    IsDefaultValuesLoaded = true;

                    // Fields are read by position: 0 host, 1 port, 3 web API URL, 5 update URL, 6
                    // base URL, 7 iOS approval flag, 9 log flag and 10 iOS download link; fields
                    // 2, 4 and 8 are not read. With fewer than 11 fields, reading index 10 throws
                    // after the host, port, web API URL, base URL and approval flag have already
                    // been written.
                    string[] sResults = ObjEncrypt.Decrypt(Result.ToString()).Split('|');

                    IP_ADDRESS = sResults[0];
                    // Non-numeric port text makes Convert.ToInt32 throw, which sends control to
                    // the catch.
                    PORT = Convert.ToInt32(sResults[1]);
                    WebAPi = sResults[3];
                    BaseURL = sResults[6];
                    // "Y" in any casing approves; any other value, including empty, gives false.
                    IsIOSApproved = sResults[7].ToUpper() == "Y" ? true : false;
                    IOSDownloadLink = sResults[10];
                    isPrintLogs = sResults[9];
                    UpdateURL = sResults[5];
                }
            }
            catch (Exception ex)
            {
                // The catch restores only the host, port and web API URL. Other values assigned
                // before the exception keep what was written.
                IP_ADDRESS = "203.0.113.10";
                PORT = 9660;
                WebAPi = "https://ws.poker-site.example/MobileAPI/mobilewebapi.aspx/";
                TraceLog("Error ModCommon-LoadDefaults " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Removes the period from Path.GetRandomFileName, leaving only lowercase letters and
        /// digits. If that call throws, a fixed word is returned instead.
        /// </summary>
        public static string GetRandomString()
        {
            try
            {
                string path = Path.GetRandomFileName();
                path = path.Replace(".", ""); // Remove period.
                return path;
            }
            catch (Exception ex)
            {
                return "Encryption";
            }
        }

        /// <summary>
        /// Sends the message as a tab-separated APPSERRORLOG command: user email, a literal 1, then
        /// the text, ending in a newline. Any failure is swallowed, for example when the view model
        /// or socket client does not exist yet. Logging therefore never throws to the caller, and
        /// messages sent at such times are lost.
        /// </summary>
        public static void TraceLog(String msg)
        {
            try
            {
                msg = CurrentDevice + "- " + msg;
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("APPSERRORLOG\t{0}\t1\t{1}\n",
                               App.objMainUserViewModel.UserEmail, msg));
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// Example: with PlayerCardDeck "d_" and CardNo 12 the result is "d_12.png". The number is
        /// used as given, with no range check.
        /// </summary>
        public static string GetDeckCard(int CardNo)
        {

            return ModCommon.PlayerCardDeck + CardNo + ".png";
        }

        /// <summary>
        /// Matches six lowercase hex codes exactly and case-sensitively. Any other code, including
        /// uppercase forms and null, gets "name_chips.png".
        /// </summary>
        public static string GetColorImageBG(string ColorCode)
        {
            try
            {
                if (ColorCode == "#ff84ff")
                {
                    return "playerbox_bg_Purple.png";
                }
                else if (ColorCode == "#83d7c0")
                {
                    return "playerbox_bg_SeaGreen.png";
                }
                else if (ColorCode == "#00abe1")
                {
                    return "playerbox_bg_Blue.png";
                }
                else if (ColorCode == "#f3595b")
                {
                    return "playerbox_bg_red.png";
                }
                else if (ColorCode == "#ffc875")
                {
                    return "playerbox_bg_Yellow.png";
                }
                else if (ColorCode == "#37c766")
                {
                    return "playerbox_bg_green.png";
                }
                else
                {
                    return "name_chips.png";
                }
            }
            catch (Exception e)
            {
                return "name_chips.png";
            }
        }

        /// <summary>
        /// Example: CardNo 7 gives "Smallcard/Tc_7.png", with no range check.
        /// </summary>
        public static string GetMultiTabCard(int CardNo)
        {
            return "Smallcard/Tc_" + CardNo + ".png";
        }

        /// <summary>
        /// Session flags and alertSounds are reset first, before any step that could throw. Each
        /// Unsubscribe call removes subscriptions made with the current App as subscriber for that
        /// message name and argument signature. An exception anywhere in this outer block jumps to
        /// the outer catch and skips every remaining step, including the list clearing at the end.
        /// </summary>
        public static void UnsubscribeMessage()
        {
            try
            {
                ModCommon.IsUserLogin = false;
                ModCommon.IsVersionChecked = false;
                ModCommon.IsDefaultValuesLoaded = false;
                ModCommon.IsPlayMoneyUser = true;
                AnimationCLS.alertSounds = null;

                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "LoadValuesAfterLogin");
                MessagingCenter.Unsubscribe<App, string[]>((App)Xamarin.Forms.Application.Current, "OPENTOURNAMENTTABLE");
                MessagingCenter.Unsubscribe<App, bool>((App)Xamarin.Forms.Application.Current, "ShowTableGameTable");
                MessagingCenter.Unsubscribe<App, string>((App)Xamarin.Forms.Application.Current, "UpdatePlayerNickName");
                MessagingCenter.Unsubscribe<byte[]>((App)Xamarin.Forms.Application.Current, "ImageSelected");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "ChangeTableTheme");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "ChangeTopHeader");
                MessagingCenter.Unsubscribe<App, string[]>((App)Xamarin.Forms.Application.Current, "SetPlayerNoteColor");
                MessagingCenter.Unsubscribe<App, string>((App)Xamarin.Forms.Application.Current, "ChangePlayerAvatar");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "CloseApplication");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "SENDTOURNAMENTSETTINGS");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "ApplicationResume");
                MessagingCenter.Unsubscribe<App, bool>((App)Xamarin.Forms.Application.Current, "SetDirectLoginPage");

                App.objMainUserViewModel.IsFreeChipPopupClosed = true;
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "RefreshMTTList");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "AddNoInternetConnection");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "RemoveNoInternetConnection");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "AddLoadingPage");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "RemoveLoadingPage");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "SetMenuOptionTabActive");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "OpenCashierPage");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "OpenBonusPage");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "AddGameLoadingPage");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "RemoveGameLoadingPage");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "SETPROFILEPAGE");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "SETCASHGAMEPAGE");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "SETTURNIESPAGE");
                MessagingCenter.Unsubscribe<App, string>((App)Xamarin.Forms.Application.Current, "ShowLogoutPage");
                MessagingCenter.Unsubscribe<App, string>((App)Xamarin.Forms.Application.Current, "CloseTab");
                MessagingCenter.Unsubscribe<App, object>((App)Xamarin.Forms.Application.Current, "CardTabInfo");
                MessagingCenter.Unsubscribe<App, object>((App)Xamarin.Forms.Application.Current, "ShowTableFromActiveList");
                MessagingCenter.Unsubscribe<App, string>((App)Xamarin.Forms.Application.Current, "CloseTableFromActiveList");
                MessagingCenter.Unsubscribe<App, string[]>((App)Xamarin.Forms.Application.Current, "ActiveTableList");
                MessagingCenter.Unsubscribe<App, string>((App)Xamarin.Forms.Application.Current, "UpdateAppVesion");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "CHANGETABLEID");
                MessagingCenter.Unsubscribe<App, TournamentInfo>((App)Xamarin.Forms.Application.Current, "AddTourneyWatcherTables");
                MessagingCenter.Unsubscribe<App, string[]>((App)Xamarin.Forms.Application.Current, "OPENVISUALIZERFILTER");
                MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "OnStandup");

                // CreditInfoTimer stays assigned after stopping. The location timer is also
                // released and set to null, so it has to be created again before it can be used.
                if (ModCommon.CreditInfoTimer != null)
                {
                    ModCommon.CreditInfoTimer.Stop();
                }

                if (ModCommon.SendPlayerLocationTimer != null)
                {
                    ModCommon.SendPlayerLocationTimer.Stop();
                    ModCommon.SendPlayerLocationTimer.ReleaseMemory();
                    ModCommon.SendPlayerLocationTimer = null;
                }

                // Sound disposal and popup clearing have their own try, so a failure there still
                // lets the shared lists be cleared below.
                try
                {
                    if (null != AnimationCLS.BombEmojiSounds)
                    {
                        AnimationCLS.BombEmojiSounds.Dispose();
                        AnimationCLS.BombEmojiSounds = null;
                    }

                    if (null != AnimationCLS.CockEmojiSounds)
                    {
                        AnimationCLS.CockEmojiSounds.Dispose();
                        AnimationCLS.CockEmojiSounds = null;
                    }

                    if (null != AnimationCLS.CoinEmojiSounds)
                    {
                        AnimationCLS.CoinEmojiSounds.Dispose();
                        AnimationCLS.CoinEmojiSounds = null;
                    }

                    if (null != AnimationCLS.DogEmojiSounds)
                    {
                        AnimationCLS.DogEmojiSounds.Dispose();
                        AnimationCLS.DogEmojiSounds = null;
                    }
                    if (null != AnimationCLS.GhostEmojiSounds)
                    {
                        AnimationCLS.GhostEmojiSounds.Dispose();
                        AnimationCLS.GhostEmojiSounds = null;
                    }
                    if (null != AnimationCLS.KissEmojiSounds)
                    {
                        AnimationCLS.KissEmojiSounds.Dispose();
                        AnimationCLS.KissEmojiSounds = null;
                    }
                    if (null != AnimationCLS.MoneyMakerEmojiSounds)
                    {
                        AnimationCLS.MoneyMakerEmojiSounds.Dispose();
                        AnimationCLS.MoneyMakerEmojiSounds = null;
                    }
                    if (null != AnimationCLS.RoseEmojiSounds)
                    {
                        AnimationCLS.RoseEmojiSounds.Dispose();
                        AnimationCLS.RoseEmojiSounds = null;
                    }
                    if (null != AnimationCLS.TomatoEmojiSounds)
                    {
                        AnimationCLS.TomatoEmojiSounds.Dispose();
                        AnimationCLS.TomatoEmojiSounds = null;
                    }
                    if (null != AnimationCLS.TurtleEmojiSounds)
                    {
                        AnimationCLS.TurtleEmojiSounds.Dispose();
                        AnimationCLS.TurtleEmojiSounds = null;
                    }
                    if (null != AnimationCLS.WaterEmojiSounds)
                    {
                        AnimationCLS.WaterEmojiSounds.Dispose();
                        AnimationCLS.WaterEmojiSounds = null;
                    }
                    if (null != AnimationCLS.WinnerEmojiSounds)
                    {
                        AnimationCLS.WinnerEmojiSounds.Dispose();
                        AnimationCLS.WinnerEmojiSounds = null;
                    }

                    if (null != ModCommon.ObjGamePageLoadingPopup)
                    {
                        ModCommon.ObjGamePageLoadingPopup = null;
                    }
                    if (null != ModCommon.ImplemultiTable)
                    {
                        ModCommon.ImplemultiTable = null;
                    }
                }
                catch (Exception ex)
                {
                    //ignored
                }


                // Clearing these last empties the running tournaments, player cards, active games
                // and hand visualizer data, so nothing from this session remains in them.
                RunningTourneyList.Clear();
                App.PlayerCardsList.Clear();
                ModCommon.ActiveGameList.Clear();
                ModCommon.ObjHandVisualizerList.Clear();
            }
            catch (Exception ex)
            {
                //ignored
            }
        }

        /// <summary>
        /// Pulses the image: the scale shrinks by 0.1 over 100 ms and returns over another 100 ms.
        /// The scale is captured first, so 1.0 goes to 0.9 and back to 1.0. Because the method is
        /// async void, callers cannot await it.
        /// </summary>
        public static async void ImageEffect(Image ObjImage)
        {

            var DefaultScale = ObjImage.Scale;

            await ObjImage.ScaleTo(DefaultScale - 0.1, 100);
            await ObjImage.ScaleTo(DefaultScale, 100);
        }

        /// <summary>
        /// Maps the stored CARDDECK setting to a file prefix. An unmatched setting leaves
        /// PlayerCardDeck as it was, so the "d_" default stays in effect.
        /// </summary>
        public static void SetFaceCard()
        {
            try
            {
                if (SettingsImplementationChanges.CARDDECK == "facecards1")
                {
                    ModCommon.PlayerCardDeck = "c_";
                }
                else if (SettingsImplementationChanges.CARDDECK == "facecards2")
                {
                    ModCommon.PlayerCardDeck = "d_";
                }
                else if (SettingsImplementationChanges.CARDDECK == "facecards3")
                {
                    ModCommon.PlayerCardDeck = "f_";
                }
                else if (SettingsImplementationChanges.CARDDECK == "facecards4")
                {
                    ModCommon.PlayerCardDeck = "e_";
                }
            }
            catch (Exception ex)
            {
                //Ignored
            }
        }

        /// <summary>
        /// Swallows any exception from the console write, so debug output never interrupts the
        /// caller.
        /// </summary>
        public static void ConsoleWriteLine(string Message)
        {
            try
            {
                Console.WriteLine(Message);
            }
            catch (Exception ex)
            {
                //Ignored
            }
        }

        /// <summary>
        /// Reuses one popup instance, created on first use. IsPageOpen is set before PushAsync is
        /// awaited, so a second call arriving during the push sees the page as open and does not
        /// push it again.
        /// </summary>
        public static async Task ShowGamePageLoading()
        {
            try
            {
                if (null == ModCommon.ObjGamePageLoadingPopup)
                {
                    ModCommon.ObjGamePageLoadingPopup = new GamePageLoadingPopup();
                }

                if (!ModCommon.ObjGamePageLoadingPopup.IsPageOpen)
                {
                    ModCommon.ObjGamePageLoadingPopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ModCommon.ObjGamePageLoadingPopup, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobby-ShowGamePageLoading " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Removes the popup only when it is marked open and is still on the popup stack. Calling
        /// this when nothing is shown, or after the popup has left the stack, does nothing.
        /// </summary>
        public static async Task ClosePopupPage()
        {
            try
            {
                if (null == ModCommon.ObjGamePageLoadingPopup)
                {
                    return;
                }

                if (ModCommon.ObjGamePageLoadingPopup.IsPageOpen && PopupNavigation.Instance.PopupStack.Contains(ModCommon.ObjGamePageLoadingPopup))
                {
                    await PopupNavigation.Instance.RemovePageAsync(ModCommon.ObjGamePageLoadingPopup, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobby-ClosePopupPage " + ex.Message.ToString());
            }
        }
    }
}
