using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// An image embedded in the program, by its resource name.
    /// </summary>
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Source == null ? null : ImageSource.FromResource(Source, typeof(ImageResourceExtension).Assembly);
        }
    }
}
