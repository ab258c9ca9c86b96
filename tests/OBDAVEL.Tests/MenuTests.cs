/*
 * Drives two menu popups through the harness's phone commands and checks both the printed screen
 * lines and the static settings the popups write. The first test reuses the ProfileTests helpers
 * to open settings row 4, picks a pre-flop and a post-flop preset, saves, then reopens the popup
 * to confirm that the saved post-flop choice is the only ticked one. The second empties the cached
 * game-type list, opens the hand visualizer popup, waits for six games to arrive and picks the
 * fifth.
 */
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;
using OBDAVEL.Views.Menu;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace OBDAVEL.Tests
{
    public class MenuTests
    {
        [Fact]
        public void GameSettingPresetsFromTheSlides()
        {
            using var h = ProfileTests.OpenProfile();
            ProfileTests.OpenSetting(h, 4, "GameSettingPopupPage");
            h.Phone.Do("tap lblPreFlopValue");
            h.Phone.Do("tap Big Blind");
            h.Phone.Do("tap lblPostFlopValue");
            h.Phone.Do("tap Chk_3Pot");
            h.Phone.Do("show");
            Assert.Contains("  lblPreFlopValue: BigBlind", h.Phone.Lines);
            Assert.Contains("  lblPostFlopValue: 3/4 Pot", h.Phone.Lines);
            ProfileTests.Step(h, "tap lblSaveButton", "popup gone: GameSettingPopupPage");
            Assert.Equal(("BigBlind", "3/4 Pot"), (SettingsImplementationChanges.PreFlopPreset, SettingsImplementationChanges.PostFlopPreset));
            // Saving removes only GameSettingPopupPage, so the settings menu is still on top and
            // its row 4 can be tapped again without going back through the profile.
            ProfileTests.Step(h, "tap SettingsMenu 4", "popup: GameSettingPopupPage");
            h.Phone.Do("tap lblPostFlopValue");
            h.Phone.Do("show");
            Assert.Contains("  Chk_3Pot: image IconTick2", h.Phone.Lines);
            Assert.DoesNotContain("  Chk_Min: image IconTick2", h.Phone.Lines);
        }

        [Fact]
        public void GameTypeListPicksAGameFromTheServer()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            // The static is emptied so that the wait for six entries can only pass on a list
            // filled during this test, not one left behind by an earlier test.
            ModCommon.ObjGameTypeList = null;
            var popup = new SelectHandForVisualizer();
            PopupNavigation.Instance.PushAsync(popup);
            var list = (GameTypeList)Phone.Phone.Named(popup)["ObjGameTypeList"];
            Assert.True(h.Phone.RunUntil(() => list.GameList.Count == 6));
            h.Phone.Do("tap lblGameType");
            h.Phone.Do("show");
            Assert.Contains("    [0] Texas Hold'em", h.Phone.Lines);
            // Row index 4 is the fifth entry, so the label must then show the fifth game name, and
            // the choice also hides the list.
            h.Phone.Do("tap ListGameType 4");
            Assert.False(list.IsVisible);
            h.Phone.Do("show");
            Assert.Contains("  lblGameType: 5-Card Omaha", h.Phone.Lines);
        }
    }
}
