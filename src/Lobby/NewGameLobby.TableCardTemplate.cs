/*
 * Builds, in code, the visual tree for one lobby table card: a grid holding a bound background
 * image, a table-name banner and label, a game-type icon, blinds and buy-in labels, and a
 * player-count badge. LoadDataTemplate creates each child, places it with Grid attached properties
 * and binds its content to the card's binding context through the paths GameID, TableName, Blinds,
 * MinMax and TotalPlayers. Converters are found by key through FindConverter, which searches
 * parentValues before the application resources, so parentValues must be set before
 * LoadDataTemplate runs for page-level converters to be found. TabletThickness supplies margins
 * and paddings that apply only on iOS and Android tablets.
 */
namespace OBDAVEL.Views.Lobby {
    using System.Collections.Generic;
    
    
    public partial class NewGameLobby : Xamarin.Forms.ContentPage {
        private sealed partial class TableCardTemplate {
            /// <summary>
            /// The elements whose resources FindConverter looks in first (the page).
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call builds a new, independent Grid and returns it typed as object. Children
            /// are added in back-to-front order: the grid draws later children above earlier ones,
            /// so the background image goes first and each label follows the image it sits on.
            /// </summary>
            internal object LoadDataTemplate() {
                var grid = new global::Xamarin.Forms.Grid();
                // Two fixed 140-unit rows hold the card, and a 10-unit third row is left empty as
                // spacing, for 290 units in all. The star widths 15, 45 and 40 add up to 100, so a
                // 500-unit-wide card splits into columns of 75, 225 and 200.
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(140d) });
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(140d) });
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(10d) });
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(15d, Xamarin.Forms.GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(45d, Xamarin.Forms.GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(40d, Xamarin.Forms.GridUnitType.Star) });

                var backgroundImage = new global::Xamarin.Forms.Image();
                {
                    // Rows 0 to 1 and columns 0 to 2 cover the whole 280-unit card area above the
                    // spacer row. The 500 by 270 size is only a request, and the grid cells bound
                    // the final size.
                    Xamarin.Forms.Grid.SetRow(backgroundImage, 0);
                    Xamarin.Forms.Grid.SetRowSpan(backgroundImage, 2);
                    Xamarin.Forms.Grid.SetColumn(backgroundImage, 0);
                    Xamarin.Forms.Grid.SetColumnSpan(backgroundImage, 3);
                    // The GameID value passes through the converter found by key. If no resource
                    // has that key, the binding has no converter.
                    backgroundImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding("GameID") {
                        Converter = FindConverter("GameIDToGameBGImageConverter"),
                    });
                    backgroundImage.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 500d);
                    backgroundImage.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 270d);
                    grid.Children.Add(backgroundImage);
                }
                var tableNameImage = new global::Xamarin.Forms.Image();
                {
                    // Setting the attached properties through SetValue does the same as the
                    // Grid.SetRow and SetColumn calls above. The banner is centered at the top of
                    // row 0 across all three columns.
                    tableNameImage.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    tableNameImage.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                    tableNameImage.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 3);
                    tableNameImage.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
                    tableNameImage.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    tableNameImage.SetValue(Xamarin.Forms.Image.SourceProperty, Xamarin.Forms.ImageSource.FromFile("TableName_bg.png"));
                    tableNameImage.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 264d);
                    tableNameImage.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 64d);
                    grid.Children.Add(tableNameImage);
                }
                var tableNameLabel = new global::Xamarin.Forms.Label();
                {
                    // Padding and Margin are set to zero here and are then set again further down.
                    // The later SetValue call replaces the earlier value, so the TabletThickness
                    // results are the values that apply.
                    tableNameLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, new Xamarin.Forms.Thickness(0d));
                    tableNameLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
                    tableNameLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    tableNameLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                    tableNameLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 3);
                    tableNameLabel.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
                    tableNameLabel.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
                    tableNameLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
                    tableNameLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    // The 258-unit width is slightly narrower than the 264-unit banner behind the
                    // label. Tail truncation then keeps a long table name on one line inside the
                    // banner.
                    tableNameLabel.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 258d);
                    tableNameLabel.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 64d);
                    tableNameLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.TailTruncation);
                    // On an iOS or Android tablet this gives 20 units of padding on the left and
                    // right. On a phone the Tablet-only entry does not apply, so the padding is a
                    // zero thickness.
                    tableNameLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, TabletThickness(20d, 0d, 20d, 0d));
                    // The text comes from a single Span in FormattedText, which lets the font
                    // family and color apply to the bound TableName text itself.
                    var tableNameSpan = new global::Xamarin.Forms.Span();
                    tableNameSpan.SetValue(Xamarin.Forms.Span.FontFamilyProperty, "RobotoRegular");
                    tableNameSpan.SetBinding(Xamarin.Forms.Span.TextProperty, new global::Xamarin.Forms.Binding("TableName"));
                    tableNameSpan.SetValue(Xamarin.Forms.Span.FontSizeProperty, App.DefaultFontSize13);
                    tableNameSpan.SetValue(Xamarin.Forms.Span.TextColorProperty, Xamarin.Forms.Color.Black);
                    var tableNameText = new global::Xamarin.Forms.FormattedString();
                    tableNameText.Spans.Add(tableNameSpan);
                    tableNameLabel.SetValue(Xamarin.Forms.Label.FormattedTextProperty, tableNameText);
                    grid.Children.Add(tableNameLabel);
                }
                // The icon spans both rows and columns 1 to 2. EndAndExpand pushes it to the right
                // edge, and TranslationX moves it a further 15 units right after layout. The
                // margin of 3 on top and -3 at the bottom shifts it 3 units down without changing
                // the vertical space it takes.
                var gameTypeImage = new global::Xamarin.Forms.Image();
                {
                    gameTypeImage.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    gameTypeImage.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 2);
                    gameTypeImage.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                    gameTypeImage.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                    gameTypeImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding("GameID") {
                        // The converter receives the literal parameter "GV" along with the GameID.
                        Converter = FindConverter("GameIDToGameTypeIconConverter"),
                        ConverterParameter = "GV",
                    });
                    gameTypeImage.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.EndAndExpand);
                    gameTypeImage.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                    gameTypeImage.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d, 3d, 0d, -3d));
                    gameTypeImage.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 206d);
                    gameTypeImage.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 180d);
                    gameTypeImage.SetValue(Xamarin.Forms.VisualElement.TranslationXProperty, 15d);
                    grid.Children.Add(gameTypeImage);
                }
                var blindsLabel = new global::Xamarin.Forms.Label();
                {
                    blindsLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, new Xamarin.Forms.Thickness(0d));
                    blindsLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
                    blindsLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    blindsLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                    blindsLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                    // The label is centered vertically in row 0 and then moved 20 units down by
                    // TranslationY. The buy-in label below shares the same cell and uses bottom
                    // alignment, so the two labels stack rather than overlap.
                    blindsLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    blindsLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
                    blindsLabel.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Start);
                    blindsLabel.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
                    blindsLabel.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 50d);
                    blindsLabel.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 277d);
                    blindsLabel.SetValue(Xamarin.Forms.VisualElement.TranslationYProperty, 20d);
                    blindsLabel.SetValue(Xamarin.Forms.Label.TextColorProperty, Xamarin.Forms.Color.White);
                    blindsLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, App.DefaultFontSize13);
                    blindsLabel.SetValue(Xamarin.Forms.View.MarginProperty, TabletThickness(21d, 0d, 0d, 3d));
                    var blindsText = new global::Xamarin.Forms.FormattedString();
                    var blindsTitleSpan = new global::Xamarin.Forms.Span();
                    // The caption is translated once, when the template is built. It is a plain
                    // string, not a binding, so it does not follow later language changes.
                    blindsTitleSpan.Text = Translate("lblbtnBlinds");
                    blindsText.Spans.Add(blindsTitleSpan);
                    var blindsValueSpan = new global::Xamarin.Forms.Span();
                    // The binding applies StringFormat to the converter's output. A converted
                    // value V therefore shows as the caption followed by ": V".
                    blindsValueSpan.SetBinding(Xamarin.Forms.Span.TextProperty, new global::Xamarin.Forms.Binding("Blinds") {
                        Converter = FindConverter("BigNumberToKMBConverter"),
                        StringFormat = ": {0}",
                    });
                    blindsText.Spans.Add(blindsValueSpan);
                    blindsLabel.SetValue(Xamarin.Forms.Label.FormattedTextProperty, blindsText);
                    grid.Children.Add(blindsLabel);
                }
                var buyInLabel = new global::Xamarin.Forms.Label();
                {
                    buyInLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, new Xamarin.Forms.Thickness(0d));
                    buyInLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
                    buyInLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    buyInLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                    buyInLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                    buyInLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    // EndAndExpand places this label at the bottom of row 0, and TranslationY then
                    // lowers it 15 more units. That keeps it below the blinds label in the same
                    // cell.
                    buyInLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.EndAndExpand);
                    buyInLabel.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Start);
                    buyInLabel.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
                    buyInLabel.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 50d);
                    buyInLabel.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 277d);
                    buyInLabel.SetValue(Xamarin.Forms.VisualElement.TranslationYProperty, 15d);
                    buyInLabel.SetValue(Xamarin.Forms.Label.TextColorProperty, new Xamarin.Forms.Color(1d, 0.9411764740943909d, 0d, 1d));
                    buyInLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, App.DefaultFontSize13);
                    buyInLabel.SetValue(Xamarin.Forms.View.MarginProperty, TabletThickness(21d, 3d, 0d, 0d));
                    var buyInText = new global::Xamarin.Forms.FormattedString();
                    var buyInTitleSpan = new global::Xamarin.Forms.Span();
                    buyInTitleSpan.Text = Translate("lblBuyIn");
                    buyInText.Spans.Add(buyInTitleSpan);
                    var buyInValueSpan = new global::Xamarin.Forms.Span();
                    // The MinMax value is shown through the same converter and format as Blinds,
                    // so the label reads as the buy-in caption followed by ": " and the converted
                    // value.
                    buyInValueSpan.SetBinding(Xamarin.Forms.Span.TextProperty, new global::Xamarin.Forms.Binding("MinMax") {
                        Converter = FindConverter("BigNumberToKMBConverter"),
                        StringFormat = ": {0}",
                    });
                    buyInText.Spans.Add(buyInValueSpan);
                    buyInLabel.SetValue(Xamarin.Forms.Label.FormattedTextProperty, buyInText);
                    grid.Children.Add(buyInLabel);
                }
                // The badge background sits at the top-left of columns 1 to 2 in row 1. On a
                // phone, where the tablet margin is zero, its 115 by 34 box is offset by 15 units
                // right and 15 units down.
                var playerCountImage = new global::Xamarin.Forms.Image();
                {
                    playerCountImage.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                    playerCountImage.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                    playerCountImage.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                    playerCountImage.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
                    playerCountImage.SetValue(Xamarin.Forms.Image.SourceProperty, Xamarin.Forms.ImageSource.FromFile("player_count_bg.png"));
                    playerCountImage.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    playerCountImage.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    playerCountImage.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 115d);
                    playerCountImage.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 34d);
                    playerCountImage.SetValue(Xamarin.Forms.VisualElement.TranslationXProperty, 15d);
                    playerCountImage.SetValue(Xamarin.Forms.VisualElement.TranslationYProperty, 15d);
                    playerCountImage.SetValue(Xamarin.Forms.View.MarginProperty, TabletThickness(20d, 3d, 0d, 0d));
                    grid.Children.Add(playerCountImage);
                }
                var userImage = new global::Xamarin.Forms.Image();
                {
                    userImage.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                    userImage.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                    userImage.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                    userImage.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
                    // This binding has a Source and no Path, so it binds to the Source object
                    // itself rather than to the card's binding context. The Source is
                    // AnimationCLS.Image_User1 as read when the binding is created, so every card
                    // built shows the same image.
                    userImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding {
                        Source = global::OBDAVEL.UtilityClasses.AnimationCLS.Image_User1,
                    });
                    userImage.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    userImage.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    userImage.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 18d);
                    userImage.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 22d);
                    // The offsets of 30 and 21 place the 18 by 22 icon inside the badge. Against
                    // the badge's offsets of 15 and 15, the icon starts 15 units in and 6 units
                    // down, and its bottom edge at 43 stays above the badge's bottom edge at 49.
                    userImage.SetValue(Xamarin.Forms.VisualElement.TranslationXProperty, 30d);
                    userImage.SetValue(Xamarin.Forms.VisualElement.TranslationYProperty, 21d);
                    userImage.SetValue(Xamarin.Forms.View.MarginProperty, TabletThickness(21d, 3d, 0d, 0d));
                    grid.Children.Add(userImage);
                }
                var totalPlayersLabel = new global::Xamarin.Forms.Label();
                {
                    totalPlayersLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, new Xamarin.Forms.Thickness(0d));
                    totalPlayersLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
                    totalPlayersLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                    totalPlayersLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                    totalPlayersLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                    totalPlayersLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    totalPlayersLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    totalPlayersLabel.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Start);
                    totalPlayersLabel.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
                    totalPlayersLabel.SetValue(Xamarin.Forms.Label.TextColorProperty, new Xamarin.Forms.Color(0.3803921639919281d, 1d, 0d, 1d));
                    // TotalPlayers is bound directly with no converter, so the text is the value's
                    // default string form.
                    totalPlayersLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("TotalPlayers"));
                    totalPlayersLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, App.DefaultFontSize10);
                    totalPlayersLabel.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 34d);
                    totalPlayersLabel.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 115d);
                    // The label has the same 115 by 34 box as the badge but is shifted to an x
                    // offset of 60. Its text therefore starts 45 units inside the badge, to the
                    // right of the icon. The box runs to 175 units, past the badge's right edge at
                    // 130.
                    totalPlayersLabel.SetValue(Xamarin.Forms.VisualElement.TranslationXProperty, 60d);
                    totalPlayersLabel.SetValue(Xamarin.Forms.VisualElement.TranslationYProperty, 15d);
                    totalPlayersLabel.SetValue(Xamarin.Forms.View.MarginProperty, TabletThickness(21d, 3d, 0d, 0d));
                    grid.Children.Add(totalPlayersLabel);
                }
                return grid;
            }

            /// <summary>
            /// Both platform entries hold identical OnIdiom values with only Tablet set. When the
            /// OnPlatform is converted to a Thickness on return, it selects the entry for the
            /// running platform. That entry then gives the tablet thickness on a tablet and the
            /// default zero thickness on other idioms. The result is fixed when this method is
            /// called, so each caller gets a plain Thickness that does not change later.
            /// </summary>
            private static Xamarin.Forms.Thickness TabletThickness(double left, double top, double right, double bottom) {
                var onPlatform = new global::Xamarin.Forms.OnPlatform<Xamarin.Forms.Thickness>();
                onPlatform.Platforms.Add(new global::Xamarin.Forms.On {
                    Platform = new List<string> { "iOS" },
                    Value = new global::Xamarin.Forms.OnIdiom<Xamarin.Forms.Thickness> {
                        Tablet = new Xamarin.Forms.Thickness(left, top, right, bottom),
                    },
                });
                onPlatform.Platforms.Add(new global::Xamarin.Forms.On {
                    Platform = new List<string> { "Android" },
                    Value = new global::Xamarin.Forms.OnIdiom<Xamarin.Forms.Thickness> {
                        Tablet = new Xamarin.Forms.Thickness(left, top, right, bottom),
                    },
                });
                return onPlatform;
            }

            /// <summary>
            /// The key passes through TranslateExtension, with no service provider given to
            /// ProvideValue. The cast to string fails at run time if ProvideValue returns a
            /// non-string object.
            /// </summary>
            private static string Translate(string key) {
                var translateExtension = new global::OBDAVEL.LanguageHelpers.TranslateExtension {
                    Text = key,
                };
                return (string)translateExtension.ProvideValue(null);
            }

            /// <summary>
            /// The page-level entries in parentValues take precedence over application resources.
            /// The first VisualElement whose Resources contains the key wins, and entries that are
            /// not VisualElements are skipped. If the matching value is not an IValueConverter, the
            /// method returns null at once and does not go on to the application resources.
            /// </summary>
            private Xamarin.Forms.IValueConverter FindConverter(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is Xamarin.Forms.VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value)) {
                            return value as Xamarin.Forms.IValueConverter;
                        }
                    }
                }
                // This is the fallback when parentValues is null or no entry has the key. It
                // returns null if the Application or its Resources is absent or the key is
                // missing, and the calling binding then has no converter.
                if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out var appValue)) {
                    return appValue as Xamarin.Forms.IValueConverter;
                }
                return null;
            }
        }
    }
}
