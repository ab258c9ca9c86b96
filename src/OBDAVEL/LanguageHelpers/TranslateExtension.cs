using System;
using System.Globalization;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.LanguageHelpers
{
    /// <summary>
    /// Looks a key up in the string resources of OBDAVEL.Resources, in the language the settings
    /// hold; a key with no text comes back as it is.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";
            return TranslateTextValue(Text);
        }

        public string TranslateTextValue(string Key)
        {
            try
            {
                string Value = App.ResMgr.GetString(Key, new CultureInfo(SettingsImplementationChanges.Lang));
                return Value ?? Key;
            }
            catch (Exception ex)
            {
                return Key;
            }
        }
    }
}
