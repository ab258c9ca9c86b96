using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.ActionButton;
using DLToolkit.Forms.Controls;
using Plugin.Settings;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : PopupPage
    {
        /// <summary>
        /// Code-behind for the XAML popup; handlers named there (OnBtnClosePopup,
        /// FirstTap..SixthTap, OnReportAbuse, emoji taps) must exist in this class.
        /// </summary>
        public ShowOtherProfileData()
        {
            // Must run first: it builds the named elements such as Tick1 and EmojiItemList.
            InitializeComponent();
        }
    }
}
