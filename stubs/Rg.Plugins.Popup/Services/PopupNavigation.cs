// Stand-in for Rg.Plugins.Popup: PopupNavigation, the one popup stack of the application.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        private sealed class PopupStackNavigation : IPopupNavigation
        {
            private readonly List<PopupPage> stack = new List<PopupPage>();

            public event EventHandler<PopupNavigationEventArgs> Pushed;
            public event EventHandler<PopupNavigationEventArgs> Popped;

            public IReadOnlyList<PopupPage> PopupStack
            {
                get { lock (stack) return stack.ToArray(); }
            }

            /// <summary>
            /// The animate argument is ignored and the popup counts as shown at once, whereas
            /// Rg.Plugins.Popup animates the page in when asked to.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (page == null)
                    return Task.FromException(new ArgumentNullException(nameof(page)));
                lock (stack)
                {
                    if (stack.Contains(page))
                        return Task.FromException(new InvalidOperationException("The popup " + page.GetType().Name + " is already shown."));
                    stack.Add(page);
                }
                // The popup is shown over the main page, as its child: its DynamicResource lookups
                // reach Application.Current.Resources, and its Navigation pushes onto the
                // application's modal stack (a popup can open a page).
                page.Parent = (Element)Application.Current?.MainPage ?? Application.Current;
                Pushed?.Invoke(this, new PopupNavigationEventArgs(page));
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                PopupPage page;
                lock (stack)
                {
                    if (stack.Count == 0)
                        return Task.FromException(new InvalidOperationException("No popup is shown."));
                    page = stack[stack.Count - 1];
                }
                return RemovePageAsync(page, animate);
            }

            public async Task PopAllAsync(bool animate = true)
            {
                while (true)
                {
                    PopupPage page;
                    lock (stack)
                    {
                        if (stack.Count == 0)
                            return;
                        page = stack[stack.Count - 1];
                    }
                    await RemovePageAsync(page, animate);
                }
            }

            /// <summary>
            /// Here too animate is ignored: Popped is raised and the task completes at once,
            /// whereas Rg.Plugins.Popup first runs the closing animation.
            /// </summary>
            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (page == null)
                    return Task.FromException(new ArgumentNullException(nameof(page)));
                lock (stack)
                {
                    if (!stack.Remove(page))
                        return Task.FromException(new InvalidOperationException("The popup " + page.GetType().Name + " is not shown."));
                }
                Popped?.Invoke(this, new PopupNavigationEventArgs(page));
                // As after the closing animation: what the popup queued on the main thread before
                // it closed still runs with its Navigation.
                Device.BeginInvokeOnMainThread(() =>
                {
                    lock (stack)
                        if (!stack.Contains(page))
                            page.Parent = null;
                });
                return Task.CompletedTask;
            }
        }
    }
}
