/*
 * Tests the active-tables page by opening lobby tables through helpers imported from
 * CashLobbyTests, driving the phone with text commands and comparing the table names the page
 * lists. Reset runs in both the constructor and Dispose, because xUnit builds a new instance for
 * each test and disposes it afterwards, so the shared state is reset both before and after every
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Lobby;
using Xamarin.Forms;
using Xunit;
using static OBDAVEL.Tests.CashLobbyTests;

namespace OBDAVEL.Tests
{
    /// <summary>
    /// The active-tables page: the tables the player opened from the cash lobby.
    /// </summary>
    public class ActiveTablesTests : IDisposable
    {
        public ActiveTablesTests() { Reset(); }

        public void Dispose() { Reset(); }

        [Fact]
        public void ActiveAndWatcherTabsListTheOpenTables()
        {
            using var h = Lobby();
            h.Phone.Do("tab ActiveTablePage");
            Assert.Contains("  lblActiveTable: No tables found", Show(h));
            // Row 0 is played and row 8 is watched, so each tab should list exactly one table, and
            // the Active tab is the one shown first.
            Open(h, 0, "ImgPlay");
            Open(h, 8, "ImgWatch");
            Assert.Equal(new[] { "Texas Starter" }, Tables(h));
            Assert.DoesNotContain(Show(h), l => l.StartsWith("  lblActiveTable"));
            h.Phone.Do("tap lblWatcherTab");
            Assert.Equal(new[] { "Omaha Big" }, Tables(h));
            h.Phone.Do("tap lblActiveTab");
            Assert.Equal(new[] { "Texas Starter" }, Tables(h));
        }

        [Fact]
        public void TappingARowHandsTheTableOnAgain()
        {
            using var h = Lobby();
            Open(h, 1, "ImgPlay");
            var handedOn = new List<object>();
            // The handler is added after Open, so the single recorded table can only come from the
            // row tap.
            ModCommon.ImplemultiTable.UpdateMultiTable += table => handedOn.Add(table);
            h.Phone.Do("tap ActiveTableList 0");
            Assert.True(h.Phone.WaitFor("popup gone: GamePageLoadingPopup"));
            Assert.Equal("Texas Classic", ((GameLobbyViewModel.ActiveTableTabModel)Assert.Single(handedOn)).DisplayTableName);
            Assert.Equal(new[] { "Texas Classic" }, Tables(h));
        }

        [Fact]
        public void TheXClosesAWatchedTable()
        {
            using var h = Lobby();
            Open(h, 0, "ImgPlay");
            // A played row has no close image, so the tap only produces the harness error; the X
            // exists on watched rows alone.
            h.Phone.Do("tap imgShowt 0");
            Assert.True(h.Saw("error: no view imgShowt in row 0"));
            Open(h, 2, "ImgWatch");
            string closed = null;
            // The subscription is removed right after the tap. Closing the watched table from row
            // 2 should send id "3" and leave only the played table "1" in ActiveGameList.
            MessagingCenter.Subscribe<App, string>(this, "CloseTableFromActiveList", (app, tableId) => closed = tableId);
            h.Phone.Do("tap lblWatcherTab");
            h.Phone.Do("tap imgShowt 0");
            MessagingCenter.Unsubscribe<App, string>(this, "CloseTableFromActiveList");
            Assert.Equal("3", closed);
            Assert.Empty(Tables(h));
            Assert.Equal(new[] { "1" }, ModCommon.ActiveGameList.Keys);
        }

        [Fact]
        public void TheSubscribedMessagesRefreshTheList()
        {
            using var h = Lobby();
            Open(h, 0, "ImgPlay");
            Open(h, 7, "ImgPlay");
            Open(h, 9, "ImgWatch");
            var app = (App)Application.Current;
            // The entry is removed from the dictionary directly, and then the message makes the
            // page rebuild its list; Pump lets the message be handled before the check.
            ModCommon.ActiveGameList.TryRemove("1", out int gameId);
            MessagingCenter.Send(app, "ActiveTableList");
            h.Phone.Pump();
            Assert.Equal(new[] { "Omaha Four" }, Tables(h));
            MessagingCenter.Send(app, "RemoveTourneyWatcherTables", "10");
            h.Phone.Do("tap lblWatcherTab");
            Assert.Empty(Tables(h));
            ModCommon.ActiveGameList.TryRemove("8", out gameId);
            // The tab should still show Omaha Four straight after this message and only empty
            // later, which RunUntil waits for.
            MessagingCenter.Send(app, "ActiveTableListAndCount");
            h.Phone.Do("tap lblActiveTab");
            Assert.Equal(new[] { "Omaha Four" }, Tables(h));
            Assert.True(h.Phone.RunUntil(() => !Tables(h).Any()));
        }
    }
}
