/*
 * Serves two lobby pages. For the cash lobby, GetLobbyTables packs the static LobbyFilters choices
 * and the logged-in player's details into one request and keeps the last answer that parsed; the
 * tab and filter flags and image sources are bound page state. For the active-tables page, a
 * static list records every table handed to the game table, keyed like ModCommon.ActiveGameList.
 * GetActiveTables prunes that list against the dictionary and splits it into played and watched
 * cards. Pull-to-refresh on either page only raises an event for the page to act on, and
 * GetActiveTablesCount raises the same event when the listed tables no longer match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels.Lobby
{
    /// <summary>
    /// The lobby pages' data from the server.
    /// </summary>
    public partial class GameLobbyViewModel : ChangePropertyClass
    {
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value, "IsBusy"); }
        }

        #region Cash lobby
        /// <summary>
        /// Holds the last answer that parsed. A failed call leaves it unchanged, while a reply that
        /// parses to null replaces it with null.
        /// </summary>
        private LobbyTables ObjLobbyTables;

        public bool BtnAllSelected { get; set; }
        public bool BtnTexasSelected { get; set; }
        public bool BtnPLOSelected { get; set; }
        public bool BtnHiLoSelected { get; set; }
        public bool Btn5CardsSelected { get; set; }
        public bool Btn6CardsSelected { get; set; }
        public bool Btn7CardsSelected { get; set; }
        public bool BtnFilterSelected { get; set; }
        public bool IsMenuVisible { get; set; }
        public bool IsIPhoneMenuVisible { get; set; }
        public bool IsLegendinfoVisible { get; set; }
        /// <summary>
        /// A fixed image name, converted implicitly from the string by ImageSource, so it needs no
        /// setter or change notification.
        /// </summary>
        public ImageSource ImageFilterSource { get; } = "GameLobbyBtnFilter";

        private ImageSource _imageAllSource, _imageTexasSource, _imagePLOSource, _imageHILOSource, _image5CardsSource, _image6CardsSource, _image7CardsSource;
        public ImageSource ImageAllSource
        {
            get { return _imageAllSource; }
            set { SetProperty(ref _imageAllSource, value, "ImageAllSource"); }
        }

        public ImageSource ImageTexasSource
        {
            get { return _imageTexasSource; }
            set { SetProperty(ref _imageTexasSource, value, "ImageTexasSource"); }
        }

        public ImageSource ImagePLOSource
        {
            get { return _imagePLOSource; }
            set { SetProperty(ref _imagePLOSource, value, "ImagePLOSource"); }
        }

        public ImageSource ImageHILOSource
        {
            get { return _imageHILOSource; }
            set { SetProperty(ref _imageHILOSource, value, "ImageHILOSource"); }
        }

        public ImageSource Image5CardsSource
        {
            get { return _image5CardsSource; }
            set { SetProperty(ref _image5CardsSource, value, "Image5CardsSource"); }
        }

        public ImageSource Image6CardsSource
        {
            get { return _image6CardsSource; }
            set { SetProperty(ref _image6CardsSource, value, "Image6CardsSource"); }
        }

        public ImageSource Image7CardsSource
        {
            get { return _image7CardsSource; }
            set { SetProperty(ref _image7CardsSource, value, "Image7CardsSource"); }
        }

        private bool _isFilterVisible;
        public bool IsFilterVisible
        {
            get { return _isFilterVisible; }
            set { SetProperty(ref _isFilterVisible, value, "IsFilterVisible"); }
        }

        private bool _isBGFrameVisible;
        public bool IsBGFrameVisible
        {
            get { return _isBGFrameVisible; }
            set { SetProperty(ref _isBGFrameVisible, value, "IsBGFrameVisible"); }
        }

        private bool _isShowNoDataFoundIcon;
        public bool IsShowNoDataFoundIcon
        {
            get { return _isShowNoDataFoundIcon; }
            set { SetProperty(ref _isShowNoDataFoundIcon, value, "IsShowNoDataFoundIcon"); }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value, "IsRefreshing"); }
        }

        public bool IsVisibleGestureAnimation { get; set; }

        /// <summary>
        /// Raised by pull-to-refresh; the subscribing page does the actual reload.
        /// </summary>
        public event Action RefreshLobbyTables;
        /// <summary>
        /// Expression-bodied, so each read builds a new Command bound to OnFlowListRefresh;
        /// ActiveTableRefreshCommand works the same way.
        /// </summary>
        public ICommand FlowListRefreshCommand => new Command(OnFlowListRefresh);

        /// <summary>
        /// Pull-to-refresh of the cash-game list: the page loads the tables of its game and
        /// filters again.
        /// </summary>
        private void OnFlowListRefresh()
        {
            RefreshLobbyTables?.Invoke();
            // Runs as soon as the handlers return, so the spinner stops without waiting for any
            // asynchronous reload a handler has started.
            IsRefreshing = false;
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value, "Password"); }
        }

        /// <summary>
        /// The tables of the tab shown, narrowed by the filters. On failure the last answer is
        /// returned (null before the first).
        /// </summary>
        public async Task<LobbyTables> GetLobbyTables()
        {
            try
            {
                // The filter lists are copied to arrays at call time. The two hide flags are sent
                // as the strings "True" or "False" from bool.ToString().
                var ObjFilter = new LobbyTableFilter()
                {
                    GameTableType = LobbyFilters.l_GameType.ToArray(),
                    Stakes = LobbyFilters.l_Stakes.ToArray(),
                    TableSize = LobbyFilters.l_TableSize.ToArray(),
                    HF = LobbyFilters.b_HideFullTables.ToString(),
                    HE = LobbyFilters.b_HideEmptyTables.ToString(),
                    SkinID = App.objMainUserViewModel.SkinID.ToString(),
                    PlayerName = App.objMainUserViewModel.UserEmail,
                    UserId = App.objMainUserViewModel.UserId
                };

                string result = await WebServiceCall.GetDataFromAPI("GetLobbyTables", ObjFilter);

                ObjLobbyTables = JsonConvert.DeserializeObject<LobbyTables>(result);
            }
            catch (Exception ex)
            {
                // Errors are only logged; control falls through, so the previous ObjLobbyTables is
                // returned.
                ModCommon.TraceLog("Error GameLobby-GetLobbyTables " + ex.Message);
            }
            return ObjLobbyTables;
        }
        #endregion

        #region Active tables
        /// <summary>
        /// The tables handed on to the game table in this session, in the order they were opened;
        /// one stays listed while ModCommon.ActiveGameList holds its key.
        /// </summary>
        private static readonly List<ActiveTableTabModel> OpenTables = new List<ActiveTableTabModel>();

        public event Action UpdateActiveTableLobby;
        public ICommand ActiveTableRefreshCommand => new Command(OnActiveTableRefresh);
        /// <summary>
        /// GetActiveTables replaces these with new lists, so a page must read them again after that
        /// call rather than keep an old reference.
        /// </summary>
        public List<ActiveTableTabModel> Items { get; private set; } = new List<ActiveTableTabModel>();
        public List<ActiveTableTabModel> WatcherItems { get; private set; } = new List<ActiveTableTabModel>();
        /// <summary>
        /// Only GetActiveTablesCount sets this, and it counts without pruning OpenTables.
        /// </summary>
        public int ActiveTablesCount { get; private set; }

        /// <summary>
        /// Pull-to-refresh of the active-tables list.
        /// </summary>
        private void OnActiveTableRefresh()
        {
            UpdateActiveTableLobby?.Invoke();
            IsRefreshing = false;
        }

        /// <summary>
        /// Receives the hand-off (ObjInvokeGameTable.UpdateMultiTable): the table is open from now
        /// on, so the open-table limit counts it and the active-tables page lists it.
        /// </summary>
        public static void AddActiveTable(dynamic TableData)
        {
            try
            {
                // The cast to object binds FromTableData statically instead of at run time. An
                // ActiveTableTabModel passed in comes back as the same instance, with its
                // IsWatcher kept.
                ActiveTableTabModel Table = ActiveTableTabModel.FromTableData((object)TableData);
                // A table without an id throws here and is not recorded.
                ModCommon.ActiveGameList[Table.Key] = int.TryParse(Table.GameID, out int GameID) ? GameID : 0;
                // A GameID that is not an integer is registered as 0. Removing by key before
                // adding keeps one entry per table; a table handed on again moves to the end of
                // the list.
                OpenTables.RemoveAll(t => t.Key == Table.Key);
                OpenTables.Add(Table);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-AddActiveTable " + ex.Message);
            }
        }

        /// <summary>
        /// Drops tables whose key has left ModCommon.ActiveGameList, then splits the rest by
        /// IsWatcher, keeping the opening order. For example, keys "7" (played) and "12-3"
        /// (watched), with only "12-3" still in the dictionary, leave Items empty and one card in
        /// WatcherItems.
        /// </summary>
        public async Task GetActiveTables()
        {
            OpenTables.RemoveAll(t => !ModCommon.ActiveGameList.ContainsKey(t.Key));
            Items = OpenTables.Where(t => !t.IsWatcher).ToList();
            WatcherItems = OpenTables.Where(t => t.IsWatcher).ToList();
        }

        /// <summary>
        /// Counts the open tables; a count that differs from the tables listed asks the page to list
        /// them again.
        /// </summary>
        public async Task GetActiveTablesCount()
        {
            // Example: three cards are listed, then the table with key "7" leaves ActiveGameList.
            // The count becomes 2, which differs from 3, so the event fires and the next
            // GetActiveTables prunes that card.
            ActiveTablesCount = OpenTables.Count(t => ModCommon.ActiveGameList.ContainsKey(t.Key));
            if (ActiveTablesCount != Items.Count + WatcherItems.Count)
                UpdateActiveTableLobby?.Invoke();
        }

        public void AddWatcherTourney(TournamentInfo ObjData)
        {
            try
            {
                // Building the model first lets IsWatcher be set before the hand-off.
                // AddActiveTable then receives the model itself, which FromTableData passes
                // through unchanged.
                ActiveTableTabModel Table = ActiveTableTabModel.FromTableData(ObjData);
                Table.IsWatcher = true;
                AddActiveTable(Table);
                UpdateActiveTableLobby?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-AddWatcherTourney " + ex.Message);
            }
        }

        /// <summary>
        /// The watched table with that key ("tableid", or "Tournamentid-tableid") is closed. The
        /// list is shown again even when another page's model closed it first.
        /// </summary>
        public void CloseWatcherFromTable(string TableId)
        {
            // Only a watched entry with that key is removed, and ActiveGameList loses the key only
            // when such an entry was found. A played table with the same key stays registered.
            if (OpenTables.RemoveAll(t => t.IsWatcher && t.Key == TableId) > 0)
                ModCommon.ActiveGameList.TryRemove(TableId, out int GameID);
            UpdateActiveTableLobby?.Invoke();
        }

        public void RemoveWatcherTourney(ActiveTableTabModel Table)
        {
            // Removes this instance by reference, but the ActiveGameList key is removed
            // regardless, so the table stops counting even if the instance had already left the
            // list.
            OpenTables.Remove(Table);
            ModCommon.ActiveGameList.TryRemove(Table.Key, out int GameID);
            UpdateActiveTableLobby?.Invoke();
        }

        /// <summary>
        /// One card of the active-tables page: a cash table (IsTable) or a tournament table
        /// (IsTourney), played or watched (IsWatcher).
        /// </summary>
        public class ActiveTableTabModel
        {
            public bool IsTable { get; set; }
            public bool IsTourney { get; set; }
            public bool IsWatcher { get; set; }
            public string tableid { get; set; }
            public string Tournamentid { get; set; }
            public string GameID { get; set; }
            public string DisplayTableName { get; set; }
            public string DisplayTournamentName { get; set; }
            public string Blinds { get; set; }
            public string MinMax { get; set; }
            public string TotalPlayers { get; set; }
            public string ImageUrl { get; set; }
            public string LevelTime { get; set; }
            public string ShowGameType { get; set; }
            public string ShowStartDateTime { get; set; }

            /// <summary>
            /// The key of ModCommon.ActiveGameList: the table id, or "Tournamentid-tableid".
            /// </summary>
            public string Key
            {
                // Example: Tournamentid "12" and tableid "3" give "12-3", while a cash table with
                // tableid "3" gives "3". The prefix keeps tournament keys apart from cash keys.
                get { return IsTourney ? Tournamentid + "-" + tableid : tableid; }
            }

            /// <summary>
            /// Reads a handed-on table (a lobby Table, a tournament's table, a TournamentInfo) by
            /// its members' names; members it lacks stay empty.
            /// </summary>
            public static ActiveTableTabModel FromTableData(object TableData)
            {
                // Returning an existing model untouched is what lets AddWatcherTourney keep
                // IsWatcher = true through AddActiveTable.
                if (TableData is ActiveTableTabModel Model)
                    return Model;
                JObject Data = JObject.FromObject(TableData);
                string Tournamentid = (string)Data["Tournamentid"];
                // An empty, missing or "0" Tournamentid marks a cash table; any other value marks
                // a tournament table.
                bool IsTourney = !string.IsNullOrEmpty(Tournamentid) && Tournamentid != "0";
                // Members are read by name through JToken casts. A missing IsWatcher reads as
                // false, a missing TourName falls back to TableName, and both images are derived
                // from GameID through the two converters.
                return new ActiveTableTabModel
                {
                    IsTable = !IsTourney,
                    IsTourney = IsTourney,
                    IsWatcher = (bool?)Data["IsWatcher"] ?? false,
                    tableid = (string)Data["tableid"],
                    Tournamentid = Tournamentid,
                    GameID = (string)Data["GameID"],
                    DisplayTableName = (string)Data["TableName"],
                    DisplayTournamentName = (string)(Data["TourName"] ?? Data["TableName"]),
                    Blinds = (string)Data["Blinds"],
                    MinMax = (string)Data["MinMax"],
                    TotalPlayers = (string)Data["TotalPlayers"],
                    ImageUrl = (string)new GameIDToGameBGImageConverter().Convert((string)Data["GameID"], typeof(string), null, null),
                    LevelTime = (string)Data["LevelTime"],
                    ShowGameType = (string)new GameIDToGameTypeIconConverter().Convert((string)Data["GameID"], typeof(string), null, null),
                    ShowStartDateTime = (string)Data["StartDateTime"]
                };
            }
        }
        #endregion
    }
}
