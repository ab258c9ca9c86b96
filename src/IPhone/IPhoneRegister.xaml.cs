/*
 * Registration page for iPhone, bound to a LoginViewModel that holds the form state. The
 * constructor subscribes to two view model events, so the view model decides when this modal
 * closes and when the register spinner shows. Tap handlers switch between pairs of overlaid images
 * by swapping their opacity, and one opens the terms popup. Every event handler wraps its body in
 * a try/catch that writes the error to the trace log instead of rethrowing.
 */
using OBDAVEL.NativeControls;
using OBDAVEL.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CommanPages;

namespace OBDAVEL.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneRegister : ContentPage
    {
        /// <summary>
        /// One instance is both the binding context and the event source, so replacing it after
        /// construction would leave the bindings and subscriptions on the old object.
        /// </summary>
        LoginViewModel vm = new LoginViewModel();

        public IPhoneRegister()
        {
            // Acceptance starts false, and OnAcceptBtnClick keeps it in step with whichever of the
            // two images is visible.
            vm.IsAcceptPrivacyPolicy = false;
            this.BindingContext = vm;
            InitializeComponent();
            // When registration completes, the modal closes without animation through
            // OnRegisterSuccess.
            vm.RegisterSuccess += () =>
            {
                OnRegisterSuccess();
            };
            // The view model names the loader to change, and ShowPageLoders acts only on
            // "REGISTERCLICK".
            vm.ShowHideRegistrationLoader += (LoaderName, IsShow) =>
            {
                ShowPageLoders(LoaderName, IsShow);
            };
        }
        private void ShowToastMessage(string msg)
        {
            // Marshals the toast onto the UI thread so it can be called from background work.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomToast.ShortMessage(msg);
            });
        }
        private void OnBtnClose(object sender, EventArgs args)
        {
            try
            {
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnBtnClose " + ex.Message.ToString());
            }
        }
        public void OnAcceptBtnClick(object sender, EventArgs args)
        {
            try
            {
                // AcceptBtn1 is the checked image. At opacity 0 a tap shows it, hides AcceptBtn
                // and sets acceptance true, and the next tap reverses all three.
                if (AcceptBtn1.Opacity == 0)
                {
                    AcceptBtn1.Opacity = 1;
                    AcceptBtn.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = true;
                }
                else
                {
                    AcceptBtn.Opacity = 1;
                    AcceptBtn1.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptBtnClick " + ex.Message.ToString());
            }
        }
        public void OnAcceptLableClick(object sender, EventArgs args)
        {
            try
            {
                // Opens the terms page as a popup over this modal, selected by the
                // "TermsOfServices" key.
                ProfileWebView WebView = new ProfileWebView("TermsOfServices");
                 PopupNavigation.Instance.PushAsync(WebView);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptLableClick " + ex.Message.ToString());
            }
        }
        public void OnRegisterSuccess()
        {
            try
            {
                Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnRegisterSuccess " + ex.Message.ToString());
            }
        }
        private void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // The length is read before toggling. If RegPassword is null, this throws and the
                // catch logs it, so the icons stay unchanged.
                int passLength = vm.RegPassword.Length;
                // When EyeOn is hidden the password is shown in clear text, so this tap masks it
                // again. Otherwise the text is unmasked and EyeOff is shown.
                if (EyeOn.Opacity == 0)
                {

                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    txt_Password.IsPassword = true;
                }
                else
                {

                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    txt_Password.IsPassword = false;
                }
                // The cursor is set to passLength + 1 after the mask changes, for example 7 for a
                // six-character password, which is past the last character.
                txt_Password.CursorPosition = passLength + 1;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnTapPass " + ex.Message.ToString());
            }
        }
        public async void ShowPageLoders(string LoderName, bool IsShow)
        {
            try
            {
                // Any other loader name falls through and does nothing.
                if (LoderName == "REGISTERCLICK")
                {
                    if (IsShow)
                    {
                        LoderRegisterParent.IsVisible = true;
                        PageRegisterLoder.IsRunning = true;
                        // The button pulses down to 95% and back up over 100 ms each way while the
                        // spinner runs. Awaiting the first animation makes the shrink finish
                        // before the grow starts.
                        await Btn_RegisterUser.ScaleTo(0.95, 100);
                        await Btn_RegisterUser.ScaleTo(1, 100);
                    }
                    else
                    {
                        LoderRegisterParent.IsVisible = false;
                        PageRegisterLoder.IsRunning = false;
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-ShowPageLoders " + ex.Message.ToString());
            }
        }
    }
}
