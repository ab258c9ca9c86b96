/*
 * Builds, in code, the visual tree for one tourney row in the lobby list: a RippleViewCell
 * wrapping a grid of four columns and three rows, whose children bind to the row's binding context
 * (TourName, WinningAmt, BuyInPts, Players, StartAndTime, Status and several boolean flags).
 * LoadDataTemplate assembles the cell. CreateFeatureImage and CreateStartLabel build the repeated
 * pieces. Converters are looked up by key through FindResource, which reads parentValues. That
 * field therefore needs to hold the ancestors whose resources should be searched before
 * LoadDataTemplate runs; otherwise only Application.Current's resources are consulted.
 */
using OBDAVEL.NativeControls;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace OBDAVEL.Views.Lobby {

    public partial class NewTourneyLobby : global::Xamarin.Forms.ContentPage {
        private sealed partial class TourneyRowTemplate {
            /// <summary>
            /// Ordered ancestors searched by FindResource; an earlier entry wins over a later one,
            /// and null skips straight to the application-wide lookup.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Creates a fresh cell and fresh controls on every call, so each row gets its own tree
            /// and its own name scope rather than sharing instances.
            /// </summary>
            internal object LoadDataTemplate () {
                RippleViewCell cell = new RippleViewCell();
                Grid grid = new Grid();

                Label buyInLabel = new Label();
                // The name scope is attached to this cell, so each row registers its own
                // "lblBuyInPts" without clashing with the same name in other rows.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("lblBuyInPts", buyInLabel);
                // Only fills StyleId when nothing set it already, defaulting it to the registered
                // name.
                if (buyInLabel.StyleId == null) {
                    buyInLabel.StyleId = "lblBuyInPts";
                }

                grid.ColumnSpacing = 0d;
                grid.RowSpacing = 0d;
                grid.SetValue(BiDi.MarginProperty, new Thickness(4, 8, 4, 8));
                // The star weights 33.5, 23, 21 and 22.5 add up to 100, so each reads as a
                // percentage of the row width; in a 1000-unit row, column 0 gets 335 units and
                // column 2 gets 210.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(21, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22.5, GridUnitType.Star) });
                // Three rows, each given an absolute GridLength of 85 through
                // BiDi.RowHeightProperty, so before any BiDi adjustment the grid is 255 units
                // tall.
                for (int rowIndex = 0; rowIndex < 3; rowIndex++) {
                    RowDefinition row = new RowDefinition();
                    row.SetValue(BiDi.RowHeightProperty, new GridLength(85));
                    grid.RowDefinitions.Add(row);
                }

                // The background spans all four columns and three rows and is added first, so
                // every later child is drawn above it.
                Image background = new Image();
                Grid.SetColumn(background, 0);
                Grid.SetRow(background, 0);
                Grid.SetRowSpan(background, 3);
                Grid.SetColumnSpan(background, 4);
                // Binding path "." with an explicit source binds to the source object itself, so
                // the image comes from AnimationCLS.newrowbg and not from the row's data.
                background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
                background.Aspect = Aspect.Fill;
                background.SetValue(BiDi.HeightProperty, 240d);
                background.SetValue(BiDi.WidthProperty, 1064d);
                background.HorizontalOptions = LayoutOptions.FillAndExpand;
                background.VerticalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(background);

                Label nameLabel = new Label();
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, new Binding("TourName"));
                nameLabel.FontSize = App.DefaultFontSize14;
                // The name colour is derived from ColorCode by the converter keyed
                // "TourneyNameColor"; if FindResource finds nothing, the cast yields null and the
                // binding runs with no converter.
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: (IValueConverter)FindResource("TourneyNameColor")));
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                nameLabel.SetValue(BiDi.MarginProperty, new Thickness(25, 0, 0, 0));
                grid.Children.Add(nameLabel);

                StackLayout gameTypeStack = new StackLayout();
                Grid.SetRow(gameTypeStack, 1);
                Grid.SetColumn(gameTypeStack, 0);
                gameTypeStack.VerticalOptions = LayoutOptions.CenterAndExpand;
                gameTypeStack.HorizontalOptions = LayoutOptions.StartAndExpand;
                gameTypeStack.SetValue(BiDi.MarginProperty, new Thickness(25, 0, 0, 0));
                gameTypeStack.Orientation = StackOrientation.Horizontal;

                // The SNG badge shows only when IsSTT is true, while the game-type image beside it
                // is always present and takes its source from ShowGameType.
                Image sngImage = new Image();
                sngImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_SNG));
                sngImage.HorizontalOptions = LayoutOptions.FillAndExpand;
                sngImage.VerticalOptions = LayoutOptions.FillAndExpand;
                sngImage.SetValue(BiDi.WidthProperty, 130d);
                sngImage.SetValue(BiDi.HeightProperty, 43d);
                sngImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT"));
                gameTypeStack.Children.Add(sngImage);

                Image gameTypeImage = new Image();
                gameTypeImage.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
                gameTypeImage.HorizontalOptions = LayoutOptions.FillAndExpand;
                gameTypeImage.VerticalOptions = LayoutOptions.FillAndExpand;
                gameTypeImage.SetValue(BiDi.WidthProperty, 130d);
                gameTypeImage.SetValue(BiDi.HeightProperty, 43d);
                gameTypeStack.Children.Add(gameTypeImage);
                grid.Children.Add(gameTypeStack);

                StackLayout featureStack = new StackLayout();
                Grid.SetRow(featureStack, 2);
                Grid.SetColumn(featureStack, 0);
                featureStack.Orientation = StackOrientation.Horizontal;
                featureStack.VerticalOptions = LayoutOptions.CenterAndExpand;
                featureStack.HorizontalOptions = LayoutOptions.StartAndExpand;
                featureStack.SetValue(BiDi.MarginProperty, new Thickness(25, 0, 0, 0));
                // Seven fixed icons, each shown only when its boolean flag is true; an invisible
                // child takes no space in the horizontal stack, so the visible icons pack to the
                // left in this order.
                featureStack.Children.Add(CreateFeatureImage(AnimationCLS.Image_LateReg, "IsLateReg"));
                featureStack.Children.Add(CreateFeatureImage(AnimationCLS.Image_Private, "IsPassword"));
                featureStack.Children.Add(CreateFeatureImage(AnimationCLS.Image_Turbo, "IsTourbo"));
                featureStack.Children.Add(CreateFeatureImage(AnimationCLS.Image_Fast, "IsFast"));
                featureStack.Children.Add(CreateFeatureImage(AnimationCLS.Image_Reentry, "IsReEntry"));
                featureStack.Children.Add(CreateFeatureImage(AnimationCLS.Image_Bounty, "IsBounty"));
                featureStack.Children.Add(CreateFeatureImage(AnimationCLS.Image_DoubleUp, "IsDoubleUp"));
                grid.Children.Add(featureStack);

                StackLayout prizeStack = new StackLayout();
                Grid.SetColumn(prizeStack, 1);
                Grid.SetRow(prizeStack, 0);
                prizeStack.Orientation = StackOrientation.Horizontal;

                // The cup icon binds to a fixed image source, the same for every row.
                Image cupImage = new Image();
                cupImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Cup));
                cupImage.SetValue(BiDi.HeightProperty, 50d);
                cupImage.SetValue(BiDi.WidthProperty, 50d);
                cupImage.HorizontalOptions = LayoutOptions.Start;
                cupImage.VerticalOptions = LayoutOptions.Center;
                prizeStack.Children.Add(cupImage);

                Label prizeLabel = new Label();
                // The prize amount is formatted by the converter keyed "CurrencyConverter", which
                // receives the parameter "JC".
                prizeLabel.SetBinding(Label.TextProperty, new Binding("WinningAmt", converter: (IValueConverter)FindResource("CurrencyConverter"), converterParameter: "JC"));
                prizeLabel.FontSize = App.DefaultFontSize11;
                prizeLabel.TextColor = Color.White;
                prizeLabel.HorizontalTextAlignment = TextAlignment.Start;
                prizeLabel.VerticalTextAlignment = TextAlignment.Center;
                prizeStack.Children.Add(prizeLabel);
                grid.Children.Add(prizeStack);

                StackLayout buyInStack = new StackLayout();
                Grid.SetColumn(buyInStack, 1);
                Grid.SetRow(buyInStack, 1);
                buyInStack.Orientation = StackOrientation.Horizontal;

                Image chipImage = new Image();
                // Unlike the other icons, the chip is loaded directly from a file rather than
                // through a binding on an AnimationCLS source.
                chipImage.Source = ImageSource.FromFile("chip.png");
                chipImage.SetValue(BiDi.HeightProperty, 50d);
                chipImage.SetValue(BiDi.WidthProperty, 50d);
                chipImage.HorizontalOptions = LayoutOptions.Start;
                chipImage.VerticalOptions = LayoutOptions.Center;
                buyInStack.Children.Add(chipImage);

                // buyInLabel was created at the top so it could be registered in the name scope;
                // it is only configured and placed here.
                buyInLabel.SetBinding(Label.TextProperty, new Binding("BuyInPts"));
                buyInLabel.FontSize = App.DefaultFontSize11;
                buyInLabel.TextColor = Color.White;
                buyInLabel.HorizontalTextAlignment = TextAlignment.Start;
                buyInLabel.VerticalTextAlignment = TextAlignment.Center;
                buyInStack.Children.Add(buyInLabel);
                grid.Children.Add(buyInStack);

                StackLayout playersStack = new StackLayout();
                Grid.SetColumn(playersStack, 1);
                Grid.SetRow(playersStack, 2);
                playersStack.Orientation = StackOrientation.Horizontal;
                playersStack.HorizontalOptions = LayoutOptions.Start;
                playersStack.VerticalOptions = LayoutOptions.Center;
                // The right margin of 6 keeps the player count off the edge of column 1.
                playersStack.Margin = new Thickness(0, 0, 6, 0);

                Image userImage = new Image();
                userImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User));
                userImage.SetValue(BiDi.WidthProperty, 45d);
                userImage.SetValue(BiDi.HeightProperty, 47d);
                playersStack.Children.Add(userImage);

                Label playersLabel = new Label();
                playersLabel.SetBinding(Label.TextProperty, new Binding("Players"));
                playersLabel.FontSize = App.DefaultFontSize11;
                playersLabel.TextColor = Color.White;
                playersLabel.HorizontalTextAlignment = TextAlignment.Center;
                playersLabel.VerticalTextAlignment = TextAlignment.Center;
                playersStack.Children.Add(playersLabel);
                grid.Children.Add(playersStack);

                // Date and time come from the same StartAndTime value; CreateStartLabel passes
                // "Date" or "Time" as the converter parameter to select which part each label
                // shows.
                Label dateLabel = CreateStartLabel("Date");
                Grid.SetColumn(dateLabel, 2);
                Grid.SetRow(dateLabel, 0);
                grid.Children.Add(dateLabel);

                Label timeLabel = CreateStartLabel("Time");
                Grid.SetColumn(timeLabel, 2);
                Grid.SetRow(timeLabel, 1);
                grid.Children.Add(timeLabel);

                // The status text sits in column 2, row 2, under the date and time labels.
                Label statusLabel = new Label();
                Grid.SetColumn(statusLabel, 2);
                Grid.SetRow(statusLabel, 2);
                statusLabel.SetBinding(Label.TextProperty, new Binding("Status"));
                statusLabel.FontSize = App.DefaultFontSize11;
                statusLabel.TextColor = Color.White;
                statusLabel.HorizontalTextAlignment = TextAlignment.Center;
                statusLabel.VerticalTextAlignment = TextAlignment.Center;
                statusLabel.LineBreakMode = LineBreakMode.NoWrap;
                grid.Children.Add(statusLabel);

                Image statusImage = new Image();
                Grid.SetColumn(statusImage, 3);
                Grid.SetRow(statusImage, 0);
                Grid.SetRowSpan(statusImage, 3);
                // Spans all three rows of the last column; its source is the Status value passed
                // through the converter keyed "InverseBoolConverter".
                statusImage.SetBinding(Image.SourceProperty, new Binding("Status", converter: (IValueConverter)FindResource("InverseBoolConverter")));
                statusImage.SetValue(BiDi.HeightProperty, 80d);
                statusImage.SetValue(BiDi.WidthProperty, 210d);
                statusImage.HorizontalOptions = LayoutOptions.Center;
                statusImage.VerticalOptions = LayoutOptions.Center;
                statusImage.SetValue(BiDi.MarginProperty, new Thickness(10, 0, 10, 10));
                grid.Children.Add(statusImage);

                // The grid becomes the cell's view only after all children are added, and the cell
                // is returned as the template content.
                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Static because it needs no resource lookup; every feature icon is 36 by 36 and binds
            /// its visibility to the given property path on the row's data.
            /// </summary>
            private static Image CreateFeatureImage (ImageSource source, string visibilityPath) {
                Image image = new Image();
                image.SetBinding(Image.SourceProperty, new Binding(".", source: source));
                image.HorizontalOptions = LayoutOptions.FillAndExpand;
                image.VerticalOptions = LayoutOptions.FillAndExpand;
                image.SetValue(BiDi.WidthProperty, 36d);
                image.SetValue(BiDi.HeightProperty, 36d);
                image.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
                return image;
            }

            /// <summary>
            /// An instance method because it calls FindResource, which depends on parentValues. The
            /// part argument goes to the converter as its parameter. Visibility comes from IsSTT
            /// through the converter keyed "StartTimeVisibility".
            /// </summary>
            private Label CreateStartLabel (string part) {
                Label label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: (IValueConverter)FindResource("UTCDateTimeConverter"), converterParameter: part));
                label.LineBreakMode = LineBreakMode.NoWrap;
                label.FontSize = App.DefaultFontSize11;
                label.TextColor = Color.White;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: (IValueConverter)FindResource("StartTimeVisibility")));
                return label;
            }

            /// <summary>
            /// Searches in order. For each entry in parentValues, a VisualElement's resources are
            /// checked, or an Application's resources if the entry is one; the first match is
            /// returned. After that comes Application.Current. Callers cast the result to
            /// IValueConverter, so a null result means no converter, and a value of another type
            /// would throw InvalidCastException at the cast.
            /// </summary>
            private object FindResource (string key) {
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        // An entry that is neither a VisualElement nor an Application, or has no
                        // resources, is skipped without stopping the loop.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object elementValue)) {
                            return elementValue;
                        }
                        if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out object parentAppValue)) {
                            return parentAppValue;
                        }
                    }
                }
                // Fallback when parentValues is null or none of its entries holds the key.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue)) {
                    return appValue;
                }
                // No resource matched the key anywhere that was searched.
                return null;
            }
        }
    }
}
