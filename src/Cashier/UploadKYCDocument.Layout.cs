/*
 * Builds the KYC upload popup in code: two document images with delete icons, four
 * view-model-bound entries, a submit button, and a loader that disables the form while it runs.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using OBDAVEL.UtilityClasses;
using OBDAVEL.NativeControls;
using OBDAVEL.LanguageHelpers;
using RoundedBoxView.Forms.Plugin.Abstractions;

namespace OBDAVEL.Views.Cashier {
    public partial class UploadKYCDocument : PopupPage {

        private static string Translate(string key) {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private void InitializeComponent() {
            InverseBooleanConverter inverseBooleanConverter = new InverseBooleanConverter();
            ResourceDictionary resourceDictionary = new ResourceDictionary();
            Resources = resourceDictionary;
            resourceDictionary.Add("ObjBoolConvert", inverseBooleanConverter);

            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;

            ScaleAnimation scaleAnimation = new ScaleAnimation();
            scaleAnimation.PositionIn = MoveAnimationOptions.Center;
            scaleAnimation.PositionOut = MoveAnimationOptions.Center;
            scaleAnimation.ScaleIn = 1;
            scaleAnimation.ScaleOut = 1;
            scaleAnimation.DurationIn = 200;
            scaleAnimation.DurationOut = 200;
            scaleAnimation.EasingIn = Easing.CubicIn;
            scaleAnimation.EasingOut = Easing.SpringOut;
            scaleAnimation.HasBackgroundAnimation = true;
            Animation = scaleAnimation;

            RelativeLayout relativeLayout = new RelativeLayout();

            Grid grid2 = new Grid();
            grid2.RowSpacing = 0;
            grid2.ColumnSpacing = 0;
            RelativeLayout.SetHeightConstraint(grid2, Constraint.RelativeToParent(parent => parent.Height * 1 + 0));
            RelativeLayout.SetWidthConstraint(grid2, Constraint.RelativeToParent(parent => parent.Width * 1 + 0));
            grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView roundedBoxView = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            Grid.SetRow(roundedBoxView, 1);
            Grid.SetColumn(roundedBoxView, 1);
            roundedBoxView.HorizontalOptions = LayoutOptions.FillAndExpand;
            roundedBoxView.VerticalOptions = LayoutOptions.FillAndExpand;
            roundedBoxView.SetDynamicResource(VisualElement.StyleProperty, "CashierCommonPopupStyle");
            roundedBoxView.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 5d);
            grid2.Children.Add(roundedBoxView);

            Grid grid = new Grid();
            Grid.SetRow(grid, 1);
            Grid.SetColumn(grid, 1);
            grid.RowSpacing = 0;
            grid.Padding = new Thickness(0);
            grid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsShowLoadrPage", converter: inverseBooleanConverter));
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView roundedBoxView1 = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            Grid.SetRow(roundedBoxView1, 0);
            Grid.SetColumn(roundedBoxView1, 0);
            roundedBoxView1.HorizontalOptions = LayoutOptions.FillAndExpand;
            roundedBoxView1.VerticalOptions = LayoutOptions.FillAndExpand;
            roundedBoxView1.BackgroundColor = Color.FromRgba(171, 170, 169, 255);
            roundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, Color.FromRgba(171, 170, 169, 255));
            roundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 2);
            roundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 0d);
            roundedBoxView1.Margin = new Thickness(2, 2, 2, 0);
            grid.Children.Add(roundedBoxView1);

            Label label = new Label();
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            label.HorizontalOptions = LayoutOptions.CenterAndExpand;
            label.VerticalOptions = LayoutOptions.Center;
            label.TextColor = Color.White;
            label.Text = Translate("lblKycPopup");
            label.FontSize = 22;
            grid.Children.Add(label);

            Image image = new Image();
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, 0);
            image.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.IconCircle_PopupPageClose));
            image.WidthRequest = 32;
            image.HeightRequest = 32;
            image.HorizontalOptions = LayoutOptions.End;
            image.VerticalOptions = LayoutOptions.Center;
            image.Margin = new Thickness(5);
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnBtnClosePopup;
            image.GestureRecognizers.Add(tapGestureRecognizer);
            grid.Children.Add(image);

            Grid grid1 = new Grid();
            grid1.RowSpacing = 0;
            grid1.ColumnSpacing = 0;
            grid1.Margin = new Thickness(5, 5, 5, 10);
            Grid.SetRow(grid1, 1);
            Grid.SetColumn(grid1, 0);
            grid1.Padding = new Thickness(0);
            grid1.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid1.VerticalOptions = LayoutOptions.FillAndExpand;
            grid1.BackgroundColor = Color.Transparent;
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            Image image1 = new Image();
            image1.Aspect = Aspect.Fill;
            image1.Source = "AddFiles";
            Grid.SetRow(image1, 0);
            Grid.SetColumn(image1, 0);
            Grid.SetColumnSpan(image1, 2);
            image1.VerticalOptions = LayoutOptions.Center;
            image1.HorizontalOptions = LayoutOptions.Center;
            image1.HeightRequest = 120;
            image1.WidthRequest = 120;
            image1.Margin = new Thickness(0, 0, 5, 0);
            TapGestureRecognizer tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += OnImageClick;
            image1.GestureRecognizers.Add(tapGestureRecognizer1);
            grid1.Children.Add(image1);

            Label label1 = new Label();
            Grid.SetRow(label1, 1);
            Grid.SetColumn(label1, 0);
            Grid.SetColumnSpan(label1, 2);
            label1.FontSize = 14;
            label1.Text = "Pan Card";
            label1.LineBreakMode = LineBreakMode.NoWrap;
            label1.TextColor = Color.Black;
            label1.VerticalOptions = LayoutOptions.Center;
            label1.HorizontalOptions = LayoutOptions.Center;
            label1.Margin = new Thickness(5);
            grid1.Children.Add(label1);

            Image image2 = new Image();
            Grid.SetRow(image2, 1);
            Grid.SetColumn(image2, 1);
            image2.Source = "delete";
            image2.HeightRequest = 30;
            image2.WidthRequest = 30;
            image2.VerticalOptions = LayoutOptions.Center;
            image2.HorizontalOptions = LayoutOptions.End;
            TapGestureRecognizer tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += OnDelete1Click;
            image2.GestureRecognizers.Add(tapGestureRecognizer2);
            grid1.Children.Add(image2);

            Image image3 = new Image();
            image3.Aspect = Aspect.Fill;
            image3.Source = "AddFiles";
            Grid.SetRow(image3, 0);
            Grid.SetColumn(image3, 2);
            Grid.SetColumnSpan(image3, 2);
            image3.VerticalOptions = LayoutOptions.Center;
            image3.HorizontalOptions = LayoutOptions.Center;
            image3.HeightRequest = 120;
            image3.WidthRequest = 120;
            image3.Margin = new Thickness(5, 0, 0, 0);
            TapGestureRecognizer tapGestureRecognizer3 = new TapGestureRecognizer();
            tapGestureRecognizer3.Tapped += OnKYCDocument2;
            image3.GestureRecognizers.Add(tapGestureRecognizer3);
            grid1.Children.Add(image3);

            Label label2 = new Label();
            Grid.SetRow(label2, 1);
            Grid.SetColumn(label2, 2);
            Grid.SetColumnSpan(label2, 2);
            label2.FontSize = 14;
            label2.Text = "Aadhar Card";
            label2.LineBreakMode = LineBreakMode.NoWrap;
            label2.TextColor = Color.Black;
            label2.VerticalOptions = LayoutOptions.Center;
            label2.HorizontalOptions = LayoutOptions.Center;
            label2.Margin = new Thickness(5);
            grid1.Children.Add(label2);

            Image image4 = new Image();
            Grid.SetRow(image4, 1);
            Grid.SetColumn(image4, 3);
            image4.Source = "delete";
            image4.HeightRequest = 30;
            image4.WidthRequest = 30;
            image4.VerticalOptions = LayoutOptions.Center;
            image4.HorizontalOptions = LayoutOptions.End;
            TapGestureRecognizer tapGestureRecognizer4 = new TapGestureRecognizer();
            tapGestureRecognizer4.Tapped += OnDelete2Click;
            image4.GestureRecognizers.Add(tapGestureRecognizer4);
            grid1.Children.Add(image4);

            NativeEntry nativeEntry = new NativeEntry();
            nativeEntry.IsShowBGC = true;
            Grid.SetRow(nativeEntry, 3);
            Grid.SetColumn(nativeEntry, 0);
            Grid.SetColumnSpan(nativeEntry, 4);
            nativeEntry.SetBinding(Entry.TextProperty, "PANCardNumber");
            nativeEntry.Placeholder = Translate("lblPanNo");
            nativeEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            nativeEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            nativeEntry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            nativeEntry.FontSize = 16;
            nativeEntry.TextColor = Color.Black;
            nativeEntry.IsBorderless = true;
            nativeEntry.Margin = new Thickness(10, 0, 10, 0);
            grid1.Children.Add(nativeEntry);

            NativeEntry nativeEntry1 = new NativeEntry();
            nativeEntry1.IsShowBGC = true;
            Grid.SetRow(nativeEntry1, 4);
            Grid.SetColumn(nativeEntry1, 0);
            Grid.SetColumnSpan(nativeEntry1, 4);
            nativeEntry1.SetBinding(Entry.TextProperty, "AdharCardNumber");
            nativeEntry1.Placeholder = Translate("lblAdharNo");
            nativeEntry1.VerticalOptions = LayoutOptions.CenterAndExpand;
            nativeEntry1.HorizontalOptions = LayoutOptions.FillAndExpand;
            nativeEntry1.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            nativeEntry1.FontSize = 16;
            nativeEntry1.TextColor = Color.Black;
            nativeEntry1.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
            nativeEntry1.IsBorderless = true;
            nativeEntry1.Margin = new Thickness(10, 0, 10, 0);
            grid1.Children.Add(nativeEntry1);

            NativeEntry nativeEntry2 = new NativeEntry();
            nativeEntry2.IsShowBGC = true;
            Grid.SetRow(nativeEntry2, 5);
            Grid.SetColumn(nativeEntry2, 0);
            Grid.SetColumnSpan(nativeEntry2, 4);
            nativeEntry2.SetBinding(Entry.TextProperty, "PlayerFirstName");
            nativeEntry2.Placeholder = Translate("lblFirstName");
            nativeEntry2.VerticalOptions = LayoutOptions.CenterAndExpand;
            nativeEntry2.HorizontalOptions = LayoutOptions.FillAndExpand;
            nativeEntry2.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            nativeEntry2.FontSize = 16;
            nativeEntry2.TextColor = Color.Black;
            nativeEntry2.IsBorderless = true;
            nativeEntry2.Margin = new Thickness(10, 0, 10, 0);
            grid1.Children.Add(nativeEntry2);

            NativeEntry nativeEntry3 = new NativeEntry();
            nativeEntry3.IsShowBGC = true;
            Grid.SetRow(nativeEntry3, 6);
            Grid.SetColumn(nativeEntry3, 0);
            Grid.SetColumnSpan(nativeEntry3, 4);
            nativeEntry3.SetBinding(Entry.TextProperty, "PlayerLastName");
            nativeEntry3.Placeholder = Translate("lblLastName");
            nativeEntry3.VerticalOptions = LayoutOptions.CenterAndExpand;
            nativeEntry3.HorizontalOptions = LayoutOptions.FillAndExpand;
            nativeEntry3.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            nativeEntry3.FontSize = 16;
            nativeEntry3.TextColor = Color.Black;
            nativeEntry3.IsBorderless = true;
            nativeEntry3.Margin = new Thickness(10, 0, 10, 0);
            grid1.Children.Add(nativeEntry3);

            Image image5 = new Image();
            Grid.SetRow(image5, 7);
            Grid.SetColumn(image5, 0);
            Grid.SetColumnSpan(image5, 4);
            image5.Source = "BtnBlank";
            image5.BackgroundColor = Color.Transparent;
            image5.WidthRequest = 164;
            image5.HeightRequest = 40;
            image5.VerticalOptions = LayoutOptions.Center;
            image5.HorizontalOptions = LayoutOptions.Center;
            TapGestureRecognizer tapGestureRecognizer5 = new TapGestureRecognizer();
            tapGestureRecognizer5.Tapped += OnSubmitButton;
            image5.GestureRecognizers.Add(tapGestureRecognizer5);
            grid1.Children.Add(image5);

            Label label3 = new Label();
            Grid.SetRow(label3, 7);
            Grid.SetColumn(label3, 0);
            Grid.SetColumnSpan(label3, 4);
            label3.FontSize = 20;
            label3.TextColor = Color.FromRgba(44, 45, 46, 255);
            label3.Text = Translate("LblSubmitButton");
            label3.VerticalOptions = LayoutOptions.Center;
            label3.HorizontalOptions = LayoutOptions.Center;
            TapGestureRecognizer tapGestureRecognizer6 = new TapGestureRecognizer();
            tapGestureRecognizer6.Tapped += OnSubmitButton;
            label3.GestureRecognizers.Add(tapGestureRecognizer6);
            grid1.Children.Add(label3);

            Label label4 = new Label();
            Grid.SetRow(label4, 8);
            Grid.SetColumn(label4, 0);
            Grid.SetColumnSpan(label4, 4);
            label4.TextColor = Color.Black;
            label4.Text = "Note:";
            label4.VerticalOptions = LayoutOptions.Center;
            label4.HorizontalOptions = LayoutOptions.Start;
            label4.Margin = new Thickness(3, 0, 0, 0);
            if (Device.RuntimePlatform == Device.iOS) {
                label4.FontSize = 13;
            }
            grid1.Children.Add(label4);

            ScrollView scrollView = new ScrollView();
            Grid.SetRow(scrollView, 9);
            Grid.SetColumn(scrollView, 0);
            Grid.SetColumnSpan(scrollView, 4);
            scrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
            scrollView.VerticalOptions = LayoutOptions.FillAndExpand;
            scrollView.Margin = new Thickness(0, 0, 0, 5);

            Label label5 = new Label();
            label5.TextColor = Color.Black;
            label5.SetBinding(Label.TextProperty, "KYCNote");
            label5.VerticalOptions = LayoutOptions.Center;
            label5.HorizontalOptions = LayoutOptions.Start;
            label5.Margin = new Thickness(5, 0, 0, 0);
            if (Device.RuntimePlatform == Device.iOS) {
                label5.FontSize = 12;
            }
            scrollView.Content = label5;
            grid1.Children.Add(scrollView);
            grid.Children.Add(grid1);

            ActivityIndicator activityIndicator = new ActivityIndicator();
            Grid.SetRow(activityIndicator, 1);
            Grid.SetColumn(activityIndicator, 0);
            activityIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            activityIndicator.VerticalOptions = LayoutOptions.CenterAndExpand;
            activityIndicator.Color = Color.FromRgba(23, 119, 206, 255);
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoadrPage");
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoadrPage");
            grid.Children.Add(activityIndicator);

            grid2.Children.Add(grid);
            ((System.Collections.Generic.ICollection<View>)relativeLayout.Children).Add(grid2);

            this.MainGrid = grid2;
            this.lblKycPopup = label;
            this.ImgClosePopup = image;
            this.KYCDocument1 = image1;
            this.KYCDocument2 = image3;
            this.lblPanNo = nativeEntry;
            this.lblAdharNo = nativeEntry1;
            this.txt_FirstName = nativeEntry2;
            this.txt_LastName = nativeEntry3;
            this.SubmitButton = image5;
            this.LblSubmitButton = label3;
            this.KycNote1 = label5;
            this.LoginPageLoder = activityIndicator;

            Content = relativeLayout;
        }
    }
}
