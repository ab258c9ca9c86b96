/*
 * Shows a popup that asks for a table password and reports the outcome through
 * ProtectedTableCommand. The expected password arrives in the constructor, and the typed value is
 * read from the view model's Password property. OK raises the event with true only on an exact
 * match. Close and cancel raise it with false, and the back button cannot dismiss the page.
 */
namespace OBDAVEL.Views.Lobby {
    using System;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PasswordProtectedPanel : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        private global::System.String _Password;
        
        private global::OBDAVEL.ViewModels.Lobby.GameLobbyViewModel vm = new OBDAVEL.ViewModels.Lobby.GameLobbyViewModel();
        
        public PasswordProtectedPanel(global::System.Object TablePassword) {
            // A non-string argument throws InvalidCastException here, while null is kept as null.
            this._Password = ((global::System.String)(TablePassword));
            // Set before InitializeComponent so the XAML bindings resolve against vm when the page
            // is built.
            this.BindingContext = this.vm;
            this.InitializeComponent();
        }
        
        public event ProtectedTableCommandDelegate ProtectedTableCommand;

        private void OnBtnClosePopup(object sender, EventArgs args) {
            try {
                // This handler raises the event before starting the pop and does not await
                // PopAsync, while the cancel and OK handlers pop first.
                if (ProtectedTableCommand != null) {
                    ProtectedTableCommand(false);
                }
                if ((Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception) {
            }
        }

        private void OnTapPass(object sender, EventArgs args) {
            try {
                // A hidden EyeOn means the text is currently shown, so this branch masks it again
                // and swaps which icon is visible.
                if ((EyeOn.Opacity == 0)) {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    Password.IsPassword = true;
                }
                else {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    Password.IsPassword = false;
                }
                if ((this.vm.Password != null)) {
                    // Puts the cursor one past the text length after the toggle.
                    Password.CursorPosition = (this.vm.Password.Length + 1);
                }
            }
            catch (Exception oEx) {
                OBDAVEL.UtilityClasses.ModCommon.TraceLog(("Error PasswordProtectedPanel OnTapPass" + oEx.Message.ToString()));
            }
        }
        
        private async void OnBtnCanclePopup(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
            try {
                if ((Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)) {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
                if (ProtectedTableCommand != null) {
                    ProtectedTableCommand(false);
                }
            }
            catch (Exception oEx) {
                OBDAVEL.UtilityClasses.ModCommon.TraceLog(("Error PasswordProtectedPanel OnBtnFoldPopup" + oEx.Message.ToString()));
            }
        }
        
        private async void OnBtnOK(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
            try {
                // This is an ordinal, case-sensitive comparison. A null entry matches only when
                // the expected password is also null.
                if ((this.vm.Password == this._Password)) {
                    if ((Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)) {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                    }
                    if (ProtectedTableCommand != null) {
                        ProtectedTableCommand(true);
                    }
                }
                else {
                    // On a mismatch the popup stays open, the entry is cleared and no event is
                    // raised.
                    this.vm.Password = "";
                    OBDAVEL.UtilityClasses.CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidPass"));
                }
            }
            catch (Exception oEx) {
                OBDAVEL.UtilityClasses.ModCommon.TraceLog(("Error PasswordProtectedPanel OnBtnFoldPopup" + oEx.Message.ToString()));
            }
        }
        
        protected override bool OnBackButtonPressed() {
            // Returning true consumes the back press, so the page closes only through its buttons.
            return true;
        }
    }
}
