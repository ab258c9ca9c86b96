using System;
using System.Linq;
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.CommanPages
{
    /// <summary>
    /// Tells the player why a GPS table cannot open: the app may not use the location, or the
    /// device's location is off.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GPSPopup : PopupPage
    {
        public GPSPopup(bool IsPermissionDenied, bool IsFromTable)
        {
            InitializeComponent();
            lblGPSMessage.Text = App.translateExtension.TranslateTextValue(IsPermissionDenied ? "lblGPSPermissionMsg" : "lblGPSLocationOffMsg");
        }

        private async void OnBtnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GPSPopup-OnBtnOK " + ex.Message.ToString());
            }
        }
    }
}
