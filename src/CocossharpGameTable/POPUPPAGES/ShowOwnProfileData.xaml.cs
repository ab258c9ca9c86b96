/*
 * Shows the player's own name, ID and emoji list in a popup, and reports a chosen emoji to the
 * host through PopupCommand before closing itself. On each appearance it copies PlayerName and
 * PlayerID into the bound view model, refills the emoji list from
 * AnimationCLS.objOwnEmojiSpriteBtn, and starts a profile-data load for the signed-in user that
 * runs without being awaited. Tapping the profile pushes a single reused avatar popup, but only
 * for users who are not play-money users. Callers must set objEmoji, PlayerName and PlayerID
 * before the page appears, because OnAppearing reads them.
 */
using OBDAVEL.ViewModels.GameTables;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Models;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOwnProfileData : PopupPage, IDisposable
    {
        #region Properties
        public dynamic objEmoji;
        public dynamic PlayerName;
        public dynamic PlayerID;
        public object EmojiLeft;
        public object TimeBankLeft;
        public bool IsPageOpen;


        /// <summary>
        /// Shared view model: GetUserProfile writes its labels and GetProfileData calls its loader.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        ProfileDataOnTable ObjProfileData;
        SetPlayerAvatarPopup ObjSetPlayerAvatarPopup;

        // Track whether Dispose has been called.
        bool disposed = false;

        // Instantiate a SafeHandle instance. It owns no handle: 0 is stdin on Linux and Android,
        // and disposing an owning one would close whatever file or socket has that number then.
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public event PopupCloseDelegate PopupClose = null;
        public event PopupCommandDelegate PopupCommand = null;
        #endregion

        public ShowOwnProfileData()
        {
            try
            {
                // The binding context is assigned before InitializeComponent, so the XAML bindings
                // attach to vm when they are built.
                BindingContext = vm;

                InitializeComponent();

                // One avatar popup instance is created per page and reused on every profile tap.
                // Its IsPageOpen flag stops it from being pushed twice.
                ObjSetPlayerAvatarPopup=new SetPlayerAvatarPopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup ShowOwnEmojiPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. ObjProfileData is filled only after
        /// OnAppearing has already returned, and a failure is only logged.
        /// </summary>
        public async void GetProfileData()
        {
            try
            {
                ObjProfileData = await vm.GetProfileDataOnTable(App.objMainUserViewModel.UserId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup GetProfileData " + ex.Message.ToString() + ex.StackTrace);

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                GetUserProfile();

                // Populate Emojies
                OwnEmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList();
                // Each appearance jumps the list back to its first item without animating.
                OwnEmojiItemList.FlowScrollTo(0, ScrollToPosition.Start, false);

                GetProfileData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public async void GetUserProfile()
        {
            try
            {
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
            }
            catch (Exception ex)
            {

            }
        }

        private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic listItem = e.Item;

                // Copying the event into a local before the null check keeps a handler removed
                // between the check and the call from causing a null invocation.
                PopupCommandDelegate cmd = PopupCommand;
                if (cmd != null)
                    cmd(new string[] { "EMOJI", Convert.ToString(objEmoji), Convert.ToString(listItem.Key), "ISOWNEMOJI" });

                // PopupClose fires before the pop. The stack-count check avoids popping when no
                // popup is on the stack, and PopAsync is not awaited.
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup Handle_EmojiItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnProfileClick(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser == false)
                {
                    if (ObjSetPlayerAvatarPopup.IsPageOpen == false)
                    {
                        // The flag is set before PushAsync, so a second fast tap sees true and
                        // skips the push.
                        ObjSetPlayerAvatarPopup.IsPageOpen = true;
                        PopupNavigation.Instance.PushAsync(ObjSetPlayerAvatarPopup);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }


        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing the flag on disappearance lets code that checks IsPageOpen treat the page
            // as closed and push it again.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false means the page does not consume the back press, so default handling
            // proceeds.
            return false;
        }

        #region Dispose
         ~ShowOwnProfileData()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag turns repeat calls into no-ops. The handle is disposed only on the
        /// Dispose() path, not from the finalizer, because other managed objects may already be
        /// finalized by then.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Free any other managed objects here.
                handle.Dispose();
            }

            disposed = true;
        }

        #endregion

    }
}
