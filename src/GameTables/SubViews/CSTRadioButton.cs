/*
 * Draws a radio button as a 40-unit image beside a label, swapping the image between RadioBtn1 and
 * RadioBtn2 as IsChecked changes. A tap always sets IsChecked to true and raises OnCheckedChanged,
 * even when the button was already checked; nothing here clears other buttons.
 */
using System;
using Xamarin.Forms;

namespace OBDAVEL.Views.GameTables.SubViews
{
    /// <summary>
    /// A radio button: its image and text. A tap checks it and raises OnCheckedChanged with its
    /// CheckID; setting IsChecked from code only redraws it.
    /// </summary>
    public class CSTRadioButton : StackLayout
    {
        public static readonly BindableProperty CheckTextProperty = BindableProperty.Create("CheckText", typeof(string), typeof(CSTRadioButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTRadioButton)bindable).ObjLabel.Text = (string)newValue);
        /// <summary>
        /// The callback fires only on an actual change, so the initial RadioBtn1 on ObjImage is
        /// what shows for the default false.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(CSTRadioButton), false,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTRadioButton)bindable).ObjImage.Source = (bool)newValue ? "RadioBtn2" : "RadioBtn1");

        public event Action<string, bool> OnCheckedChanged;

        private readonly Image ObjImage = new Image { Source = "RadioBtn1", WidthRequest = 40, HeightRequest = 40 };
        private readonly Label ObjLabel = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };

        /// <summary>
        /// A plain property, not bindable, so it cannot be set through a binding.
        /// </summary>
        public string CheckID { get; set; }

        public string CheckText
        {
            get { return (string)GetValue(CheckTextProperty); }
            set { SetValue(CheckTextProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public CSTRadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(ObjImage);
            Children.Add(ObjLabel);
            TapGestureRecognizer ObjTap = new TapGestureRecognizer();
            ObjTap.Tapped += (sender, e) =>
            {
                IsChecked = true;
                // Raised by the tap itself rather than by the IsChecked callback, so setting
                // IsChecked from code never raises it.
                OnCheckedChanged?.Invoke(CheckID, true);
            };
            GestureRecognizers.Add(ObjTap);
        }
    }
}
