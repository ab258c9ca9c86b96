/*
 * Shows a popup that puts the given title in its header, loads the given link in a web view, and
 * closes itself from the close button.
 */
using System;
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Home
{
    /// <summary>
    /// The player's rewards page, with the title the server gives it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public GiftPopup(string Title, string PageLink)
        {
            InitializeComponent();
            lblHeader.Text = Title;
            Browser.Source = new UrlWebViewSource { Url = PageLink };
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when some popup is open. PopAsync removes whichever popup is topmost
                // on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GiftPopup-OnBtnClosePopup " + ex.Message.ToString());
            }
        }
    }
}
