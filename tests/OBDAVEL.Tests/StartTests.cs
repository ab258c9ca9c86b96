/*
 * Checks that a new harness starts on the login page, takes its server address, lobby port and
 * base URL from the harness server, has its socket connected, and accepts text typed into the
 * login field.
 */
using OBDAVEL.UtilityClasses;
using Xunit;

namespace OBDAVEL.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsLoginPageWithSettingsFromServer()
        {
            using var h = new Harness();
            Assert.Equal("page: LoginPage", h.Phone.Lines[0]);
            Assert.Equal("127.0.0.1", ModCommon.IP_ADDRESS);
            Assert.Equal(h.Server.LobbyPort, ModCommon.PORT);
            Assert.Equal(h.Server.BaseUrl, ModCommon.BaseURL);
            Assert.True(App.objMainUserViewModel.objAsyncSocketClient.IsConnected);
            h.Phone.Do("type Email alice");
            h.Phone.Do("show");
            Assert.Contains("  Email: alice", h.Phone.Lines);
        }
    }
}
