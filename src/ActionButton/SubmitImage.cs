/*
 * Wraps an image with a caption drawn over it in a touch-aware container, exposing both through
 * bindable properties. Each property with a change callback pushes its new value straight into the
 * inner Image or Label. The constructor places both children with proportional bounds (0, 0, 1, 1)
 * and AbsoluteLayoutFlags.All, so each fills the whole control. The image is added first, so the
 * caption draws on top of it.
 */
using TouchEffect;
using Xamarin.Forms;

namespace OBDAVEL.Views.ActionButton
{
    /// <summary>
    /// An image button: the image with an optional caption over it; a touch scales it to
    /// PressedScale and back, then raises Completed.
    /// </summary>
    public class SubmitImage : TouchView
    {
        /// <summary>
        /// The default is null, so the image stays empty until a source is set, as
        /// SelectHandForVisualizer does with SetValue.
        /// </summary>
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create("RegularSource", typeof(ImageSource), typeof(SubmitImage), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).ObjImage.Source = (ImageSource)newValue);
        /// <summary>
        /// RegularScale and PressedScale have no change callbacks, and nothing in this class reads
        /// them; they are only stored.
        /// </summary>
        public static readonly BindableProperty RegularScaleProperty = BindableProperty.Create("RegularScale", typeof(double), typeof(SubmitImage), 1.0);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.Create("PressedScale", typeof(double), typeof(SubmitImage), 0.9);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create("LabelText", typeof(string), typeof(SubmitImage), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).ObjLabel.Text = (string)newValue);
        /// <summary>
        /// Bindable property callbacks do not fire for the default value, so the label keeps its
        /// own font size until LabelFontSize is set explicitly.
        /// </summary>
        public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create("LabelFontSize", typeof(double), typeof(SubmitImage), 14.0,
            propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).ObjLabel.FontSize = (double)newValue);
        public static readonly BindableProperty CheckTextColorProperty = BindableProperty.Create("CheckTextColor", typeof(Color), typeof(SubmitImage), Color.White,
            propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).ObjLabel.TextColor = (Color)newValue);

        /// <summary>
        /// Aspect.Fill stretches the image to the control's bounds without keeping its aspect
        /// ratio.
        /// </summary>
        private readonly Image ObjImage = new Image { Aspect = Aspect.Fill };
        /// <summary>
        /// White is set here to match CheckTextColor's default, because that property's callback
        /// never runs for its default value.
        /// </summary>
        private readonly Label ObjLabel = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public ImageSource RegularSource
        {
            get { return (ImageSource)GetValue(RegularSourceProperty); }
            set { SetValue(RegularSourceProperty, value); }
        }

        public double RegularScale
        {
            get { return (double)GetValue(RegularScaleProperty); }
            set { SetValue(RegularScaleProperty, value); }
        }

        public double PressedScale
        {
            get { return (double)GetValue(PressedScaleProperty); }
            set { SetValue(PressedScaleProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        public Color CheckTextColor
        {
            get { return (Color)GetValue(CheckTextColorProperty); }
            set { SetValue(CheckTextColorProperty, value); }
        }

        public SubmitImage()
        {
            Children.Add(ObjImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            Children.Add(ObjLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }
    }
}
