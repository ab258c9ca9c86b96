/*
 * Gives the KYC popup its behaviour through a view model created in the constructor, which every
 * layout binding reads. Each appearance reloads the KYC details. Document taps fetch a file
 * through the platform image picker, store its path on the view model and preview it. Delete taps
 * clear the path and restore the placeholder. Submit and close go through guards that stop
 * repeated work.
 */
using System;
using System.Linq;
using OBDAVEL.Models;
using OBDAVEL.NativeControls;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace OBDAVEL.Views.Cashier
{
    public partial class UploadKYCDocument
    {
        #region declaration
        private Grid MainGrid;
        private Label lblKycPopup, LblSubmitButton, KycNote1;
        private Image ImgClosePopup, KYCDocument1, KYCDocument2, SubmitButton;
        private NativeEntry lblPanNo, lblAdharNo, txt_FirstName, txt_LastName;
        private ActivityIndicator LoginPageLoder;
        /// <summary>
        /// The handlers keep this reference because they write the chosen files and call
        /// LoadKYCDetails and SubmitKYC on it directly.
        /// </summary>
        UploadKYCViewModel vm;
        #endregion

        #region Constructor
        public UploadKYCDocument()
        {
            InitializeComponent();
            BindingContext = vm = new UploadKYCViewModel();
        }
        #endregion

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, not only the first, so the details are reloaded each
            // time the popup is shown.
            await vm.LoadKYCDetails();
        }

        #region Tapped events
        /// <summary>The PAN card image: the gallery hands a file, which then shows in its place.</summary>
        private async void OnImageClick(object sender, EventArgs e)
        {
            try
            {
                string FileName = await DependencyService.Get<IImagePicker>().PickImage(false);
                // A null result leaves the previously stored file and its preview unchanged.
                if (FileName == null)
                    return;
                // The path is stored before the preview is set, so the view model holds exactly
                // the file the user sees.
                vm.PanCardFile = FileName;
                KYCDocument1.Source = ImageSource.FromFile(FileName);
            }
            catch (Exception ex)
            {
                // Catching here keeps a failure from escaping the async void handler; it is only
                // logged, and the preview is left as it was.
                ModCommon.TraceLog("Error UploadKYCDocument-OnImageClick " + ex.Message.ToString());
            }
        }

        /// <summary>The Aadhaar card image, as the PAN card's.</summary>
        private async void OnKYCDocument2(object sender, EventArgs e)
        {
            try
            {
                string FileName = await DependencyService.Get<IImagePicker>().PickImage(false);
                if (FileName == null)
                    return;
                vm.AdharCardFile = FileName;
                KYCDocument2.Source = ImageSource.FromFile(FileName);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-OnKYCDocument2 " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clearing sets the stored file to null and puts back the same AddFiles placeholder the
        /// layout starts with.
        /// </summary>
        private void OnDelete1Click(object sender, EventArgs e)
        {
            vm.PanCardFile = null;
            KYCDocument1.Source = "AddFiles";
        }

        private void OnDelete2Click(object sender, EventArgs e)
        {
            vm.AdharCardFile = null;
            KYCDocument2.Source = "AddFiles";
        }

        private async void OnSubmitButton(object sender, EventArgs e)
        {
            try
            {
                // Both the submit image and its label call this handler, and IsShowLoadrPage also
                // disables the form through the inverse converter. This check drops taps that
                // arrive while a submission is already running.
                if (!vm.IsShowLoadrPage)
                    await vm.SubmitKYC();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-OnSubmitButton " + ex.Message.ToString());
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs e)
        {
            try
            {
                // Removal is attempted only while this page is on the popup stack, so a second tap
                // after closing does nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-OnBtnClosePopup " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Returning false does not mark the back press as handled here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
