/*
 * Backs the game table's player popup. GetProfileDataOnTable asks the web API for one player's
 * figures and copies them into bindable properties. The note, mute and report actions go through
 * the shared Send helper, which turns each reply into a ServerReply or null. Every request carries
 * the logged-in player's UserId from App.objMainUserViewModel, so a login must already have filled
 * it. TagText is shared state: the profile call fills it with the stored note, and SavePlayerNote
 * sends whatever it holds at that moment.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;
using OBDAVEL.WebCall;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels.GameTables
{
    /// <summary>
    /// The game table's popups: a player's profile and career figures, the note the player keeps
    /// on another, mute and report, and the player's hand history.
    /// </summary>
    public class GameTablePopupViewModel : ChangePropertyClass
    {
        /// <summary>
        /// The six note colours, in the order of the popup's colour boxes.
        /// </summary>
        public static readonly Color[] NoteColors = { Color.FromHex("#ff84ff"), Color.FromHex("#83d7c0"), Color.FromHex("#00abe1"),
            Color.FromHex("#f3595b"), Color.FromHex("#ffc875"), Color.FromHex("#37c766") };

        #region Properties
        private string _lblUserName;
        public string lblUserName
        {
            get { return _lblUserName; }
            set { SetProperty(ref _lblUserName, value, "lblUserName"); }
        }

        private string _lblUserId;
        public string lblUserId
        {
            get { return _lblUserId; }
            set { SetProperty(ref _lblUserId, value, "lblUserId"); }
        }

        private string _playerImageURL;
        public string PlayerImageURL
        {
            get { return _playerImageURL; }
            set { SetProperty(ref _playerImageURL, value, "PlayerImageURL"); }
        }

        /// <summary>
        /// The five career figures are copied straight from the profile reply. When a request fails
        /// or returns nothing, they keep their previous values.
        /// </summary>
        private int _career_TotalHands;
        public int Career_TotalHands
        {
            get { return _career_TotalHands; }
            set { SetProperty(ref _career_TotalHands, value, "Career_TotalHands"); }
        }

        private int _career_TotalGames;
        public int Career_TotalGames
        {
            get { return _career_TotalGames; }
            set { SetProperty(ref _career_TotalGames, value, "Career_TotalGames"); }
        }

        private int _career_Winner;
        public int Career_Winner
        {
            get { return _career_Winner; }
            set { SetProperty(ref _career_Winner, value, "Career_Winner"); }
        }

        private int _career_Fish;
        public int Career_Fish
        {
            get { return _career_Fish; }
            set { SetProperty(ref _career_Fish, value, "Career_Fish"); }
        }

        private int _career_VIPI;
        public int Career_VIPI
        {
            get { return _career_VIPI; }
            set { SetProperty(ref _career_VIPI, value, "Career_VIPI"); }
        }

        /// <summary>
        /// Works both ways: the profile reply loads it, and SavePlayerNote sends it back as it
        /// stands, so an editor bound to it edits the note that will be saved.
        /// </summary>
        private string _tagText;
        public string TagText
        {
            get { return _tagText; }
            set { SetProperty(ref _tagText, value, "TagText"); }
        }

        /// <summary>
        /// Expose NoteColors by fixed index 0 to 5, so each of the six colour boxes can bind to its
        /// own entry.
        /// </summary>
        public Color FNoteColor { get { return NoteColors[0]; } }
        public Color SNoteColor { get { return NoteColors[1]; } }
        public Color TNoteColor { get { return NoteColors[2]; } }
        public Color FourNoteColor { get { return NoteColors[3]; } }
        public Color FifthNoteColor { get { return NoteColors[4]; } }
        public Color SixNoteColor { get { return NoteColors[5]; } }

        /// <summary>
        /// Opacities of the four reaction images. As plain doubles they start at 0, which
        /// Xamarin.Forms draws as fully transparent, until something sets them.
        /// </summary>
        private double _reactionOMGImageyOpacity, _reactionHeartImageOpacity, _reactionClowanImageOpacity, _reactionR17ImageOpacity;
        public double ReactionOMGImageyOpacity
        {
            get { return _reactionOMGImageyOpacity; }
            set { SetProperty(ref _reactionOMGImageyOpacity, value, "ReactionOMGImageyOpacity"); }
        }

        public double ReactionHeartImageOpacity
        {
            get { return _reactionHeartImageOpacity; }
            set { SetProperty(ref _reactionHeartImageOpacity, value, "ReactionHeartImageOpacity"); }
        }

        public double ReactionClowanImageOpacity
        {
            get { return _reactionClowanImageOpacity; }
            set { SetProperty(ref _reactionClowanImageOpacity, value, "ReactionClowanImageOpacity"); }
        }

        public double ReactionR17ImageOpacity
        {
            get { return _reactionR17ImageOpacity; }
            set { SetProperty(ref _reactionR17ImageOpacity, value, "ReactionR17ImageOpacity"); }
        }
        #endregion

        #region GetProfileDataOnTable()
        /// <summary>
        /// The player's career figures, and the note, its colour and the mute the logged-in player
        /// keeps on that player.
        /// </summary>
        public async Task<ProfileDataOnTable> GetProfileDataOnTable(int PlayerId)
        {
            // Any failure in the request or in parsing the reply is logged and becomes a null
            // result, so callers must check for null before reading the returned object.
            try
            {
                string Response = await WebServiceCall.GetDataFromAPI("GetProfileDataOnTable", new { UserId = App.objMainUserViewModel.UserId, PlayerId = PlayerId });
                ProfileDataOnTable Data = JsonConvert.DeserializeObject<ProfileDataOnTable>(Response);
                // Only a non-null reply overwrites the bound properties; otherwise the popup keeps
                // what the last successful call set.
                if (Data != null)
                {
                    PlayerImageURL = Data.Avatar;
                    Career_TotalHands = Data.TotalHands;
                    Career_TotalGames = Data.TotalGames;
                    Career_Winner = Data.Winner;
                    Career_Fish = Data.Fish;
                    Career_VIPI = Data.VPIP;
                    TagText = Data.Note;
                }
                // The whole object is returned so callers can read from it what the properties do
                // not hold.
                return Data;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel-GetProfileDataOnTable " + ex.Message.ToString());
                return null;
            }
        }
        #endregion

        #region Player note, mute, report
        /// <summary>
        /// Saves TagText with the colour (1 to 6) as the logged-in player's note on that player.
        /// </summary>
        public Task<ServerReply> SavePlayerNote(int PlayerId, int NoteColor)
        {
            // Sends TagText as it is at this moment, so the note editor must have written to it
            // first. NoteColor is passed through unchecked.
            return Send("SavePlayerNote", new { UserId = App.objMainUserViewModel.UserId, PlayerId = PlayerId, Note = TagText, NoteColor = NoteColor });
        }

        public Task<ServerReply> MutePlayer(int PlayerId, bool IsMuted)
        {
            // IsMuted carries the wanted state, so the same call mutes (true) and unmutes (false).
            return Send("MutePlayer", new { UserId = App.objMainUserViewModel.UserId, PlayerId = PlayerId, IsMuted = IsMuted });
        }

        public Task<ServerReply> ReportPlayer(int PlayerId)
        {
            return Send("ReportPlayer", new { UserId = App.objMainUserViewModel.UserId, PlayerId = PlayerId });
        }

        /// <summary>
        /// Common path for the three actions above. Method names both the API call and the log
        /// entry; for example, a failed MutePlayer logs "Error GameTablePopupViewModel-MutePlayer "
        /// followed by the message, and the caller gets null rather than an exception.
        /// </summary>
        private async Task<ServerReply> Send(string Method, object Request)
        {
            try
            {
                return JsonConvert.DeserializeObject<ServerReply>(await WebServiceCall.GetDataFromAPI(Method, Request));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel-" + Method + " " + ex.Message.ToString());
                return null;
            }
        }
        #endregion

        #region GetPlayerHandHistory()
        /// <summary>
        /// The hands the logged-in player played, the last one first.
        /// </summary>
        public async Task<List<HandHistoryDetails>> GetPlayerHandHistory()
        {
            // There is no try/catch here, unlike the other calls, so a failed request or bad JSON
            // reaches the caller as an exception.
            string Response = await WebServiceCall.GetDataFromAPI("GetPlayerHandHistory", new { UserId = App.objMainUserViewModel.UserId });
            // A reply that parses to null, such as the JSON literal null, becomes an empty list,
            // so a successful call never returns null.
            return JsonConvert.DeserializeObject<List<HandHistoryDetails>>(Response) ?? new List<HandHistoryDetails>();
        }
        #endregion
    }
}
