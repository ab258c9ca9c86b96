/*
 * Tests the profile page and every entry of its settings menu by sending text commands to the
 * harness phone and reading either its printed lines, the static SettingsImplementationChanges
 * values, or the harness server's stored state. OpenProfile, Step and OpenSetting are shared with
 * the other test classes: a test logs in, taps the nickname to reach the profile, opens the
 * settings popup, then opens one row by its index. Step is what keeps the tests in order, because
 * it blocks until the phone prints the expected line for the command just sent. Many checks reopen
 * a popup after saving to prove the choice was persisted and not just shown.
 */
using System;
using System.Linq;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;
using OBDAVEL.ViewModels.Profile;
using OBDAVEL.Views.Profile;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace OBDAVEL.Tests
{
    public class ProfileTests
    {
        /// <summary>Logs in and opens the profile page with a tap on the home lobby's nickname.</summary>
        internal static Harness OpenProfile(string user = "alice", string password = "alice123")
        {
            var h = new Harness();
            h.Login(user, password);
            Step(h, "tap lblNickname", "page: ProfilePage");
            return h;
        }

        /// <summary>Runs a command and waits for a new line starting with the text.</summary>
        internal static void Step(Harness h, string command, string expect)
        {
            // Only lines printed after this point are searched, so a matching line left over from
            // an earlier step cannot satisfy the wait. On timeout the assertion message dumps
            // every line printed so far.
            int seen = h.Phone.Lines.Count;
            h.Phone.Do(command);
            Assert.True(h.Phone.RunUntil(() => h.Phone.Lines.Skip(seen).Any(l => l.StartsWith(expect))), string.Join("\n", h.Phone.Lines));
        }

        /// <summary>Opens the settings menu from the profile, then the entry of that row.</summary>
        internal static void OpenSetting(Harness h, int row, string popup)
        {
            Step(h, "tap btnSettings", "popup: SettingPopup");
            Step(h, "tap SettingsMenu " + row, "popup: " + popup);
        }

        /// <summary>
        /// Looks a named element up on whatever page or popup is currently on top and casts it to
        /// the requested type; asking for the wrong element type makes the cast throw.
        /// </summary>
        static T Named<T>(Harness h, string name) where T : Element => (T)OBDAVEL.Phone.Phone.Named(h.Phone.Top)[name];

        [Fact]
        public void SwitchAccountFromSettingsLogsOut()
        {
            using var h = OpenProfile();
            OpenSetting(h, 8, "SwitchAccountPopup");
            // Answering no closes only the confirm popup and leaves the settings menu open, which
            // is why row 8 can be tapped again directly.
            Step(h, "tap ImgNo", "popup gone: SwitchAccountPopup");
            Step(h, "tap SettingsMenu 8", "popup: SwitchAccountPopup");
            // Checks that opening the same popup a second time still builds its content.
            Assert.NotNull(((ContentPage)h.Phone.Top).Content);
            Step(h, "tap ImgYes", "closed");
            // An empty session list on the harness server shows that answering yes really logged
            // the player out, not just closed the popup.
            Assert.True(h.Phone.RunUntil(() => h.Server.Sessions.Count == 0));
        }

        [Fact]
        public void ProfileShowsPlayerAndGoesBack()
        {
            using var h = OpenProfile();
            h.Phone.Do("show");
            Assert.Contains("  lblUserName: alice", h.Phone.Lines);
            Assert.Contains("  lblPlayerChip: 2500", h.Phone.Lines);
            Assert.Contains("  lblVIPChips: 40", h.Phone.Lines);
            Step(h, "tap btnBack", "page gone: ProfilePage");
            // Both lobby tabs must show the nickname and open the same profile page, and each trip
            // closes the profile again so the next tab starts from the lobby.
            foreach (string lobby in new[] { "NewGameLobby", "NewTourneyLobby" })
            {
                h.Phone.Do("tab " + lobby);
                h.Phone.Do("show");
                Assert.Contains("  lblNickname: alice", h.Phone.Lines);
                Step(h, "tap lblNickname", "page: ProfilePage");
                Step(h, "tap btnBack", "page gone: ProfilePage");
            }
        }

        [Fact]
        public void AvatarKeptByServerShowsAfterLoginAndChangesOnBoth()
        {
            // The avatar row is put into the server's profiles table before login, so the avatar
            // the profile shows can only have come from the server.
            using var h = new Harness(seed: s => s.Table("profiles").Add(new JObject { ["UserId"] = "101", ["Avatar"] = "Avatar4" }));
            h.Login("alice", "alice123");
            Step(h, "tap lblNickname", "page: ProfilePage");
            // The profile page is kept so that its avatar can still be read after the popups
            // pushed over it have closed.
            var profile = h.Phone.Top;
            h.Phone.Do("show");
            Assert.Contains("  ImgAvatar: image Avatar4", h.Phone.Lines);
            PopupNavigation.Instance.PushAsync(new ShowOwnProfileData { PlayerName = "alice", PlayerID = "101" });
            // PushAsync is not awaited; Pump runs the queued UI work so that the following show
            // prints the new popup.
            h.Phone.Pump();
            h.Phone.Do("show");
            Assert.Contains("  ImgPlayerAvatar: image Avatar4", h.Phone.Lines);
            Step(h, "tap ImgPlayerAvatar", "popup: SetPlayerAvatarPopup");
            Step(h, "tap DefaultAvatarList 2", "popup gone: SetPlayerAvatarPopup");
            // Index 2 is the third default avatar, and the profile page under the popups must
            // already show it.
            Assert.Equal("Avatar3", ((FileImageSource)((Image)OBDAVEL.Phone.Phone.Named(profile)["ImgAvatar"]).Source).File);
        }

        [Fact]
        public void SoundMarkPreviewSaveShowsNextTime()
        {
            using var h = OpenProfile();
            OpenSetting(h, 1, "SoundSettingPopupPage");
            // Tapping the row's sound_on part only plays a preview, which the harness records as a
            // sound line; the plain tap on the same row is what marks it for saving.
            h.Phone.Do("tap SoundList 6 sound_on");
            Assert.True(h.Saw("sound: BET"));
            h.Phone.Do("tap SoundList 6");
            Step(h, "tap lblSaveButton", "popup gone: SoundSettingPopupPage");
            Assert.True(h.Saw("toast: Sound settings saved."));
            Assert.True(SettingsImplementationChanges.IsPlayerBet);
            // Only the marked sound is switched on; folding and mute-all stay off.
            Assert.False(SettingsImplementationChanges.IsPlayerFold || SettingsImplementationChanges.IsMuteAll);
            Step(h, "tap SettingsMenu 1", "popup: SoundSettingPopupPage");
            var rows = Named<ListView>(h, "SoundList").ItemsSource.Cast<ProfilePageViewModel.AllSoundType>();
            // In the reopened list a row counts as selected when ImageOpacity2 equals 1, and
            // exactly the saved row is selected.
            Assert.Equal(new[] { "BET" }, rows.Where(r => r.ImageOpacity2 == 1).Select(r => r.SoundID));
        }

        [Fact]
        public void SoundMuteAllSavesEverySound()
        {
            using var h = OpenProfile();
            OpenSetting(h, 1, "SoundSettingPopupPage");
            // Choosing the mute-all radio and saving stores mute-all together with every single
            // sound flag, as the three flags checked below show.
            h.Phone.Do("tap RB_MuteImage1");
            Step(h, "tap lblSaveButton", "popup gone: SoundSettingPopupPage");
            Assert.True(SettingsImplementationChanges.IsMuteAll && SettingsImplementationChanges.IsCardShuffle && SettingsImplementationChanges.IsPlayerAllIn);
        }

        [Fact]
        public void SoundResetSavesAtOnceAndStaysOpen()
        {
            using var h = OpenProfile();
            // The volume is set away from its reset value first, so the reset back to "1" can be
            // seen.
            SettingsImplementationChanges.MaxVolume = "0.5";
            OpenSetting(h, 1, "SoundSettingPopupPage");
            // Reset saves immediately, which the toast and the changed statics show before any
            // save tap, and the popup stays on top afterwards.
            Step(h, "tap IconReset", "toast: Sound settings reset.");
            Assert.True(SettingsImplementationChanges.IsMuteAll);
            Assert.Equal("1", SettingsImplementationChanges.MaxVolume);
            Assert.IsType<SoundSettingPopupPage>(h.Phone.Top);
            h.Phone.Do("show");
            Assert.Contains("  RB_MuteImage: image RadioBtn2", h.Phone.Lines);
            Step(h, "tap lblSaveButton", "popup gone: SoundSettingPopupPage");
            Assert.True(SettingsImplementationChanges.IsMuteAll && SettingsImplementationChanges.IsTurnEnd);
        }

        [Fact]
        public void ThemePickAndSaveChangesDeck()
        {
            using var h = OpenProfile();
            int changed = 0;
            // Counts ChangeTableTheme messages sent while the popup is used; the finally block
            // unsubscribes so messages from later tests are not counted here and the subscription
            // does not outlive this test.
            MessagingCenter.Subscribe<App>(this, "ChangeTableTheme", app => changed++);
            try
            {
                OpenSetting(h, 2, "ThemeSettingPopupPage");
                // A positive width shows that the popup was laid out and not only created.
                Assert.True(((ContentPage)h.Phone.Top).Content.Width > 0);
                // Each list index maps to the item number one higher: table 2 gives GameTable3,
                // face cards 3 give facecards4 and back card 1 gives backcard2, as the assertion
                // after saving checks.
                h.Phone.Do("tap TableItemList 2");
                h.Phone.Do("tap FaceCardItemList 3");
                h.Phone.Do("tap BackCardItemList 1");
                Step(h, "tap lblSaveButton", "popup gone: ThemeSettingPopupPage");
            }
            finally { MessagingCenter.Unsubscribe<App>(this, "ChangeTableTheme"); }
            Assert.Equal(("GameTable3", "facecards4", "backcard2"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
            // The deck value kept in ModCommon follows the chosen face-card set, and the save
            // sends exactly one theme-change message.
            Assert.Equal("e_", ModCommon.PlayerCardDeck);
            Assert.Equal(1, changed);
            Assert.True(h.Saw("toast: Theme settings saved."));
        }

        [Fact]
        public void ThemeResetAllRestoresDefaults()
        {
            using var h = OpenProfile();
            // The deck is set to a non-default value first, so that the reset to facecards1 can be
            // seen.
            SettingsImplementationChanges.CARDDECK = "facecards3";
            OpenSetting(h, 2, "ThemeSettingPopupPage");
            // Any toast is accepted here; the assertions that follow check the restored values.
            Step(h, "tap IconResetAll", "toast: ");
            Assert.Equal(("GameTable1", "facecards1", "backcard1"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
            Assert.Equal("c_", ModCommon.PlayerCardDeck);
        }

        [Fact]
        public void ChatColoursFontAndEmoticonsSaved()
        {
            using var h = OpenProfile();
            OpenSetting(h, 3, "ChatSettingPopup");
            h.Phone.Do("tap DealerChatPicker");
            h.Phone.Do("tap Red");
            h.Phone.Do("tap FontSizePicker");
            h.Phone.Do("tap Chk_Large");
            h.Phone.Do("tap lblDisableEmo");
            Step(h, "tap lblSaveButton", "popup gone: ChatSettingPopup");
            // The picked colour is stored as an ARGB hex string, so the fully opaque red becomes
            // "#FFFF0000".
            Assert.Equal("#FFFF0000", SettingsImplementationChanges.DealerChatColor);
            Assert.Equal("Large", SettingsImplementationChanges.ChatFontSize);
            Assert.True(SettingsImplementationChanges.IsDisableEmoticons);
            Step(h, "tap SettingsMenu 3", "popup: ChatSettingPopup");
            Step(h, "tap IconReset", "toast: Chat settings reset.");
            // The chat reset restores the dealer colour, the medium font size and emoticons turned
            // on, and it saves at once.
            Assert.Equal(("#FFD700", "Medium", false), (SettingsImplementationChanges.DealerChatColor, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.IsDisableEmoticons));
        }

        [Fact]
        public void LanguageSwitchChangesTexts()
        {
            using var h = OpenProfile();
            OpenSetting(h, 5, "LanguagePopup");
            // Picking row 1 changes the language straight away, and the open popup's header is
            // already translated before it closes.
            h.Phone.Do("tap ListItems 1");
            Assert.Equal("es", SettingsImplementationChanges.Lang);
            h.Phone.Do("show");
            Assert.Contains("  lblLanguageHdr: Idioma", h.Phone.Lines);
            Step(h, "tap LblBack", "popup gone: LanguagePopup");
            Step(h, "tap ImgClosePopup", "popup gone: SettingPopup");
            Step(h, "tap btnSettings", "popup: SettingPopup");
            h.Phone.Do("show");
            // The settings menu is closed and reopened so that its rows are built again in the new
            // language.
            Assert.Contains("    [1] Sonido", h.Phone.Lines);
        }

        [Fact]
        public void GeneralRememberMeKeepsLogin()
        {
            using var h = OpenProfile();
            OpenSetting(h, 0, "GeneralSettingPopupPage");
            h.Phone.Do("tap SwRememberMe");
            Step(h, "tap lblSaveButton", "popup gone: GeneralSettingPopupPage");
            Assert.True(SettingsImplementationChanges.IsRememberMe);
            // The app's Encryption type is created through reflection and called dynamically, so
            // the test needs no compile-time reference to it.
            dynamic encryption = Activator.CreateInstance(typeof(App).Assembly.GetType("OBDAVEL.UtilityClasses.Encryption"));
            // The remembered login is kept as an encrypted string that begins with the user name
            // and the password, separated by bars.
            Assert.StartsWith("alice|alice123|", (string)encryption.Decrypt(SettingsImplementationChanges.App_Id));
        }

        [Fact]
        public void ChangePasswordOnServer()
        {
            using var h = OpenProfile();
            OpenSetting(h, 6, "Changepassword");
            // A wrong old password is sent first: the error toast appears and the popup stays open
            // with both fields still filled.
            h.Phone.Do("type txtOldPassword wrong1");
            h.Phone.Do("type txtNewPassword secret77");
            Step(h, "tap lblSaveButton", "toast: Your old password is wrong");
            Assert.IsType<Changepassword>(h.Phone.Top);
            // Only the old password is retyped; the new password typed earlier is still in its
            // field and is the one the server stores.
            h.Phone.Do("type txtOldPassword alice123");
            Step(h, "tap lblSaveButton", "popup gone: Changepassword");
            Assert.True(h.Saw("toast: Your password has been changed"));
            Assert.Equal("secret77", (string)h.Server.State.FindPlayer("alice")["Password"]);
        }

        [Fact]
        public void BindMailWithCodeFromServer()
        {
            using var h = OpenProfile("bob", "bob123");
            OpenSetting(h, 7, "BindMailBox");
            h.Phone.Do("type EmailAddress bob.new@example.com");
            Step(h, "tap Btn_SendEmailOTP", "toast: A verification code has been sent to bob.new@example.com");
            // The verification code is read straight from the server's code table, and Single also
            // checks that exactly one code was issued.
            string code = (string)h.Server.State.Table("emailcodes").Single()["Code"];
            // A wrong code is tried first, so the rejection path runs before the real code is
            // sent.
            h.Phone.Do("type EmailOTP 000000");
            Step(h, "tap lblSaveButton", "toast: Invalid verification code");
            h.Phone.Do("type EmailOTP " + code);
            Step(h, "tap lblSaveButton", "toast: Your e-mail has been verified");
            h.Phone.Do("show");
            Assert.Contains("  MessageLbl: Email Verified!!", h.Phone.Lines);
            Assert.True((bool)h.Server.State.FindPlayer("bob")["IsEmailVerified"]);
            Assert.Equal("bob.new@example.com", (string)h.Server.State.FindPlayer("bob")["Email"]);
        }

        [Fact]
        public void VerifiedPlayerSeesEmailVerified()
        {
            using var h = OpenProfile();
            OpenSetting(h, 7, "BindMailBox");
            h.Phone.Do("show");
            Assert.Contains("  MessageLbl: Email Verified!!", h.Phone.Lines);
            // Once an address is verified the popup shows only the message, with no address field.
            Assert.DoesNotContain(h.Phone.Lines, l => l.StartsWith("  EmailAddress"));
        }

        [Fact]
        public void FeedbackSentAndListed()
        {
            using var h = OpenProfile();
            Step(h, "tap btnFeedback", "popup: SendFeedback");
            h.Phone.Do("tap chkSuggestionLbl");
            // 130 characters are typed but the editor keeps only 100.
            h.Phone.Do("type lblFeedBackText " + new string('x', 130));
            Assert.Equal(100, Named<Editor>(h, "lblFeedBackText").Text.Length);
            // A second type command replaces the text, as the stored message shows.
            h.Phone.Do("type lblFeedBackText More tables at night");
            Step(h, "tap ImgConfirm", "popup gone: SendFeedback");
            Assert.True(h.Saw("toast: Thank you for your feedback"));
            var sent = (JObject)h.Server.State.Table("feedback").Last();
            // Ticking the suggestion box sends the type "S" under the logged-in user's id.
            Assert.Equal(("101", "S", "More tables at night"), ((string)sent["UserId"], (string)sent["FeedbackType"], (string)sent["Message"]));
            Step(h, "tap btnFeedback", "popup: SendFeedback");
            Step(h, "tap Feedback History", "popup: FeedbackRecordList");
            // The history list is filled after the popup opens, so the test waits for its items
            // before printing.
            h.Phone.RunUntil(() => Named<ListView>(h, "FeedbackListView").ItemsSource != null);
            h.Phone.Do("show");
            // The new feedback comes first, followed by the entry that was already on the server,
            // which makes two rows in total.
            Assert.Contains(h.Phone.Lines, l => l.StartsWith("    [0] More tables at night | Suggestion | "));
            Assert.Contains("    [1] Please add a dark table theme | Suggestion | 2024-03-02 18:40:00", h.Phone.Lines);
            Assert.Equal(2, Named<ListView>(h, "FeedbackListView").ItemsSource.Cast<object>().Count());
        }
    }
}
