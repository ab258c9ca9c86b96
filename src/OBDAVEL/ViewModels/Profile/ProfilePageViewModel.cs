/*
 * Holds the profile screen's settings state and server actions. The settings menu, the sound list
 * and the theme lists are rebuilt from SettingsImplementationChanges and translation keys each
 * time their Show method runs. The chat colors and font-size text raise change notifications for
 * the popup's bindings. ChangePassword, SaveFeedBack and GetFeedbackList post to the web API
 * through WebServiceCall and read a StatusResult or a list back. Failures are logged with
 * ModCommon.TraceLog and turned into false, an empty list or no change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels.Profile
{
    /// <summary>
    /// The profile's settings and feedback: the settings menu, the sound, theme and chat
    /// choices, the password change and the player's feedback.
    /// </summary>
    public partial class ProfilePageViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Raised only by SaveFeedBack, after the server answers with status "Y".
        /// </summary>
        public event Action ClosePopup;

        #region Settings Menu
        /// <summary>
        /// Replaced by a new list on every ShowSettingList call, so a changed language shows on the
        /// next call.
        /// </summary>
        public List<SettingsMenu> SettingsMenuList { get; private set; }

        public async Task ShowSettingList()
        {
            SettingsMenuList = new List<SettingsMenu>();
            // Each row pairs a menu id with a translation key, and the id also names the icon:
            // "Sound" gives "IconSettingSound.png".
            string[,] Menus = { { "General", "lblSetGeneral" }, { "Sound", "lblSetSound" }, { "Theme", "lblSetTheme" }, { "Chat", "lblSetChat" },
                { "Game", "lblSetGame" }, { "Language", "lblSetLanguage" }, { "Password", "lblSetPassword" }, { "BINDEMAIL", "lblSetBindEmail" },
                { "SwitchAccount", "lblSetSwitchAccount" } };
            // GetLength(0) counts rows (9 here), so adding a row to the table adds a menu entry
            // with no other change.
            for (int i = 0; i < Menus.GetLength(0); i++)
            {
                SettingsMenuList.Add(new SettingsMenu
                {
                    SMenuName = Menus[i, 0],
                    SettingMenuName = App.translateExtension.TranslateTextValue(Menus[i, 1]),
                    ImageUrl = "IconSetting" + Menus[i, 0] + ".png"
                });
            }
        }
        #endregion

        #region Sound Setting
        /// <summary>
        /// One game sound; ImageOpacity2 is 1 while it is marked (muted), ImageOpacity1 is 1 while it is not.
        /// </summary>
        public class AllSoundType : ChangePropertyClass
        {
            public string SoundID { get; set; }
            public string SoundName { get; set; }

            private int _imageOpacity1;
            public int ImageOpacity1
            {
                get { return _imageOpacity1; }
                set { SetProperty(ref _imageOpacity1, value, "ImageOpacity1"); }
            }

            private int _imageOpacity2;
            public int ImageOpacity2
            {
                get { return _imageOpacity2; }
                set { SetProperty(ref _imageOpacity2, value, "ImageOpacity2"); }
            }
        }

        /// <summary>
        /// Replaced by a new collection on each ShowSoundList call rather than cleared in place.
        /// </summary>
        public ObservableCollection<AllSoundType> SoundList { get; private set; }
        public string lblVolume { get; set; }
        public bool IsMuteAll { get; set; }
        public bool IsTurnEnd { get; set; }
        public bool IsCardShuffle { get; set; }
        public bool IsYourTurn { get; set; }
        public bool IsPlayerFold { get; set; }
        public bool IsPlayerBet { get; set; }
        public bool IsPlayerCheck { get; set; }
        public bool IsPlayerAllIn { get; set; }
        public bool IsPlayerRaise { get; set; }
        public bool IsCardDeal { get; set; }
        public bool IsChipMove { get; set; }

        /// <summary>
        /// The game sounds as saved: with mute-all on every sound shows marked.
        /// </summary>
        public async Task ShowSoundList()
        {
            // Read once, so all ten entries agree on mute-all even if the setting changes
            // mid-build.
            bool MuteAll = SettingsImplementationChanges.IsMuteAll;
            SoundList = new ObservableCollection<AllSoundType>();
            // Marked when mute-all is on or this sound's own flag is set: with IsMuteAll false and
            // IsTurnEnd true, ENDTURN is marked.
            AddSound("ENDTURN", "lblSndEndTurn", MuteAll || SettingsImplementationChanges.IsTurnEnd);
            AddSound("CARDSHUFF", "lblSndShuffle", MuteAll || SettingsImplementationChanges.IsCardShuffle);
            AddSound("YOURTURN", "lblSndYourTurn", MuteAll || SettingsImplementationChanges.IsYourTurn);
            // POT follows the IsChipMove flag and DEALCARD follows IsCardDeal, so the ids and flag
            // names do not match one to one.
            AddSound("POT", "lblSndPot", MuteAll || SettingsImplementationChanges.IsChipMove);
            AddSound("DEALCARD", "lblSndDeal", MuteAll || SettingsImplementationChanges.IsCardDeal);
            AddSound("CHECK", "lblSndCheck", MuteAll || SettingsImplementationChanges.IsPlayerCheck);
            AddSound("BET", "lblSndBet", MuteAll || SettingsImplementationChanges.IsPlayerBet);
            AddSound("RAISE", "lblSndRaise", MuteAll || SettingsImplementationChanges.IsPlayerRaise);
            AddSound("FOLD", "lblSndFold", MuteAll || SettingsImplementationChanges.IsPlayerFold);
            AddSound("ALLIN", "lblSndAllIn", MuteAll || SettingsImplementationChanges.IsPlayerAllIn);
        }

        /// <summary>
        /// The two opacities are always opposites, so exactly one of the two images shows for each
        /// sound.
        /// </summary>
        private void AddSound(string SoundID, string NameKey, bool IsMarked)
        {
            SoundList.Add(new AllSoundType
            {
                SoundID = SoundID,
                SoundName = App.translateExtension.TranslateTextValue(NameKey),
                ImageOpacity1 = IsMarked ? 0 : 1,
                ImageOpacity2 = IsMarked ? 1 : 0
            });
        }
        #endregion

        #region Theme Setting
        public List<TableTheme> TableList { get; private set; }
        public List<FaceCardTheme> CardList { get; private set; }
        public List<BackCardTheme> BackCardList { get; private set; }
        public string SelectedTable { get; set; }
        public string SelectedFaceCard { get; set; }
        public string SelectedBackCard { get; set; }

        /// <summary>
        /// The themes the app holds; the saved one (or the first) is the selection.
        /// </summary>
        public async Task ShowTableList()
        {
            // A missing or empty saved table falls back to "GameTable1", so one table is always
            // marked.
            SelectedTable = string.IsNullOrEmpty(SettingsImplementationChanges.TABLENAME) ? "GameTable1" : SettingsImplementationChanges.TABLENAME;
            TableList = new List<TableTheme>();
            // One counter builds the name, the image and the shown number: i = 3 gives
            // "GameTable3", "GameTable3.png" and the translated label plus " 3".
            for (int i = 1; i <= 4; i++)
            {
                TableList.Add(new TableTheme { TableName = "GameTable" + i, TableImage = "GameTable" + i + ".png",
                    TableDisplayName = App.translateExtension.TranslateTextValue("lbltable") + " " + i, ImageOpacity2 = SelectedTable == "GameTable" + i ? 1 : 0 });
            }
        }

        public async Task ShowFaceCardList()
        {
            // Taken as saved, with no default, so only an entry whose name equals the saved value
            // exactly is marked.
            SelectedFaceCard = SettingsImplementationChanges.CARDDECK;
            CardList = new List<FaceCardTheme>();
            for (int i = 1; i <= 4; i++)
            {
                CardList.Add(new FaceCardTheme { CardName = "facecards" + i, FaceCardImage = "facecards" + i + ".png",
                    FaceCardDisplayName = App.translateExtension.TranslateTextValue("lblFacecard") + " " + i, ImageOpacity2 = SelectedFaceCard == "facecards" + i ? 1 : 0 });
            }
        }

        public async Task ShowBackCardList()
        {
            // A missing or empty saved back falls back to "backcard1".
            SelectedBackCard = string.IsNullOrEmpty(SettingsImplementationChanges.BACKCARDNAME) ? "backcard1" : SettingsImplementationChanges.BACKCARDNAME;
            BackCardList = new List<BackCardTheme>();
            for (int i = 1; i <= 4; i++)
            {
                BackCardList.Add(new BackCardTheme { BackCardName = "backcard" + i, BackCardImage = "backcard" + i + ".png",
                    BackCardDisplayName = App.translateExtension.TranslateTextValue("lblBackcard") + " " + i, ImageOpacity2 = SelectedBackCard == "backcard" + i ? 1 : 0 });
            }
        }
        #endregion

        #region Chat Setting
        /// <summary>
        /// Bound by name from the chat settings popup's dealer swatch; the setter's notification
        /// recolors the swatch.
        /// </summary>
        private Color _selectedDealerColor;
        public Color SelectedDealerColor
        {
            get { return _selectedDealerColor; }
            set { SetProperty(ref _selectedDealerColor, value, "SelectedDealerColor"); }
        }

        private Color _selectedPlayerColor;
        public Color SelectedPlayerColor
        {
            get { return _selectedPlayerColor; }
            set { SetProperty(ref _selectedPlayerColor, value, "SelectedPlayerColor"); }
        }

        private Color _selectedWinningTextColor;
        public Color SelectedWinningTextColor
        {
            get { return _selectedWinningTextColor; }
            set { SetProperty(ref _selectedWinningTextColor, value, "SelectedWinningTextColor"); }
        }

        /// <summary>
        /// Shown as the text of the popup's font-size row, so it stays a display string and is not
        /// a number.
        /// </summary>
        private string _chatFontSizeText;
        public string ChatFontSizeText
        {
            get { return _chatFontSizeText; }
            set { SetProperty(ref _chatFontSizeText, value, "ChatFontSizeText"); }
        }
        #endregion

        #region Change Password
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }

        /// <summary>
        /// Sends the old and new password to the server; true once the server has changed it.
        /// </summary>
        public async Task<bool> ChangePassword()
        {
            try
            {
                // Checked before any network call; an empty field shows a toast and stops here.
                if (string.IsNullOrEmpty(OldPassword) || string.IsNullOrEmpty(NewPassword))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterPasswords"));
                    return false;
                }
                // A non-success HTTP status throws inside the web call, so it ends in the catch
                // block and returns false.
                string Response = await WebServiceCall.GetDataFromAPI("ChangePassword", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    OldPassword = OldPassword,
                    NewPassword = NewPassword
                });
                // The server's message is shown whether or not the change succeeded; only status
                // "Y" counts as success.
                StatusResult Result = JsonConvert.DeserializeObject<StatusResult>(Response);
                CustomToast.ShortMessage(Result.Message);
                if (Result.Status != "Y")
                    return false;
                // The stored password is updated only after the server has accepted it, so the two
                // stay the same.
                App.objMainUserViewModel.Password = NewPassword;
                // Remembered credentials hold the password, so they follow the change.
                App.objMainUserViewModel.SaveRememberedUser();
                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ChangePassword " + ex.Message.ToString());
                return false;
            }
        }
        #endregion

        #region Feedback
        /// <summary>
        /// Sent to the server as is with each feedback.
        /// </summary>
        public string FeedbackType { get; set; } = "B";

        private string _feedBackMessageDetails;
        public string FeedBackMessageDetails
        {
            get { return _feedBackMessageDetails; }
            set { SetProperty(ref _feedBackMessageDetails, value, "FeedBackMessageDetails"); }
        }

        public List<FeedbackRecord> FeedbackList { get; private set; }

        /// <summary>
        /// Sends the feedback to the server; once it is kept, the text clears and ClosePopup is raised.
        /// </summary>
        public async Task SaveFeedBack()
        {
            try
            {
                // Whitespace-only text counts as empty here, while ChangePassword only rejects
                // null or empty strings.
                if (string.IsNullOrWhiteSpace(FeedBackMessageDetails))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterFeedback"));
                    return;
                }
                string Response = await WebServiceCall.GetDataFromAPI("SaveFeedback", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    FeedbackType = FeedbackType,
                    Message = FeedBackMessageDetails
                });
                StatusResult Result = JsonConvert.DeserializeObject<StatusResult>(Response);
                CustomToast.ShortMessage(Result.Message);
                // The text is cleared before the popup is told to close, so the next feedback
                // starts empty.
                if (Result.Status == "Y")
                {
                    FeedBackMessageDetails = "";
                    ClosePopup?.Invoke();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-SaveFeedBack " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The player's past feedback, newest first, from the server.
        /// </summary>
        public async Task GetFeedbackList()
        {
            try
            {
                string Response = await WebServiceCall.GetDataFromAPI("GetFeedbackList", new { UserId = App.objMainUserViewModel.UserId });
                // A reply of JSON null gives an empty list, so the bound view never gets null from
                // this path.
                FeedbackList = JsonConvert.DeserializeObject<List<FeedbackRecord>>(Response) ?? new List<FeedbackRecord>();
            }
            catch (Exception ex)
            {
                // On failure the list is emptied rather than left at its previous value.
                FeedbackList = new List<FeedbackRecord>();
                ModCommon.TraceLog("Error ProfilePageViewModel-GetFeedbackList " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
