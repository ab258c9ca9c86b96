/*
 * A popup page lets the player pick a built-in avatar or supply a photo from the camera or
 * gallery, then saves the choice through the profile view model. The built-in avatars are reloaded
 * from AnimationCLS.ObjDefaultAvatar each time the page appears. Tapping one stores its Key as the
 * avatar name, saves it and closes the popups. For camera and gallery taps, iOS closes the popup
 * before opening the image cropper, while Android opens the cropper first and closes the popup
 * afterwards. In both cases the cropper's Success callback passes a file path to
 * UploadPlayerAvatar, which reads the bytes and uploads them on the main thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPlayerAvatarPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Private Variables
        /// <summary>
        /// A single view model per popup instance serves both as the binding context and as the
        /// target of avatar saves and image uploads.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public object objEmoji;
        /// <summary>
        /// Public flag that is reset to false in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;
        #endregion

        #region Constructor
        public SetPlayerAvatarPopup()
        {
            // The binding context is assigned before InitializeComponent, so XAML bindings resolve
            // against vm as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
        }
        #endregion

        #region OverRide Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // ToList hands the list a fresh copy of the default avatars on every appearance.
            DefaultAvatarList.FlowItemsSource = AnimationCLS.ObjDefaultAvatar.ToList();
            // Scrolls back to the first avatar without animation, so a reopened popup starts at
            // the top.
            DefaultAvatarList.FlowScrollTo(0, ScrollToPosition.Start, false);
        }
        #endregion

        #region Private Events
        async void OnCameraIcon(object sender, EventArgs args)
        {
            try
            {
                // Only the exact strings "iOS" and "Android" are handled; on any other platform
                // the tap does nothing.
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                       // On iOS the popup is dismissed before the cropper is shown, and the
                       // cropper still receives this page as its host.
                       await ClosePopup();
                        // The using block disposes the cropper once ShowCamera's task completes.
                        using (var imgCropper = new NativeControls.ImageCropper())
                        {
                            imgCropper.Success = (imageFile) =>
                            {
                                this.UploadPlayerAvatar(imageFile);
                            };
                            await imgCropper.ShowCamera(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    // OpenCameraAndroid is async void and is not awaited, so this handler returns
                    // before the camera closes.
                    OpenCameraAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon " + ex.Message + ex.StackTrace);
            }
        }

        async void OnGallaryIcon(object sender, EventArgs args)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        await ClosePopup();
                        using (var imgCropper = new NativeControls.ImageCropper())
                        {
                            imgCropper.Success = (imageFile) =>
                            {
                                this.UploadPlayerAvatar(imageFile);
                            };
                            await imgCropper.ShowGallary(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    OpenGalleryAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message + ex.StackTrace);
            }
        }

        async private void OpenCameraAndroid()
        {
            try
            {
                var imgCropper = new NativeControls.ImageCropper();
                imgCropper.Success = (imageFile) =>
                {
                    this.UploadPlayerAvatar(imageFile);
                };
                await imgCropper.ShowCamera(this);
                // On Android the popup is closed only after the cropper's task completes.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenCameraAndroid Message: " + ex.Message + " StackTrace: " + ex.StackTrace);
            }
        }

        async private void OpenGalleryAndroid()
        {
            try
            {
                var imgCropper = new NativeControls.ImageCropper();
                imgCropper.Success = (imageFile) =>
                {
                    this.UploadPlayerAvatar(imageFile);
                };
                await imgCropper.ShowGallary(this);
                // As with the camera, the popup closes only after the gallery picker finishes.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenGalleryAndroid " + ex.Message + ex.StackTrace);
            }
        }

        public void UploadPlayerAvatar(string FileImage)
        {
            try
            {
                // The read and upload are queued on the main thread and this method returns before
                // they run, so the outer catch covers only the scheduling.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // FileImage is treated as a file path and the whole file is read into
                        // memory. A missing or unreadable file throws here, the inner catch logs
                        // it, and no upload takes place.
                        vm.ImageArray = System.IO.File.ReadAllBytes(FileImage);
                        await vm.UploadProfileImage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message + ex.StackTrace);
            }
        }

        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        async void Handle_DefaultAvatarItemTapped(object sender, ItemTappedEventArgs e)
        {

            try
            {
                // Key is resolved at runtime through dynamic. If a tapped item has no Key, the
                // call throws, the error is logged and the popup stays open.
                dynamic itm = e.Item;
                vm.AvatarName = Convert.ToString(itm.Key);
                await vm.SavePlayerAvatar();
                // The popup closes only after the save completes. If the save throws, the popup is
                // left open.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-Handle_DefaultAvatarItemTapped " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Closes the popup asynchronously.
        /// </summary>
        /// <returns>The popup asynchronously.</returns>
        public async Task ClosePopup()
        {
            try
            {
                // PopAllAsync removes every popup on the stack, not just this one, and the count
                // check skips the call when the stack is already empty.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePopup: " + ex.Message + ex.StackTrace);
            }
        }
        #endregion Private Events
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        #region Override Methods
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }
        #endregion Override Methods
    }
}
