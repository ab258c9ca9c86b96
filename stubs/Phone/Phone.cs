// Stand-in for the phone: boots the app as the launcher does, shows each screen as text lines and
// turns typed commands into touches (show, tap NAME [N [INNER]], tab NAME, pull NAME, rotate, type NAME TEXT, back, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace OBDAVEL.Phone
{
    public partial class Phone
    {
        public readonly UiQueue Queue = new UiQueue();
        public readonly List<string> Lines = new List<string>();
        private readonly TextWriter Screen;
        public bool Closed { get; private set; }
        public App App { get; private set; }
        private static readonly PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        private Phone(TextWriter screen) { Screen = screen; }

        /// <summary>
        /// Starts the app against the web API at serverBaseUrl (default the server's own, http://127.0.0.1:8080/), as a
        /// phone's launcher would, once that server answers.
        /// </summary>
        public static Phone Boot(string serverBaseUrl, TextWriter screen = null)
        {
            var phone = new Phone(screen ?? TextWriter.Null);
            if (string.IsNullOrEmpty(serverBaseUrl)) serverBaseUrl = "http://127.0.0.1:8080/";
            phone.WaitForServer(serverBaseUrl);
            SynchronizationContextSet(phone.Queue);
            Device.PlatformServices = new PlatformServices(phone.Queue, uri => phone.Print("open: " + uri));
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, Deserializer>();
            DeviceServices.Register(phone);
            ModCommon.MainAPIService_URL = serverBaseUrl;
            ModCommon.WebAPi = serverBaseUrl;
            phone.Watch();
            // A new phone: no message subscriptions of an earlier run's pages are left. The animation
            // clock stays one for the process, as its handles are: an earlier page's late stop then
            // removes its own animation, not one of this phone's.
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            phone.App = new App();
            phone.Attach(phone.App);
            phone.Show(phone.App.MainPage);
            phone.Pump();
            return phone;
        }

        /// <summary>Waits until the server at the URL answers (any answer), so the app's first call reaches it.</summary>
        private void WaitForServer(string url)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                for (bool told = false; ; told = true)
                {
                    try { client.GetAsync(url).GetAwaiter().GetResult().Dispose(); return; }
                    catch (Exception) when (!told) { Print("waiting: server " + url); }
                    catch (Exception) { }
                    Thread.Sleep(250);
                }
        }

        static void SynchronizationContextSet(UiQueue queue) => System.Threading.SynchronizationContext.SetSynchronizationContext(queue);

        public void Print(string line)
        {
            lock (Lines) Lines.Add(line);
            Screen.WriteLine(line);
            Screen.Flush();
        }

        public void Close() { Print("closed"); Closed = true; }

        public void Pump() => Queue.RunPending();

        public bool RunUntil(Func<bool> condition, int milliseconds = 10000) => Queue.RunUntil(condition, milliseconds);

        /// <summary>Waits until a printed line starts with the text.</summary>
        public bool WaitFor(string start, int milliseconds = 10000) => RunUntil(() => { lock (Lines) return Lines.Any(l => l.StartsWith(start)); }, milliseconds);

        #region Screen
        /// <summary>The popup on top, else the top modal page, else the page shown.</summary>
        public Page Top
        {
            get
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0) return PopupNavigation.Instance.PopupStack.Last();
                var main = Application.Current?.MainPage;
                if (main == null) return null;
                if (main.Navigation.ModalStack.Count > 0) return Current(main.Navigation.ModalStack.Last());
                return Current(main);
            }
        }

        static Page Current(Page page) => page switch
        {
            NavigationPage nav => Current(nav.CurrentPage),
            MultiPage<Page> multi when multi.CurrentPage != null => Current(multi.CurrentPage),
            _ => page
        };

        internal static Phone Active;

        private void Watch()
        {
            if (Active == null)
            {
                PopupNavigation.Instance.Pushed += (s, e) => Active.PopupPushed(e.Page);
                PopupNavigation.Instance.Popped += (s, e) => { Active.Print("popup gone: " + e.Page.GetType().Name); e.Page.SendDisappearing(); };
            }
            Active = this;
            while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.RemovePageAsync(PopupNavigation.Instance.PopupStack.Last());
            Lines.Clear();
        }

        private void PopupPushed(PopupPage page)
        {
            Enable(page);
            // The popup is laid out once at a fixed 360 by 640 units, the scaled size
            // PhoneDeviceInfo reports, where on a device its renderer lays it out to the real
            // screen and again on each change.
            page.Layout(new Rectangle(0, 0, 360, 640));
            Print("popup: " + page.GetType().Name);
            page.SendAppearing();
        }

        private void Attach(Application app)
        {
            Page shown = null;
            app.PropertyChanging += (s, e) => { if (e.PropertyName == "MainPage") shown = app.MainPage; };
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != "MainPage") return;
                shown?.SendDisappearing();
                Show(app.MainPage);
            };
            app.ModalPushed += (s, e) => Show(e.Modal);
            app.ModalPopped += (s, e) => { Print("page gone: " + e.Modal.GetType().Name); e.Modal.SendDisappearing(); };
            app.DescendantAdded += (s, e) => Enable(e.Element);
        }

        private void Show(Page page)
        {
            if (page == null) return;
            Enable(page);
            page.Layout(new Rectangle(0, 0, 360, 640));
            Print("page: " + (page is MultiPage<Page> ? page : Current(page)).GetType().Name);
            if (page is MultiPage<Page> shownTabs && shownTabs.CurrentPage != null) Print("tab: " + Current(shownTabs).GetType().Name);
            if (page is NavigationPage nav)
            {
                nav.Pushed += (s, e) => { Print("page: " + e.Page.GetType().Name); e.Page.SendAppearing(); };
                nav.Popped += (s, e) => { Print("page gone: " + e.Page.GetType().Name); e.Page.SendDisappearing(); };
            }
            if (page is MultiPage<Page> multi)
            {
                // As a tab bar does: the tab left disappears, the tab chosen appears.
                Page tab = multi.CurrentPage;
                multi.CurrentPageChanged += (s, e) =>
                {
                    tab?.SendDisappearing();
                    tab = multi.CurrentPage;
                    Print("tab: " + Current(multi).GetType().Name);
                    tab?.SendAppearing();
                };
            }
            page.SendAppearing();
        }

        private void Enable(Element root)
        {
            foreach (var element in new[] { root }.Concat(root.Descendants()))
            {
                // Views are marked platform-enabled directly because no renderer is ever made for
                // them here, while on a device the platform sets this when it gives a view its
                // renderer.
                if (element is VisualElement visual && !(bool)PlatformEnabled.GetValue(visual)) PlatformEnabled.SetValue(visual, true);
                if (element is WebView web && !(web.StyleId ?? "").StartsWith("watched"))
                {
                    web.StyleId = "watched";
                    if (web.Source != null) PrintWeb(web);
                    web.PropertyChanged += (s, e) => { if (e.PropertyName == "Source") PrintWeb(web); };
                }
            }
            if (root is Page page && page.Parent == null)
                page.DescendantAdded += (s, e) => Enable(e.Element);
        }

        private void PrintWeb(WebView web)
        {
            if (web.Source is UrlWebViewSource url) Print("web: " + url.Url);
            else if (web.Source is HtmlWebViewSource html) Print("web: " + html.Html);
        }
        #endregion

        #region Commands
        /// <summary>Runs one typed command, then pumps the UI queue.</summary>
        public void Do(string command)
        {
            try
            {
                Run(command.Trim());
            }
            catch (Exception ex)
            {
                Print("error: " + ex.Message);
            }
            Pump();
        }

        private void Run(string command)
        {
            string[] words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            switch (words[0])
            {
                case "show": ShowTop(); break;
                case "tap":
                    if (words.Length == 3 && int.TryParse(words[2], out int row)) { if (Named(Top).ContainsKey(words[1])) TapRow(Find(words[1]), row); else Tap(InRow(words[1], row)); }
                    else if (words.Length == 3 && int.TryParse(words[2].Split(' ')[0], out row)) Tap(InRow(Find(words[1]), row, words[2].Substring(words[2].IndexOf(' ') + 1)));
                    else Tap(Find(command.Substring(4).Trim()));
                    break;
                case "type":
                    var field = Find(words[1]);
                    if (field is InputView input) input.Text = words.Length > 2 ? words[2] : "";
                    else if (field is SearchBar search) search.Text = words.Length > 2 ? words[2] : "";
                    else throw new InvalidOperationException(words[1] + " takes no text");
                    break;
                case "back": Back(); break;
                case "tab": SelectTab(command.Substring(3).Trim()); break;
                case "pull": Pull(Find(words[1])); break;
                case "rotate": Rotate(); break;
                case "quit": Close(); break;
                default: Print("error: unknown command " + words[0]); break;
            }
        }

        /// <summary>What a finger does on the tab bar: shows the tab whose page type or title is the name.</summary>
        private void SelectTab(string name)
        {
            var tabs = Application.Current.MainPage as MultiPage<Page> ?? throw new InvalidOperationException("no tabs");
            tabs.CurrentPage = tabs.Children.FirstOrDefault(p => p.GetType().Name == name || p.Title == name) ?? throw new InvalidOperationException("no tab " + name);
        }

        private void Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                var popup = PopupNavigation.Instance.PopupStack.Last();
                if (!popup.SendBackButtonPressed()) PopupNavigation.Instance.RemovePageAsync(popup);
                return;
            }
            var main = Application.Current.MainPage;
            if (main.Navigation.ModalStack.Count > 0)
            {
                var modal = main.Navigation.ModalStack.Last();
                if (!modal.SendBackButtonPressed()) main.Navigation.PopModalAsync();
                return;
            }
            if (!main.SendBackButtonPressed()) Close();
        }

        /// <summary>The named views of a page: its fields that hold views, and its XAML names.</summary>
        public static Dictionary<string, Element> Named(Element root)
        {
            var names = new Dictionary<string, Element>();
            for (var type = root.GetType(); type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(f.FieldType) && f.GetValue(root) is Element e && !names.ContainsKey(f.Name) && !f.Name.Contains('<'))
                        names[f.Name] = e;
            foreach (var e in root.Descendants())
                if (!string.IsNullOrEmpty(e.StyleId) && e.StyleId != "watched" && !names.ContainsKey(e.StyleId)) names[e.StyleId] = e;
            return names;
        }

        private Element Find(string name)
        {
            var top = Top ?? throw new InvalidOperationException("no page");
            if (Named(top).TryGetValue(name, out var element) && OnScreen(element)) return element;
            var found = ShownNamed(top, name) ?? top.Descendants().OfType<VisualElement>().FirstOrDefault(v => IsShown(v) && Shows(v, name));
            return found ?? throw new InvalidOperationException("no view " + name + " on " + top.GetType().Name);
        }

        private void Tap(Element element)
        {
            if (!OnScreen(element)) throw new InvalidOperationException("no view " + (element.StyleId ?? element.GetType().Name) + " on " + Top.GetType().Name);
            if (!TakesTaps(element)) element = CoveringTap(element) ?? element;
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement v && !v.IsEnabled) throw new InvalidOperationException((element.StyleId ?? element.GetType().Name) + " is disabled");
                switch (e)
                {
                    case Button button: button.SendClicked(); return;
                    case ImageButton imageButton: imageButton.SendClicked(); return;
                    case TouchEffect.TouchView touch: touch.HandleTouch(); return;
                    // A tap on an Entry raises its Completed event here, while a finger on a
                    // device only focuses the field and Completed comes from the keyboard's return
                    // key.
                    case Entry entry: entry.SendCompleted(); return;
                    case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
                    case CheckBox check: check.IsChecked = !check.IsChecked; return;
                }
                if (e is View view)
                {
                    // Only the first TapGestureRecognizer fires, and once, whatever its
                    // NumberOfTapsRequired, while on a device a recognizer that asks for two taps
                    // needs a double tap.
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                    {
                        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(tap, new object[] { view });
                        return;
                    }
                }
            }
            throw new InvalidOperationException("nothing to tap");
        }

        private void TapRow(Element element, int row)
        {
            if (element is DLToolkit.Forms.Controls.FlowListView flow)
            {
                flow.TapFlowItem(row);
                return;
            }
            if (element is Picker picker)
            {
                Pick(picker, row);
                return;
            }
            if (element is ListView list)
            {
                var cell = list.TemplatedItems[row];
                // The row is always reported in group 0, so in a grouped list the group and index
                // differ from what a device's list would send for the same row.
                list.NotifyRowTapped(0, row, cell);
                return;
            }
            if (element is Layout<View> layout)
            {
                Tap(layout.Children[row]);
                return;
            }
            throw new InvalidOperationException("no rows");
        }

        /// <summary>The shown view of that name in the row of item N of a list on the top page.</summary>
        private Element InRow(string name, int index)
        {
            foreach (var list in Top.Descendants().OfType<ListView>())
            {
                var items = (list is DLToolkit.Forms.Controls.FlowListView flow ? flow.FlowItemsSource : list.ItemsSource)?.Cast<object>().ToList();
                if (items == null || index >= items.Count) continue;
                for (int i = 0; i < list.TemplatedItems.Count; i++)
                    if (list.TemplatedItems[i] is ViewCell cell && cell.View != null)
                        foreach (var e in new Element[] { cell.View }.Concat(cell.View.Descendants()))
                            if (e.StyleId == name && e.BindingContext == items[index] && e is VisualElement v && IsShown(v)) return e;
            }
            throw new InvalidOperationException("no view " + name + " in row " + index);
        }

        private void ShowTop()
        {
            var top = Top;
            if (top == null) { Print("screen: none"); return; }
            Print("screen: " + top.GetType().Name);
            foreach (var pair in Named(top))
            {
                if (!OnScreen(pair.Value)) continue;
                string text = Describe(pair.Value);
                if (text != null) Print("  " + pair.Key + ": " + text);
                foreach (var rowText in Rows(pair.Value)) Print("    " + rowText);
            }
        }

        static bool IsShown(VisualElement v)
        {
            for (Element e = v; e != null; e = e.Parent) if (e is VisualElement ve && !ve.IsVisible) return false;
            return true;
        }

        /// <summary>Whether the element is in the top page's tree and shown: it and its parents up to the page visible.</summary>
        bool OnScreen(Element element)
        {
            var top = Top;
            for (; element != null && element != top; element = element.Parent) if (element is VisualElement v && !v.IsVisible) return false;
            return element != null;
        }

        static string Describe(Element e)
        {
            string state = e is VisualElement v && !v.IsEnabled ? " (disabled)" : "";
            switch (e)
            {
                case Entry entry: return (entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text ?? "") + state;
                case Editor editor: return (editor.Text ?? "") + state;
                case Switch toggle: return (toggle.IsToggled ? "on" : "off") + state;
                case CheckBox check: return (check.IsChecked ? "checked" : "unchecked") + state;
                case Slider slider: return slider.Value.ToString() + state;
                case Picker picker: return (picker.SelectedItem?.ToString() ?? "") + state;
                case ActivityIndicator busy: return busy.IsRunning ? "busy" : null;
                case Image image: return image.Opacity == 0 ? null : "image " + Source(image.Source) + state;
                case WebView web: return "web " + (web.Source is UrlWebViewSource u ? u.Url : "html");
                case ListView list: return "list" + state;
                case VisualElement visual:
                    string text = Text(visual);
                    return text == null ? null : text + state;
            }
            return null;
        }

        static string Source(ImageSource source) => source is FileImageSource file ? file.File : source?.ToString() ?? "";

        /// <summary>The text a view shows: its own, or that of the labels inside it.</summary>
        public static string Text(VisualElement v) => v switch
        {
            Label label => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text,
            Button button => button.Text,
            OBDAVEL.Views.ActionButton.SubmitImage submit => submit.LabelText ?? "button " + Source(submit.RegularSource),
            Layout layout => Join(layout.Descendants().OfType<Label>().Where(IsShown).Select(l => Text(l))),
            _ => null
        };

        static string Join(IEnumerable<string> texts)
        {
            var joined = string.Join(" | ", texts.Where(t => !string.IsNullOrWhiteSpace(t)));
            return joined.Length == 0 ? null : joined;
        }

        private IEnumerable<string> Rows(Element e)
        {
            if (e is ListView list && list.ItemsSource != null)
            {
                int i = 0;
                foreach (var item in list.ItemsSource)
                {
                    var cell = list.TemplatedItems[i];
                    string text = cell is ViewCell vc ? Text(vc.View) : cell is TextCell tc ? tc.Text : item?.ToString();
                    yield return "[" + i++ + "] " + (text ?? item?.ToString());
                }
            }
            else if (e is CollectionView collection && collection.ItemsSource != null)
            {
                int i = 0;
                foreach (var item in collection.ItemsSource)
                {
                    var view = (collection.ItemTemplate?.CreateContent()) as View;
                    if (view != null) view.BindingContext = item;
                    yield return "[" + i++ + "] " + (view == null ? item?.ToString() : Text(view));
                }
            }
        }
        #endregion
    }
}
