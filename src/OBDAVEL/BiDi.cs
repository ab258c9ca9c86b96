/*
 * Each attached property's change callback converts the design value and writes it to the real
 * layout property (HeightRequest, WidthRequest, Margin, a row's Height or a column's Width), while
 * the attached value keeps the unscaled number. Scaling happens once, using the screen width read
 * at the moment the value is set. A later change in width leaves earlier values as they were.
 */
using Xamarin.Forms;

namespace OBDAVEL
{
    /// <summary>
    /// Sizes given in the 1080-pixel-wide design, scaled to the device's screen width.
    /// </summary>
    public static class BiDi
    {
        /// <summary>
        /// Scale passes the -1 default through unscaled, and the callback only runs when a set
        /// value differs from the current one. Attaching this to anything that isn't a
        /// VisualElement fails the cast.
        /// </summary>
        public static readonly BindableProperty HeightProperty = BindableProperty.CreateAttached("Height", typeof(double), typeof(BiDi), -1.0,
            propertyChanged: (bindable, oldValue, newValue) => ((VisualElement)bindable).HeightRequest = Scale((double)newValue));
        public static readonly BindableProperty WidthProperty = BindableProperty.CreateAttached("Width", typeof(double), typeof(BiDi), -1.0,
            propertyChanged: (bindable, oldValue, newValue) => ((VisualElement)bindable).WidthRequest = Scale((double)newValue));
        public static readonly BindableProperty MarginProperty = BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(BiDi), default(Thickness),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Each side is scaled on its own, and a negative side is kept as it is, because
                // Scale leaves values below zero untouched.
                Thickness Value = (Thickness)newValue;
                ((View)bindable).Margin = new Thickness(Scale(Value.Left), Scale(Value.Top), Scale(Value.Right), Scale(Value.Bottom));
            });
        public static readonly BindableProperty RowHeightProperty = BindableProperty.CreateAttached("RowHeight", typeof(GridLength), typeof(BiDi), GridLength.Auto,
            propertyChanged: (bindable, oldValue, newValue) => ((RowDefinition)bindable).Height = Scale((GridLength)newValue));
        public static readonly BindableProperty ColumnWidthProperty = BindableProperty.CreateAttached("ColumnWidth", typeof(GridLength), typeof(BiDi), GridLength.Auto,
            propertyChanged: (bindable, oldValue, newValue) => ((ColumnDefinition)bindable).Width = Scale((GridLength)newValue));

        public static double GetHeight(BindableObject view) { return (double)view.GetValue(HeightProperty); }
        public static void SetHeight(BindableObject view, double value) { view.SetValue(HeightProperty, value); }
        public static double GetWidth(BindableObject view) { return (double)view.GetValue(WidthProperty); }
        public static void SetWidth(BindableObject view, double value) { view.SetValue(WidthProperty, value); }
        public static Thickness GetMargin(BindableObject view) { return (Thickness)view.GetValue(MarginProperty); }
        public static void SetMargin(BindableObject view, Thickness value) { view.SetValue(MarginProperty, value); }
        public static GridLength GetRowHeight(BindableObject view) { return (GridLength)view.GetValue(RowHeightProperty); }
        public static void SetRowHeight(BindableObject view, GridLength value) { view.SetValue(RowHeightProperty, value); }
        public static GridLength GetColumnWidth(BindableObject view) { return (GridLength)view.GetValue(ColumnWidthProperty); }
        public static void SetColumnWidth(BindableObject view, GridLength value) { view.SetValue(ColumnWidthProperty, value); }

        private static double Scale(double Value)
        {
            // Worked example: on a screen 360 units wide, 540 becomes 540 × 360 / 1080 = 180;
            // negative values, including the -1 default, come back unchanged.
            return Value < 0 ? Value : Value * Device.Info.ScaledScreenSize.Width / 1080;
        }

        private static GridLength Scale(GridLength Value)
        {
            // Only absolute lengths are scaled; Auto and star lengths keep their meaning, so 2*
            // stays 2*.
            return Value.IsAbsolute ? new GridLength(Scale(Value.Value)) : Value;
        }
    }
}
