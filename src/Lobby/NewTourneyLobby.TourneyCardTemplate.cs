/*
 * Builds the visual tree for one tournament card in the lobby: a Grid of seven rows and four
 * columns holding a bordered background box, a header image, the tournament name, a start-time
 * line, a player-count line, a horizontal strip of feature badges and a status line. Each call to
 * LoadDataTemplate creates a new set of controls. Any binding without an explicit source resolves
 * against whatever BindingContext the returned Grid is given, so one template can serve every
 * card. Converters are found by key through FindConverter, which searches parentValues in order,
 * then application resources, and throws if the key is missing. parentValues therefore has to be
 * assigned before LoadDataTemplate runs whenever a converter lives in page or element resources
 * rather than application resources.
 */
namespace OBDAVEL.Views.Lobby {
    
    
    /// <summary>
    /// NewTourneyLobby
    /// </summary>
    public partial class NewTourneyLobby : global::Xamarin.Forms.ContentPage, global::System.IDisposable {
        
        private sealed partial class TourneyCardTemplate {
            /// <summary>
            /// Ordered lookup scopes for FindConverter. Each entry may be a ResourceDictionary,
            /// used directly, or a VisualElement, whose Resources are used; entries of any other
            /// type are skipped. Earlier entries win over later ones. When the field is null, only
            /// the application's resources are searched.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns the Grid typed as object. Each converter lookup below happens while the
            /// controls are being built, so a missing converter key aborts the whole card with the
            /// exception thrown by FindConverter, and no partial Grid is returned. Content is
            /// placed only in rows 1 to 6 and columns 1 to 2, so row 0 and the two outer columns
            /// stay empty around the card.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid grid0 = new global::Xamarin.Forms.Grid();
                grid0.Padding = new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 0.0);
                grid0.RowSpacing = 4.0;
                grid0.ColumnSpacing = 0.0;
                global::Xamarin.Forms.RowDefinition rowDefinition0 = new global::Xamarin.Forms.RowDefinition();
                // The seven fixed row heights are 6, 165, 95, 65, 65, 60 and 65. They sum to 521,
                // and the six gaps of RowSpacing 4 add 24, so the card's content is 545 units tall
                // whatever its width.
                rowDefinition0.Height = new global::Xamarin.Forms.GridLength(6);
                grid0.RowDefinitions.Add(rowDefinition0);
                global::Xamarin.Forms.RowDefinition rowDefinition1 = new global::Xamarin.Forms.RowDefinition();
                rowDefinition1.Height = new global::Xamarin.Forms.GridLength(165);
                grid0.RowDefinitions.Add(rowDefinition1);
                global::Xamarin.Forms.RowDefinition rowDefinition2 = new global::Xamarin.Forms.RowDefinition();
                rowDefinition2.Height = new global::Xamarin.Forms.GridLength(95);
                grid0.RowDefinitions.Add(rowDefinition2);
                global::Xamarin.Forms.RowDefinition rowDefinition3 = new global::Xamarin.Forms.RowDefinition();
                rowDefinition3.Height = new global::Xamarin.Forms.GridLength(65);
                grid0.RowDefinitions.Add(rowDefinition3);
                global::Xamarin.Forms.RowDefinition rowDefinition4 = new global::Xamarin.Forms.RowDefinition();
                rowDefinition4.Height = new global::Xamarin.Forms.GridLength(65);
                grid0.RowDefinitions.Add(rowDefinition4);
                global::Xamarin.Forms.RowDefinition rowDefinition5 = new global::Xamarin.Forms.RowDefinition();
                rowDefinition5.Height = new global::Xamarin.Forms.GridLength(60);
                grid0.RowDefinitions.Add(rowDefinition5);
                global::Xamarin.Forms.RowDefinition rowDefinition6 = new global::Xamarin.Forms.RowDefinition();
                rowDefinition6.Height = new global::Xamarin.Forms.GridLength(65);
                grid0.RowDefinitions.Add(rowDefinition6);
                global::Xamarin.Forms.ColumnDefinition columnDefinition0 = new global::Xamarin.Forms.ColumnDefinition();
                // The outer columns are a fixed 3 units, and the two 50-star columns share the
                // rest equally because their weights match. For example, a 400-unit-wide card
                // leaves 394 after the outer columns, so each star column gets 197. ColumnSpacing
                // is 0, so nothing further is subtracted.
                columnDefinition0.Width = new global::Xamarin.Forms.GridLength(3);
                grid0.ColumnDefinitions.Add(columnDefinition0);
                global::Xamarin.Forms.ColumnDefinition columnDefinition1 = new global::Xamarin.Forms.ColumnDefinition();
                columnDefinition1.Width = new global::Xamarin.Forms.GridLength(50, global::Xamarin.Forms.GridUnitType.Star);
                grid0.ColumnDefinitions.Add(columnDefinition1);
                global::Xamarin.Forms.ColumnDefinition columnDefinition2 = new global::Xamarin.Forms.ColumnDefinition();
                columnDefinition2.Width = new global::Xamarin.Forms.GridLength(50, global::Xamarin.Forms.GridUnitType.Star);
                grid0.ColumnDefinitions.Add(columnDefinition2);
                global::Xamarin.Forms.ColumnDefinition columnDefinition3 = new global::Xamarin.Forms.ColumnDefinition();
                columnDefinition3.Width = new global::Xamarin.Forms.GridLength(3);
                grid0.ColumnDefinitions.Add(columnDefinition3);

                // The background box covers rows 1 to 6 and both middle columns, the whole visible
                // card. It is added to the Grid first, and Grid draws later children on top, so it
                // stays behind every other element.
                global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView roundedBoxView0 = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
                global::Xamarin.Forms.Grid.SetRow(roundedBoxView0, 1);
                global::Xamarin.Forms.Grid.SetRowSpan(roundedBoxView0, 6);
                global::Xamarin.Forms.Grid.SetColumn(roundedBoxView0, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(roundedBoxView0, 2);
                // Both background and border colors are opaque, with alpha 1.0. The square
                // CornerRadius of 0 together with BorderThickness 1 gives the card a plain
                // rectangular outline.
                roundedBoxView0.BackgroundColor = new global::Xamarin.Forms.Color(0.07450980693101883, 0.07450980693101883, 0.07450980693101883, 1.0);
                roundedBoxView0.CornerRadius = 0.0;
                roundedBoxView0.BorderColor = new global::Xamarin.Forms.Color(0.0941176488995552, 0.08627451211214066, 0.09019608050584793, 1.0);
                roundedBoxView0.BorderThickness = 1;
                roundedBoxView0.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                roundedBoxView0.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                grid0.Children.Add(roundedBoxView0);

                // The header image fills row 1, the 165-unit row, across both middle columns.
                // Aspect.Fill stretches the picture to the cell without keeping its aspect ratio,
                // so source images of other proportions are distorted rather than cropped or
                // letterboxed.
                global::Xamarin.Forms.Image image0 = new global::Xamarin.Forms.Image();
                global::Xamarin.Forms.Grid.SetRow(image0, 1);
                global::Xamarin.Forms.Grid.SetColumn(image0, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(image0, 2);
                // The source comes from HeaderImageURL passed through the "SetTourneyHeaderImage"
                // converter, so whatever that property holds is turned into an image source by the
                // converter and not by the Image control itself.
                image0.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding("HeaderImageURL", converter: FindConverter("SetTourneyHeaderImage")));
                image0.Aspect = global::Xamarin.Forms.Aspect.Fill;
                image0.HeightRequest = 110.0;
                image0.WidthRequest = 500.0;
                image0.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                image0.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                grid0.Children.Add(image0);

                global::Xamarin.Forms.Label label0 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label0, 2);
                global::Xamarin.Forms.Grid.SetColumn(label0, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(label0, 2);
                label0.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Start;
                label0.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                // Text color is derived from ColorCode through the "TourneyNameColor" converter,
                // while the text itself is TourName unconverted. The two bindings update
                // independently when either property changes.
                label0.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Binding("ColorCode", converter: FindConverter("TourneyNameColor")));
                label0.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("TourName"));
                label0.FontSize = App.DefaultFontSize25;
                label0.Margin = new global::Xamarin.Forms.Thickness(7.0, 0.0, 0.0, 0.0);
                grid0.Children.Add(label0);

                // The clock icon and the start-time label share row 3, column 1. They sit side by
                // side through margins (5 on the icon, 28 on the label) rather than separate
                // columns, so changing either margin or the icon width shifts their relative
                // placement.
                global::Xamarin.Forms.Image image1 = new global::Xamarin.Forms.Image();
                global::Xamarin.Forms.Grid.SetRow(image1, 3);
                global::Xamarin.Forms.Grid.SetColumn(image1, 1);
                // A path of "." with an explicit source binds to the source object itself. The
                // clock image is therefore the same shared image for every card and ignores the
                // card's BindingContext for its Source.
                image1.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_Clock));
                image1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                // Visibility goes through the "StartTimeVisibility" converter applied to IsSTT.
                // The start-time label uses the identical binding, so icon and label always show
                // or hide together.
                image1.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
                image1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image1.WidthRequest = 36.0;
                image1.HeightRequest = 36.0;
                image1.Margin = new global::Xamarin.Forms.Thickness(5.0, 0.0, -5.0, 0.0);
                grid0.Children.Add(image1);

                global::Xamarin.Forms.Label label1 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label1, 3);
                global::Xamarin.Forms.Grid.SetColumn(label1, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(label1, 2);
                label1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label1.Margin = new global::Xamarin.Forms.Thickness(28.0, 0.0, 0.0, 0.0);
                label1.TextColor = global::Xamarin.Forms.Color.White;
                // The start-time text is StartAndTime passed through "UTCTimeConverter"; all
                // formatting of the time happens in that converter. The label spans both middle
                // columns so long text is not cut at the column boundary.
                label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("StartAndTime", converter: FindConverter("UTCTimeConverter")));
                label1.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
                label1.FontSize = App.DefaultFontSize12;
                grid0.Children.Add(label1);

                // The player icon in row 4 has no visibility binding, so it is always shown,
                // unlike the clock icon above it.
                global::Xamarin.Forms.Image image2 = new global::Xamarin.Forms.Image();
                global::Xamarin.Forms.Grid.SetRow(image2, 4);
                global::Xamarin.Forms.Grid.SetColumn(image2, 1);
                image2.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_User1));
                image2.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image2.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image2.WidthRequest = 36.0;
                image2.HeightRequest = 36.0;
                image2.Margin = new global::Xamarin.Forms.Thickness(5.0, 0.0, -5.0, 0.0);
                grid0.Children.Add(image2);

                global::Xamarin.Forms.Label label2 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label2, 4);
                global::Xamarin.Forms.Grid.SetColumn(label2, 1);
                label2.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label2.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label2.TextColor = global::Xamarin.Forms.Color.White;
                // Players is bound with no converter, so the label shows the property's value as
                // given by the binding's default string conversion.
                label2.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Players"));
                label2.FontSize = App.DefaultFontSize12;
                label2.Margin = new global::Xamarin.Forms.Thickness(28.0, 2.0, 0.0, 0.0);
                grid0.Children.Add(label2);

                // The badge strip sits in row 5, column 1 only, with no column span, so it is laid
                // out within that single star column. Because StackLayout leaves out invisible
                // children when laying out, hidden badges take no space and the visible ones close
                // up from the left with 3 units between them.
                global::Xamarin.Forms.StackLayout stackLayout0 = new global::Xamarin.Forms.StackLayout();
                stackLayout0.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
                global::Xamarin.Forms.Grid.SetRow(stackLayout0, 5);
                global::Xamarin.Forms.Grid.SetColumn(stackLayout0, 1);
                stackLayout0.Margin = new global::Xamarin.Forms.Thickness(5.0, 0.0, 0.0, 2.0);
                stackLayout0.Spacing = 3.0;
                stackLayout0.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;

                global::Xamarin.Forms.Image image3 = new global::Xamarin.Forms.Image();
                // This badge's visibility is bound to IsSTT directly, with no converter. The clock
                // icon and start-time label read the same property through "StartTimeVisibility",
                // so the two can differ, and changing one binding does not change the other.
                image3.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_SNG));
                image3.WidthRequest = 130.0;
                image3.HeightRequest = 43.0;
                image3.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image3.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsSTT"));
                stackLayout0.Children.Add(image3);

                global::Xamarin.Forms.Image image4 = new global::Xamarin.Forms.Image();
                // The game-type image takes its source from ShowGameType on the card's data and
                // has no visibility binding, so it is always part of the strip. It is the only
                // badge whose picture varies per card.
                image4.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding("ShowGameType"));
                image4.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image4.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image4.WidthRequest = 130.0;
                image4.HeightRequest = 43.0;
                stackLayout0.Children.Add(image4);

                global::Xamarin.Forms.Image image5 = new global::Xamarin.Forms.Image();
                image5.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_TourneyR));
                // ReBuys is turned into a visibility value by the "AssignRImage" converter. The
                // add-on badge below uses the same converter on AddOns, so both follow whatever
                // rule that converter applies to their values.
                image5.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ReBuys", converter: FindConverter("AssignRImage")));
                image5.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image5.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image5.WidthRequest = 36.0;
                image5.HeightRequest = 36.0;
                stackLayout0.Children.Add(image5);

                global::Xamarin.Forms.Image image6 = new global::Xamarin.Forms.Image();
                image6.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_TourneyA));
                image6.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("AddOns", converter: FindConverter("AssignRImage")));
                image6.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image6.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image6.WidthRequest = 36.0;
                image6.HeightRequest = 36.0;
                stackLayout0.Children.Add(image6);

                // The remaining badges share one pattern: a shared image from AnimationCLS as the
                // source, and visibility bound directly to one flag each, here IsFast, then
                // IsTourbo, IsPassword, IsReEntry, IsLateReg, IsBounty and IsDoubleUp. Their order
                // of addition sets their left-to-right order in the strip.
                global::Xamarin.Forms.Image image7 = new global::Xamarin.Forms.Image();
                image7.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_Fast));
                image7.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsFast"));
                image7.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image7.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image7.WidthRequest = 36.0;
                image7.HeightRequest = 36.0;
                stackLayout0.Children.Add(image7);

                global::Xamarin.Forms.Image image8 = new global::Xamarin.Forms.Image();
                image8.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_Turbo));
                image8.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsTourbo"));
                image8.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image8.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image8.WidthRequest = 36.0;
                image8.HeightRequest = 36.0;
                stackLayout0.Children.Add(image8);

                global::Xamarin.Forms.Image image9 = new global::Xamarin.Forms.Image();
                image9.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_Private));
                image9.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsPassword"));
                image9.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image9.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image9.WidthRequest = 36.0;
                image9.HeightRequest = 36.0;
                stackLayout0.Children.Add(image9);

                global::Xamarin.Forms.Image image10 = new global::Xamarin.Forms.Image();
                image10.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_Reentry));
                image10.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsReEntry"));
                image10.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image10.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image10.WidthRequest = 36.0;
                image10.HeightRequest = 36.0;
                stackLayout0.Children.Add(image10);

                global::Xamarin.Forms.Image image11 = new global::Xamarin.Forms.Image();
                image11.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_LateReg));
                image11.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsLateReg"));
                image11.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image11.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image11.WidthRequest = 36.0;
                image11.HeightRequest = 36.0;
                stackLayout0.Children.Add(image11);

                global::Xamarin.Forms.Image image12 = new global::Xamarin.Forms.Image();
                image12.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_Bounty));
                image12.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsBounty"));
                image12.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image12.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image12.WidthRequest = 36.0;
                image12.HeightRequest = 36.0;
                stackLayout0.Children.Add(image12);

                global::Xamarin.Forms.Image image13 = new global::Xamarin.Forms.Image();
                image13.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::OBDAVEL.UtilityClasses.AnimationCLS.Image_DoubleUp));
                image13.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsDoubleUp"));
                image13.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                image13.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image13.WidthRequest = 36.0;
                image13.HeightRequest = 36.0;
                stackLayout0.Children.Add(image13);
                // The strip is added to the Grid only after all its badges have been added to it.
                // Its Grid row and column were set earlier, at creation.
                grid0.Children.Add(stackLayout0);

                // The status line uses row 6 across both middle columns. The negative top margin
                // of 5 pulls the text up toward the badge row, and the bottom margin of 5 keeps it
                // off the card's lower edge.
                global::Xamarin.Forms.Label label3 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label3, 6);
                global::Xamarin.Forms.Grid.SetColumn(label3, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(label3, 2);
                // Status is shown as given, with no converter and a fixed white color.
                label3.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Status"));
                label3.TextColor = global::Xamarin.Forms.Color.White;
                label3.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Start;
                label3.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Start;
                label3.FontSize = App.DefaultFontSize14;
                label3.Margin = new global::Xamarin.Forms.Thickness(7.0, -5.0, 0.0, 5.0);
                grid0.Children.Add(label3);
                // The caller receives a Grid with no BindingContext set. Until one is assigned,
                // every data binding above stays unresolved, while the "." bindings with explicit
                // sources already show their images.
                return grid0;
            }

            /// <summary>
            /// Resolves a converter by resource key. It searches each entry of parentValues in
            /// order, using the entry itself if it is a ResourceDictionary or its Resources if it
            /// is a VisualElement, then falls back to Application.Current's resources. For example,
            /// with parentValues holding a page that lacks "TourneyNameColor" and then an element
            /// that has it, the element's converter is returned.
            /// </summary>
            private global::Xamarin.Forms.IValueConverter FindConverter(string key) {
                object value;
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        global::Xamarin.Forms.ResourceDictionary resources = parent as global::Xamarin.Forms.ResourceDictionary;
                        if (resources == null) {
                            global::Xamarin.Forms.VisualElement element = parent as global::Xamarin.Forms.VisualElement;
                            if (element != null) {
                                resources = element.Resources;
                            }
                        }
                        // The first scope containing the key ends the search. If the stored value
                        // is not an IValueConverter, the method returns null instead of trying
                        // later scopes, and a Binding given a null converter passes the property
                        // value through unchanged.
                        if (resources != null && resources.TryGetValue(key, out value)) {
                            return value as global::Xamarin.Forms.IValueConverter;
                        }
                    }
                }
                // Application.Current and its Resources are both checked for null, so if no
                // application is running, a key not found in parentValues goes straight to the
                // exception.
                global::Xamarin.Forms.Application application = global::Xamarin.Forms.Application.Current;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out value)) {
                    return value as global::Xamarin.Forms.IValueConverter;
                }
                // Reaching here means no scope held the key. The message includes the key, which
                // identifies which binding in LoadDataTemplate failed.
                throw new global::System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
