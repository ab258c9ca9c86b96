using System;
using Xamarin.Forms;

namespace OBDAVEL.Views.GameTables.SubViews
{
    /// <summary>
    /// A check box drawn with two images and a caption; a tap toggles it and raises
    /// OnCheckedChanged with its CheckID.
    /// </summary>
    public class CSTCheckBox : StackLayout
    {
        public static readonly BindableProperty CheckIDProperty = BindableProperty.Create("CheckID", typeof(string), typeof(CSTCheckBox), "");
        public static readonly BindableProperty CheckTextProperty = BindableProperty.Create("CheckText", typeof(string), typeof(CSTCheckBox), "",
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ObjLabel.Text = (string)newValue);
        public static readonly BindableProperty CheckTextColorProperty = BindableProperty.Create("CheckTextColor", typeof(Color), typeof(CSTCheckBox), Color.White,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ObjLabel.TextColor = (Color)newValue);
        public static readonly BindableProperty ChackedImageSourceProperty = BindableProperty.Create("ChackedImageSource", typeof(ImageSource), typeof(CSTCheckBox), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ShowCheck());
        public static readonly BindableProperty UnCheckedImageSourceProperty = BindableProperty.Create("UnCheckedImageSource", typeof(ImageSource), typeof(CSTCheckBox), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ShowCheck());
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(CSTCheckBox), false,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ShowCheck());

        public event Action<string, bool> OnCheckedChanged;

        private readonly Image ObjImage = new Image { WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center };
        private readonly Label ObjLabel = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };

        public string CheckID
        {
            get { return (string)GetValue(CheckIDProperty); }
            set { SetValue(CheckIDProperty, value); }
        }

        public string CheckText
        {
            get { return (string)GetValue(CheckTextProperty); }
            set { SetValue(CheckTextProperty, value); }
        }

        public Color CheckTextColor
        {
            get { return (Color)GetValue(CheckTextColorProperty); }
            set { SetValue(CheckTextColorProperty, value); }
        }

        public ImageSource ChackedImageSource
        {
            get { return (ImageSource)GetValue(ChackedImageSourceProperty); }
            set { SetValue(ChackedImageSourceProperty, value); }
        }

        public ImageSource UnCheckedImageSource
        {
            get { return (ImageSource)GetValue(UnCheckedImageSourceProperty); }
            set { SetValue(UnCheckedImageSourceProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public CSTCheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(ObjImage);
            Children.Add(ObjLabel);
            var Tap = new TapGestureRecognizer();
            Tap.Tapped += (sender, e) =>
            {
                IsChecked = !IsChecked;
                OnCheckedChanged?.Invoke(CheckID, IsChecked);
            };
            GestureRecognizers.Add(Tap);
        }

        private void ShowCheck()
        {
            ObjImage.Source = IsChecked ? ChackedImageSource : UnCheckedImageSource;
        }
    }
}
