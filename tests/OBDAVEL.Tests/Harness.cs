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
        private readonly string SettingsFile = Path.Combine(Path.GetTempPath(), "obdavel-test-" + Guid.NewGuid().ToString("N") + ".json");

        public Harness(bool keepSettings = false)
        {
            Environment.SetEnvironmentVariable("OBDAVEL_SETTINGS", SettingsFile);
            Server = GameServer.Start();
            Phone = OBDAVEL.Phone.Phone.Boot(Server.BaseUrl);
            Assert.True(Phone.RunUntil(() => App.objMainUserViewModel.IsEnableLogin), "login was not enabled");
        }

        /// <summary>Logs in through the login page, as a user does, and waits for the lobby.</summary>
        public void Login(string user, string password)
        {
            Phone.Do("type Email " + user);
            Phone.Do("type Password " + password);
            Phone.Do("tap btnLogin");
            Assert.True(Phone.RunUntil(() => Application.Current.MainPage is OBDAVEL.Views.Lobby.MainTabPage), string.Join("\n", Phone.Lines));
        }

        public bool Saw(string line) => Phone.Lines.Contains(line);

        public void Dispose()
        {
            App.objMainUserViewModel?.CloseSocketConnection();
            Server.Stop();
            File.Delete(SettingsFile);
        }
    }
}
