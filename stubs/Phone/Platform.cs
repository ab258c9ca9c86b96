// Stand-in for the phone's Xamarin.Forms platform: the services a platform's Forms.Init() provides.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace OBDAVEL.Phone
{
    class PlatformServices : IPlatformServices
    {
        private readonly UiQueue Queue;
        private readonly Action<Uri> OpenUri;
        public PlatformServices(UiQueue queue, Action<Uri> openUri) { Queue = queue; OpenUri = openUri; }

        public string RuntimePlatform => Device.Android;
        public bool IsInvokeRequired => !Queue.IsUiThread;
        /// <summary>
        /// Always Light here, where a device reports the theme its user has chosen.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Queue.Post(_ => action(), null);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20,
            NamedSize.Body => 14, NamedSize.Caption => 12, NamedSize.Header => 22, NamedSize.Subtitle => 16, NamedSize.Title => 24,
            _ => 14
        };

        public Assembly[] GetAssemblies()
        {
            var list = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToList();
            var xaml = typeof(Xamarin.Forms.Xaml.Extensions).Assembly;
            if (!list.Contains(xaml)) list.Add(xaml);
            return list.ToArray();
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Queue.Post(__ =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }

        public Ticker CreateTicker() => new PhoneTicker();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? "";
            double width = Math.Max(10, text.Length * 8);
            // The size is guessed at 8 units per character of text, at least 10 wide and always 20
            // high, where a real platform measures the native view.
            return new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? width : Math.Min(width, widthConstraint), 20));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();
        public void OpenUriAction(Uri uri) => OpenUri(uri);
        public void QuitApplication() => Environment.Exit(0);
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Every URI gives an empty stream here, where the Android platform downloads it, so remote
        /// images load nothing.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        class Store : IIsolatedStorageFile
        {
            static readonly string Root = Path.Combine(Path.GetTempPath(), "obdavel-store");
            static string Full(string p) => Path.Combine(Root, p);
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTime(Full(path)));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }

    /// <summary>The animation clock, on the UI queue of the phone started last.</summary>
    class PhoneTicker : Ticker
    {
        private Timer Timer;
        protected override void EnableTimer() => Timer = new Timer(_ => Phone.Active.Queue.Post(__ => SendSignals(), null), null, 16, 16);
        protected override void DisableTimer() { Timer?.Dispose(); Timer = null; }
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class Deserializer : IDeserializer
    {
        private IDictionary<string, object> Saved = new Dictionary<string, object>();
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult(Saved);
        /// <summary>
        /// Application.Properties live only in memory for this process, where the Android platform
        /// saves them to a file that outlives a restart.
        /// </summary>
        public Task SerializePropertiesAsync(IDictionary<string, object> properties) { Saved = new Dictionary<string, object>(properties); return Task.CompletedTask; }
    }
}
