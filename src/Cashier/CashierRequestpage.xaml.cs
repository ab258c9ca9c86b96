using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using OBDAVEL.Model;
using OBDAVEL.Controls;
using static OBDAVEL.Cls_Helper.App;
using OBDAVEL.PopUp;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using OBDAVEL.Helpers;
using Newtonsoft.Json;
using OBDAVEL.Cls_Helper;
using OBDAVEL.Cls_Class;

namespace OBDAVEL.Views.Cashier
{
    /// <summary>
    /// One key/value row of a withdrawal request; both properties stay null until assigned.
    /// </summary>
    public class WithdrawData
    {
        public string DisplayKey { get; set; }
        public string DisplayValue { get; set; }
    }
}
