/*
 * Draws a check box as an image beside a caption and keeps the image in step with the check state.
 * Every change of IsChecked, from a tap or from code, goes through the property callback. That
 * callback redraws the image and then raises OnCheckedChanged with CheckID and the new value. The
 * image sources can be set in any order, since each one redraws with the current state.
 */
using System;
using Xamarin.Forms;

namespace OBDAVEL.Views.GameTables.SubViews
{
    /// <summary>
    /// A check box drawn with two images and a caption; a tap flips IsChecked and raises
    /// OnCheckedChanged with the box's CheckID.
    /// </summary>
    public class CSTCheckBox : ContentView
    {
        public static readonly BindableProperty CheckIDProperty = BindableProperty.Create("CheckID", typeof(string), typeof(CSTCheckBox), null);
        /// <summary>
        /// Changing either image source redraws at once, so a source set after IsChecked still
        /// shows the right picture. While IsChecked is still false, setting UnCheckedImageSource is
        /// what first makes an image appear.
        /// </summary>
        public static readonly BindableProperty ChackedImageSourceProperty = BindableProperty.Create("ChackedImageSource", typeof(ImageSource), typeof(CSTCheckBox), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ShowState());
        public static readonly BindableProperty UnCheckedImageSourceProperty = BindableProperty.Create("UnCheckedImageSource", typeof(ImageSource), typeof(CSTCheckBox), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ShowState());
        /// <summary>
        /// The callback runs only on a change, so the default White relies on ObjLabel also
        /// starting White.
        /// </summary>
        public static readonly BindableProperty CheckTextColorProperty = BindableProperty.Create("CheckTextColor", typeof(Color), typeof(CSTCheckBox), Color.White,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ObjLabel.TextColor = (Color)newValue);
        public static readonly BindableProperty CheckTextProperty = BindableProperty.Create("CheckText", typeof(string), typeof(CSTCheckBox), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).ObjLabel.Text = (string)newValue);
        /// <summary>
        /// Bindable property callbacks fire only when the value actually differs, so setting
        /// IsChecked to its current value neither redraws nor raises OnCheckedChanged.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(CSTCheckBox), false,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTCheckBox)bindable).CheckedChanged());

        public event Action<string, bool> OnCheckedChanged;

        private readonly Image ObjImage = new Image { WidthRequest = 30, HeightRequest = 30 };
        private readonly Label ObjLabel = new Label { TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center };

        public string CheckID
        {
            get { return (string)GetValue(CheckIDProperty); }
            set { SetValue(CheckIDProperty, value); }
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

        public Color CheckTextColor
        {
            get { return (Color)GetValue(CheckTextColorProperty); }
            set { SetValue(CheckTextColorProperty, value); }
        }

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

        public CSTCheckBox()
        {
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 5, Children = { ObjImage, ObjLabel } };
            var Tap = new TapGestureRecognizer();
            // A tap inverts the current value, for example false becomes true, which reaches
            // CheckedChanged through the IsChecked callback.
            Tap.Tapped += (sender, e) => IsChecked = !IsChecked;
            GestureRecognizers.Add(Tap);
        }

        private void ShowState()
        {
            ObjImage.Source = IsChecked ? ChackedImageSource : UnCheckedImageSource;
        }

        private void CheckedChanged()
        {
            ShowState();
            // The image is updated before handlers run, so a handler sees the new state already on
            // screen; a null CheckID is passed through as is.
            OnCheckedChanged?.Invoke(CheckID, IsChecked);
        }
    }
}
