/*
 * Builds, in code, the item layout for the list of card backs in the theme popup: a grid holding
 * the card-back image, an overlay image shown for the selected back, and the back's name, each
 * bound to properties of the item's binding context. A nested loader asks the page for a new
 * template and returns its content. The page also turns on system padding on each size allocation.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;

namespace OBDAVEL.Views.Profile
{
    public partial class ThemeSettingPopupPage : PopupPage
    {
        protected override void OnSizeAllocated(double width, double height)
        {
            // Set before the base call so the padding is in place when the base class lays out the
            // popup for this size.
            this.HasSystemPadding = true;
            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// The card-back list's item view, as the view's FlowColumnTemplate loads it.
        /// </summary>
        private sealed class BackCardItemTemplateLoader
        {
            internal object[] parentValues;

            internal ThemeSettingPopupPage root;

            internal object LoadDataTemplate()
            {
                // Each call builds a new DataTemplate and runs its factory, so every item gets its
                // own grid and child views.
                return root.CreateBackcardItemTemplate().CreateContent();
            }
        }

        #region Backcard Item Template

        private DataTemplate CreateBackcardItemTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();

                // Fixed row heights total 258: two 4-unit spacers at top and bottom, an empty
                // 40-unit row, 145 for the images and 65 for the name.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(145) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(65) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });

                // Star widths sum to 75, so each outer column takes 2.5/75, about 3.3% of the
                // width, and columns 1 and 2 together, which every child spans, take 70/75, about
                // 93%.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

                Image backcardImage = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 65
                };
                backcardImage.SetBinding(Image.SourceProperty, "BackCardImage");
                Grid.SetRow(backcardImage, 2);
                Grid.SetColumn(backcardImage, 1);
                Grid.SetColumnSpan(backcardImage, 2);
                grid.Children.Add(backcardImage);

                // Added after the card image in the same cell, so it draws on top of it; at 145
                // high it fills the image row while the card itself is only 65.
                Image selectedBackcardImage = new Image
                {
                    Source = "SelectedBackcard",
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 145,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // IsVisible takes a bool, so the bound ImageOpacity2 value shows or hides this
                // overlay rather than setting its opacity.
                selectedBackcardImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
                Grid.SetRow(selectedBackcardImage, 2);
                Grid.SetColumn(selectedBackcardImage, 1);
                Grid.SetColumnSpan(selectedBackcardImage, 2);
                grid.Children.Add(selectedBackcardImage);

                Label backcardNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.FromRgb(247, 198, 57),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = App.DefaultFontSize13
                };
                backcardNameLabel.SetBinding(Label.TextProperty, "BackCardDisplayName");
                Grid.SetRow(backcardNameLabel, 3);
                Grid.SetColumn(backcardNameLabel, 1);
                Grid.SetColumnSpan(backcardNameLabel, 2);
                grid.Children.Add(backcardNameLabel);

                return grid;
            });
        }

        #endregion
    }
}
