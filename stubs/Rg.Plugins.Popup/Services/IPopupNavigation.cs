// Stand-in for Rg.Plugins.Popup: IPopupNavigation, the stack of popups shown over the pages.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        /// <summary>Raised after a popup is put on top of the stack.</summary>
        event EventHandler<PopupNavigationEventArgs> Pushed;

        /// <summary>Raised after a popup is taken off the stack.</summary>
        event EventHandler<PopupNavigationEventArgs> Popped;

        /// <summary>The popups shown, bottom first; the last one is on top.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupPage Page { get; }

        public PopupNavigationEventArgs(PopupPage page)
        {
            Page = page;
        }
    }
}
