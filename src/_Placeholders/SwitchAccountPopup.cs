// Placeholder (compile only): SwitchAccountPopup, brought in by the login issue.
namespace OBDAVEL.Views.Profile
{
    public class SwitchAccountPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;

        public SwitchAccountPopup(object ObjFrom)
        {
        }
    }
}
