/*
 * Builds the item template for a popup's hand history list, where each item becomes a one-row,
 * six-column grid showing a player's position, nickname, action, amount and current credit. Every
 * cell binds to a property of the item shown. FindConverter resolves the value converters by
 * resource key, and it runs again each time the template builds a row.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>
        /// The factory lambda runs once per displayed item and builds a new grid, so rows never
        /// share controls; the bindings resolve against each row's own BindingContext.
        /// </summary>
        private DataTemplate CreatePlayerHandHistoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The star widths 15, 35, 15, 15, 10 and 10 add up to 100, so each column takes
                // that percentage of the row width, for example 35% for the nickname; the single
                // row is fixed at 47 units high.
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing    = 0,
                    Padding       = new Thickness(4),
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(47)},
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(15, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(35, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(15, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(15, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(10, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(10, GridUnitType.Star)},
                    }
                };

                var playerPosition = new Image
                {
                    Margin            = new Thickness(0, 0, 5, 0),
                    VerticalOptions   = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // The position value is not shown directly but is turned into an image source by
                // the keyed converter.
                playerPosition.SetBinding(Image.SourceProperty, new Binding("PlayerPosition", converter: FindConverter("HHPlayerPosition")));
                grid.Children.Add(playerPosition, 0, 0);

                var playerNickname = new Label
                {
                    FontSize          = App.DefaultFontSize12,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions   = LayoutOptions.CenterAndExpand
                };
                // The same ActionType converter colours the nickname, the amount and the credit,
                // so all three change colour together for a given action.
                playerNickname.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: FindConverter("HHWinnerTextColor")));
                playerNickname.SetBinding(Label.TextProperty, new Binding("Nickname"));
                grid.Children.Add(playerNickname, 1, 0);

                var actionType = new Image
                {
                    Margin            = new Thickness(0, 0, 5, 0),
                    VerticalOptions   = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                actionType.SetBinding(Image.SourceProperty, new Binding("ActionType", converter: FindConverter("HHPlayerAction")));
                grid.Children.Add(actionType, 2, 0);

                var actionAmount = new Label
                {
                    FontSize           = App.DefaultFontSize12,
                    HorizontalOptions  = LayoutOptions.StartAndExpand,
                    VerticalOptions    = LayoutOptions.CenterAndExpand
                };
                // The converter's result goes through the "{0:0.##}" format, so a numeric result
                // shows at most two decimals, e.g. 12.5 stays 12.5 and 3.14159 becomes 3.14.
                actionAmount.SetBinding(Label.TextProperty, new Binding("ActionAmount", converter: FindConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                actionAmount.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: FindConverter("HHWinnerTextColor")));
                // Spanning two columns from column 3 gives the amount columns 3 and 4, which is
                // 25% of the width.
                Grid.SetColumnSpan(actionAmount, 2);
                grid.Children.Add(actionAmount, 3, 0);

                var playerCurrentCredit = new Label
                {
                    FontSize          = App.DefaultFontSize12,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions   = LayoutOptions.CenterAndExpand,
                    Margin            = new Thickness(0, 0, 5, 0)
                };
                playerCurrentCredit.SetBinding(Label.TextProperty, new Binding("PlayerCurrentCredit", converter: FindConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                playerCurrentCredit.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: FindConverter("HHWinnerTextColor")));
                // The credit spans from column 4 to the last column, and EndAndExpand with the
                // 5-unit right margin keeps its text against the row's right edge.
                Grid.SetColumnSpan(playerCurrentCredit, 2);
                grid.Children.Add(playerCurrentCredit, 4, 0);

                return grid;
            });
        }

        /// <summary>
        /// Page resources are searched before application resources, so a key defined on the page
        /// hides the same key at application level.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            // The "as" cast yields null when the key exists but holds something other than a
            // converter, and the search then stops without checking application resources.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            // With a null converter the binding passes the raw property value through unchanged.
            return null;
        }
    }
}
