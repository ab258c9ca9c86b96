/*
 * Shows a settings menu and opens a separate popup for whichever entry the user taps. The
 * constructor binds the page to the view model, builds the XAML and starts loading the menu list
 * without waiting for it. A tap passes the item's SMenuName to OnSetttingTap, which picks the
 * matching child popup, marks it open and pushes it through PopupNavigation. The child popup
 * fields belong to this instance, so their open flags last only as long as this SettingPopup. When
 * the page disappears its Content is cleared.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Profile;
using System;
using Xamarin.Forms;

namespace OBDAVEL.Views.Profile
{
    public partial class SettingPopup : PopupPage
    {
        /// <summary>
        /// The same view model is both the binding context and the source of the menu list.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// These popups are created once and reused, Switch Account anew at each opening as it is
        /// emptied when it closes. Their IsPageOpen flag keeps the same instance
        /// from being pushed twice.
        /// </summary>
        GeneralSettingPopupPage ObjGeneralSettingPopupPage = new GeneralSettingPopupPage();
        SoundSettingPopupPage ObjSoundSettingPopupPage = new SoundSettingPopupPage();
        ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();
        GameSettingPopupPage ObjGameSettingPopupPage = new GameSettingPopupPage();
        LanguagePopup ObjLanguagePopup = new LanguagePopup("Settings");
        Changepassword ObjChangepassword;
        SwitchAccountPopup ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
        ChatSettingPopup ObjChatSettingPopup = new ChatSettingPopup();
        BindMailBox ObjBindMailBox;
        public SettingPopup()
        {
            BindingContext = vm;
            InitializeComponent();
            // BindDataToSettingsListView is async void, so the constructor returns before the list
            // is filled. The menu shows its items once ShowSettingList completes.
            BindDataToSettingsListView();
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Popping only runs when something is on the popup stack. PopAsync is not awaited,
                // so this catch only sees exceptions thrown before its first await.
                if(PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }

        public async void BindDataToSettingsListView()
        {
            try
            {
                await vm.ShowSettingList();
                // ItemsSource is assigned after the await, so it receives the list as
                // ShowSettingList left it. On failure only the exception message is logged and the
                // menu stays empty.
                SettingsMenu.ItemsSource = vm.SettingsMenuList;
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error Settings-BindDataToSettingsListView " + ex.Message);
            }
        }
        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item is ignored.
                if (e.Item== null)
                {
                    return;
                }
                // OnSetttingTap is async void and catches its own errors, so exceptions raised
                // after its first await never reach this catch.
                OnSetttingTap(e.Item);
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error Settings-Handle_ItemTapped " + ex.Message);
            }
        }
        
        /// <summary>
        /// SMenuName is resolved at runtime because the parameter is dynamic. An item without that
        /// member throws, and the outer catch logs it. Names are compared exactly and
        /// case-sensitively. The first match pushes its popup and returns. Example: tapping "Sound"
        /// while the sound popup is open fails that test, matches no later name and does nothing.
        /// </summary>
        public async void OnSetttingTap(dynamic ObjSettings)
        {
            try
            {
                string strmenuname = ObjSettings.SMenuName;
                if (strmenuname == "General" && !ObjGeneralSettingPopupPage.IsPageOpen)
                {
                    // The flag is set before the awaited push, so a second tap during the opening
                    // animation already sees the page as open.
                    ObjGeneralSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjGeneralSettingPopupPage, true);
                    return;
                }
                if (strmenuname == "Sound" && !ObjSoundSettingPopupPage.IsPageOpen)
                {
                    ObjSoundSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjSoundSettingPopupPage, true);
                    return;
                }
                if (strmenuname == "Theme" && !ObjThemeSettingPopupPage.IsPageOpen)
                {
                    ObjThemeSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage, true);
                    return;
                }
                // Password and BINDEMAIL get a new instance on each opening unless the previous
                // one is still open. Each has its own try/catch, so its failures are logged under
                // a distinct tag.
                if (strmenuname == "Password")
                {
                    try
                    {
                        if(ObjChangepassword!= null && ObjChangepassword.IsPageOpen)
                        {
                            return;
                        }
                        ObjChangepassword = new Changepassword();
                        ObjChangepassword.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjChangepassword, true);
                        return;
                    }
                    catch(Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN CHANNGE PASSWORD] " + ex.Message);
                        return;
                    }
                }
                if (strmenuname == "Game" && !ObjGameSettingPopupPage.IsPageOpen)
                {
                    ObjGameSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjGameSettingPopupPage, true);
                    return;
                }
                if (strmenuname == "Language" && !ObjLanguagePopup.IsPageOpen)
                {
                    ObjLanguagePopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjLanguagePopup, true);
                    return;
                }
                if (strmenuname == "SwitchAccount" && !ObjSwitchAccountPopup.IsPageOpen)
                {
                    // The field is replaced with a new instance before the push. The open check
                    // just above therefore reads the flag of the previous instance.
                    ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
                    ObjSwitchAccountPopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjSwitchAccountPopup, true);
                    return;
                }
                if (strmenuname == "Chat" && !ObjChatSettingPopup.IsPageOpen)
                {
                    ObjChatSettingPopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjChatSettingPopup, true);
                    return;
                }
                if (strmenuname == "BINDEMAIL")
                {
                    try
                    {
                        if(ObjBindMailBox!= null && ObjBindMailBox.IsPageOpen)
                        {
                            return;
                        }
                        ObjBindMailBox = new BindMailBox();
                        ObjBindMailBox.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjBindMailBox, true);
                        return;
                    }
                    catch(Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN BINDEMAIL POPUP] " + ex.Message);
                        return;
                    }
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error Settings-OnSetttingTap "+ex.Message);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page, so the default back
            // handling applies.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content after the base call drops this page's view tree. Showing the
            // settings again needs a new SettingPopup.
            Content = null;
        }
    }
}
