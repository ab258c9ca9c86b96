// Stand-in for Rg.Plugins.Popup: PopupPage, a page shown over the current page by PopupNavigation.
using System.Linq;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>Whether a tap on the background outside the content closes the popup.</summary>
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>Whether the content keeps clear of the status and navigation bars.</summary>
        public bool HasSystemPadding { get; set; } = true;

        /// <summary>Whether the content moves up when the keyboard opens.</summary>
        public bool HasKeyboardOffset { get; set; } = true;

        public PopupAnimation Animation { get; set; } = new ScaleAnimation();

        /// <summary>
        /// A tap on the background. Returns whether the popup is to close; by default that is
        /// CloseWhenBackgroundIsClicked.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }

        /// <summary>
        /// The back key on a popup: not handled by the page itself, so the popup host closes it.
        /// (A page whose parent is the Application would otherwise pop a modal page.)
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// What a finger does on the background: asks OnBackgroundClicked and closes the popup
        /// if it answers true. Returns whether the popup was closed.
        /// </summary>
        public bool SendBackgroundClick()
        {
            if (!OnBackgroundClicked() || !PopupNavigation.Instance.PopupStack.Contains(this))
                return false;
            PopupNavigation.Instance.RemovePageAsync(this);
            return true;
        }
    }
}
