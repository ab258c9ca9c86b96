using System;
using System.IO;
using System.Linq;
using OBDAVEL.Server;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OBDAVEL.Tests
{
    /// <summary>
    /// A fresh server stand-in with its seed, and the program started on the phone stand-in
    /// against it, with its settings in a file of its own.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly GameServer Server;
        public readonly OBDAVEL.Phone.Phone Phone;
        public readonly string SettingsFile;
        private readonly bool KeepSettings;

        /// <summary>
        /// keepSettings leaves the settings file for a later start given it as settingsFile (the same
        /// phone started again); seed changes the server's state before the phone starts.
        /// </summary>
        public Harness(bool keepSettings = false, string settingsFile = null, Action<State> seed = null)
        {
            SettingsFile = settingsFile ?? Path.Combine(Path.GetTempPath(), "obdavel-test-" + Guid.NewGuid().ToString("N") + ".json");
            KeepSettings = keepSettings;
            Environment.SetEnvironmentVariable("OBDAVEL_SETTINGS", SettingsFile);
            Server = GameServer.Start();
            seed?.Invoke(Server.State);
            Phone = OBDAVEL.Phone.Phone.Boot(Server.BaseUrl);
            Assert.True(Phone.RunUntil(() => App.objMainUserViewModel.IsEnableLogin), "login was not enabled");
        }

        /// <summary>
        /// Logs in through the login page, as a user does, and waits for the lobby; the notices a
        /// real-money player is shown first are closed, unless keepNotices.
        /// </summary>
        public void Login(string user, string password, bool keepNotices = false)
        {
            Phone.Do("type Email " + user);
            Phone.Do("type Password " + password);
            Phone.Do("tap btnLogin");
            Assert.True(Phone.RunUntil(() => Application.Current.MainPage is OBDAVEL.Views.Lobby.MainTabPage), string.Join("\n", Phone.Lines));
            if (ModCommon.IsPlayMoneyUser || keepNotices) return;
            Assert.True(Phone.WaitFor("popup: NotificationBaners"));
            Phone.Do("tap ImgClosePopup");
        }

        public bool Saw(string line) => Phone.Lines.Contains(line);

        public void Dispose()
        {
            App.objMainUserViewModel?.CloseSocketConnection();
            Server.Stop();
            if (!KeepSettings) File.Delete(SettingsFile);
        }
    }
}
