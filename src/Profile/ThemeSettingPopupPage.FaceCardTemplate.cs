/*
 * Builds the view for one item in the face-card list. The view is a grid with a fixed row layout,
 * the card image, a "selected" overlay in the same cell and a name label below it. Each element
 * binds to a property of the item it is shown for. FaceCardItemTemplateLoader.LoadDataTemplate
 * passes through the static CreateFaceCardTemplate to produce a fresh grid for each call.
 */
using Xamarin.Forms;

namespace OBDAVEL.Views.Profile
{
    public partial class ThemeSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The face-card list's item view, as the view's FlowColumnTemplate loads it.
        /// </summary>
        private sealed class FaceCardItemTemplateLoader
        {
            internal object[] parentValues;

            internal ThemeSettingPopupPage root;

            internal object LoadDataTemplate()
            {
                // Every call creates a new DataTemplate and runs its factory, so each call returns
                // its own grid with its own bindings rather than a shared view.
                return CreateFaceCardTemplate().CreateContent();
            }
        }

        private static Xamarin.Forms.DataTemplate CreateFaceCardTemplate()
        {
            // The lambda runs once for each CreateContent call, so no element is shared between
            // list items.
            return new Xamarin.Forms.DataTemplate(() =>
            {
                var grid = new Xamarin.Forms.Grid();
                // The rows are 4, 40, 232, 65 and 4 absolute units. Row 2 is 232 units high, which
                // matches both images' HeightRequest, so they fill that row.
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(4) });
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(40) });
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(232) });
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(65) });
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(4) });
                // The star weights 2.5, 75, 20 and 2.5 add up to 100. On a 400-wide cell that
                // gives 10, 300, 80 and 10, so spanning columns 1 and 2 uses 380 units and leaves
                // a 10-unit margin on each side.
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(2.5, Xamarin.Forms.GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(75, Xamarin.Forms.GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(20, Xamarin.Forms.GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(2.5, Xamarin.Forms.GridUnitType.Star) });

                var faceCardImage = new Xamarin.Forms.Image
                {
                    HeightRequest = 232d,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Aspect = Xamarin.Forms.Aspect.AspectFit
                };
                // The path is resolved against the grid's BindingContext, the list item, so the
                // image changes when the item's FaceCardImage changes.
                faceCardImage.SetBinding(Xamarin.Forms.Image.SourceProperty, "FaceCardImage");
                Xamarin.Forms.Grid.SetRow(faceCardImage, 2);
                Xamarin.Forms.Grid.SetColumn(faceCardImage, 1);
                Xamarin.Forms.Grid.SetColumnSpan(faceCardImage, 2);
                grid.Children.Add(faceCardImage);

                // The overlay uses the same cell as the card image and is added after it, so it is
                // drawn on top.
                var selectedImage = new Xamarin.Forms.Image
                {
                    Source = "SelectedFacecard",
                    HeightRequest = 232d,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Aspect = Xamarin.Forms.Aspect.AspectFit
                };
                Xamarin.Forms.Grid.SetRow(selectedImage, 2);
                Xamarin.Forms.Grid.SetColumn(selectedImage, 1);
                Xamarin.Forms.Grid.SetColumnSpan(selectedImage, 2);
                // The overlay's visibility follows the item's ImageOpacity2 value, so only items
                // where that value is true show it.
                selectedImage.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "ImageOpacity2");
                grid.Children.Add(selectedImage);

                var nameLabel = new Xamarin.Forms.Label
                {
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.End,
                    TextColor = Xamarin.Forms.Color.FromHex("#F7C639"),
                    FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                    FontSize = App.DefaultFontSize13
                };
                // Row 3 is the 65-unit band under the image. With VerticalOptions End, the name
                // sits at the bottom of that band.
                Xamarin.Forms.Grid.SetRow(nameLabel, 3);
                Xamarin.Forms.Grid.SetColumn(nameLabel, 1);
                Xamarin.Forms.Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "FaceCardDisplayName");
                grid.Children.Add(nameLabel);

                return grid;
            });
        }
    }
}
