/*
 * Maps a count and its maximum onto the 0-to-1 fill of a Xamarin.Forms progress bar; both bindable
 * properties share one change callback, which recomputes Progress whenever either is set, so the
 * two can be bound in any order.
 */
using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// A progress bar filled ProgressValue out of MaxValue (e.g. the seats taken at a table).
    /// </summary>
    public class NativeProgressbar : ProgressBar
    {
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create("MaxValue", typeof(double), typeof(NativeProgressbar), 1.0, propertyChanged: OnValueChanged);
        public static readonly BindableProperty ProgressValueProperty = BindableProperty.Create("ProgressValue", typeof(double), typeof(NativeProgressbar), 0.0, propertyChanged: OnValueChanged);

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var Bar = (NativeProgressbar)bindable;
            // A MaxValue of zero or less shows an empty bar instead of dividing by zero;
            // otherwise, for example, 6 of 9 gives 0.667.
            Bar.Progress = Bar.MaxValue > 0 ? Bar.ProgressValue / Bar.MaxValue : 0;
        }
    }
}
