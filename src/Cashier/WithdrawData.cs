/*
 * Plain data holder pairing two strings as a key and a value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json;

namespace OBDAVEL.Views.Cashier
{
    public class WithdrawData
    {
        /// <summary>
        /// Both properties stay null until assigned.
        /// </summary>
        public string DisplayKey { get; set; }
        public string DisplayValue { get; set; }
    }
}
