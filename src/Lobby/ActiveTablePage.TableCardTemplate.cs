/*
 * Builds in code the view tree for one card and binds each element to properties of the item the
 * card shows. LoadDataTemplate lays out a three-row, three-column Grid with a background image. It
 * then adds two overlapping groups of elements, one shown by IsTable and one by IsTourney, plus a
 * close box shown by IsWatcher. Converters for the bindings come from FindResource, which searches
 * parentValues and then the application resources. TabletOnMobile supplies margins that apply only
 * on tablets. The page field must be set before LoadDataTemplate runs, because the close box's tap
 * handler is read from it.
 */
using Xamarin.Forms;

namespace OBDAVEL.Views.Lobby
{
	public partial class ActiveTablePage : ContentPage, System.IDisposable
	{
		private sealed partial class ActiveTableCardTemplate
		{
			/// <summary>
			/// The page whose OnCloseTable the close box calls, and the elements whose resources
			/// FindResource looks in first.
			/// </summary>
			internal ActiveTablePage page;
			/// <summary>
			/// Elements searched in order by FindResource before the application resources. It may
			/// be null, in which case only the application resources are searched.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Creates a new Grid on each call and returns it as object. Nothing is cached, so
			/// every card gets its own elements and bindings, and all of them resolve against
			/// whatever BindingContext the card is later given.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// Rows are fixed at 140, 140 and 10 units, and RowSpacing 0 keeps them touching.
				// The columns share the width in a 15:45:40 ratio, so a 600-wide card gets columns
				// of 90, 270 and 240.
				Grid root = new Grid
				{
					RowSpacing = 0,
					RowDefinitions =
			{
				new RowDefinition
				{
					Height = new GridLength(140)
				},
				new RowDefinition
				{
					Height = new GridLength(140)
				},
				new RowDefinition
				{
					Height = new GridLength(10)
				},
			},
					ColumnDefinitions =
			{
				new ColumnDefinition
				{
					Width = new GridLength(15, GridUnitType.Star)
				},
				new ColumnDefinition
				{
					Width = new GridLength(45, GridUnitType.Star)
				},
				new ColumnDefinition
				{
					Width = new GridLength(40, GridUnitType.Star)
				}
			}
				};

				// Added first, so it is drawn beneath every later child. It spans rows 0 and 1 and
				// all three columns, covering the whole card except the 10-unit bottom row, and
				// its source comes from the item's ImageUrl.
				Image imgTableImage = new Image
				{
					WidthRequest = 492,
					HeightRequest = 270
				};
				Grid.SetRow(imgTableImage, 0);
				Grid.SetRowSpan(imgTableImage, 2);
				Grid.SetColumn(imgTableImage, 0);
				Grid.SetColumnSpan(imgTableImage, 3);
				imgTableImage.SetBinding(Image.SourceProperty, "ImageUrl");
				root.Children.Add(imgTableImage);

				// Added before lblActiveGameName, which sits in the same cell with the same
				// alignment, so the name is drawn over this backdrop.
				Image TableName_bg = new Image
				{
					Source = new FileImageSource { File = "TableName_bg.png" }
				};
				Grid.SetRow(TableName_bg, 0);
				Grid.SetColumn(TableName_bg, 0);
				Grid.SetColumnSpan(TableName_bg, 3);
				TableName_bg.HorizontalOptions = LayoutOptions.CenterAndExpand;
				TableName_bg.VerticalOptions = LayoutOptions.StartAndExpand;
				TableName_bg.WidthRequest = 264;
				TableName_bg.HeightRequest = 64;
				root.Children.Add(TableName_bg);

				// TailTruncation cuts a name that does not fit the 258-wide box with an ellipsis
				// instead of wrapping it. The padding applies only on iOS or Android tablets.
				Label lblActiveGameName = new Label
				{
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 258,
					HeightRequest = 64,
					LineBreakMode = LineBreakMode.TailTruncation,
					FontSize = App.DefaultFontSize13,
					TextColor = Color.Black,
					Padding = TabletOnMobile(new Thickness(20, 0, 20, 0))
				};
				lblActiveGameName.SetBinding(Label.TextProperty, "DisplayTableName");
				lblActiveGameName.SetBinding(Label.IsVisibleProperty, "IsTable");
				Grid.SetRow(lblActiveGameName, 0);
				Grid.SetColumn(lblActiveGameName, 0);
				Grid.SetColumnSpan(lblActiveGameName, 3);
				root.Children.Add(lblActiveGameName);

				// The blinds line is a fixed translated prefix span followed by a bound span.
				// TranslationY moves it 20 units down after layout without changing the space the
				// Grid gives it.
				Label lblActiveGameStatus = new Label
				{
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HeightRequest = 45,
					WidthRequest = 277,
					TextColor = Color.White,
					FontSize = App.DefaultFontSize10,
					Margin = TabletOnMobile(new Thickness(21, 0, 0, 3)),
					TranslationY = 20
				};
				Grid.SetRow(lblActiveGameStatus, 0);
				Grid.SetColumn(lblActiveGameStatus, 1);
				Grid.SetColumnSpan(lblActiveGameStatus, 2);
				lblActiveGameStatus.SetBinding(Label.IsVisibleProperty, "IsTable");
				var translateExtension1 = new LanguageHelpers.TranslateExtension();
				translateExtension1.Text = "lblbtnBlinds";
				var span1 = new Span();
				// ProvideValue is called once with no service provider, so this span holds a plain
				// string fixed when the card is built. Only the second span is bound.
				span1.Text = (string)translateExtension1.ProvideValue(null);
				var formattedString1 = new FormattedString();
				formattedString1.Spans.Add(span1);
				var span2 = new Span();
				// The Blinds value goes through the converter first, and the result is placed into
				// the format, so the span reads " : " followed by the converted value. If the key
				// is not found, FindResource returns null and the binding runs with no converter.
				span2.SetBinding(Span.TextProperty, new Binding("Blinds", converter: (IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: " : {0}"));
				formattedString1.Spans.Add(span2);
				lblActiveGameStatus.FormattedText = formattedString1;
				root.Children.Add(lblActiveGameStatus);

				// Same two-span pattern as the blinds line, with the lblBuyIn prefix and the
				// MinMax value. EndAndExpand places it lower in the same cell.
				Label lblTotalPlayers = new Label
				{
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.EndAndExpand,
					HeightRequest = 45,
					WidthRequest = 277,
					TextColor = new Color(1, 0.9411764740943909, 0, 1),
					FontSize = App.DefaultFontSize10,
					Margin = TabletOnMobile(new Thickness(21, 3, 0, 0)),
					TranslationY = 15
				};
				Grid.SetRow(lblTotalPlayers, 0);
				Grid.SetColumn(lblTotalPlayers, 1);
				Grid.SetColumnSpan(lblTotalPlayers, 2);
				lblTotalPlayers.SetBinding(Label.IsVisibleProperty, "IsTable");
				var translateExtension2 = new LanguageHelpers.TranslateExtension();
				translateExtension2.Text = "lblBuyIn";
				var span3 = new Span();
				span3.Text = (string)translateExtension2.ProvideValue(null);
				var formattedString2 = new FormattedString();
				formattedString2.Spans.Add(span3);
				var span4 = new Span();
				span4.SetBinding(Span.TextProperty, new Binding("MinMax", converter: (IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: ": {0}"));
				formattedString2.Spans.Add(span4);
				lblTotalPlayers.FormattedText = formattedString2;
				root.Children.Add(lblTotalPlayers);

				// Backdrop of the player-count badge. The icon and the count that follow sit on
				// top of it because they are added after it; their offsets of 25 and 55 place them
				// across it from left to right.
				Image imgStatusTransparent = new Image
				{
					Source = new FileImageSource { File = "player_count_bg.png" }
				};
				Grid.SetRow(imgStatusTransparent, 1);
				Grid.SetColumn(imgStatusTransparent, 1);
				Grid.SetColumnSpan(imgStatusTransparent, 2);
				imgStatusTransparent.WidthRequest = 115;
				imgStatusTransparent.HeightRequest = 34;
				imgStatusTransparent.HorizontalOptions = LayoutOptions.StartAndExpand;
				imgStatusTransparent.VerticalOptions = LayoutOptions.StartAndExpand;
				imgStatusTransparent.TranslationX = 15;
				imgStatusTransparent.TranslationY = 20;
				imgStatusTransparent.SetBinding(Image.IsVisibleProperty, "IsTable");
				imgStatusTransparent.Margin = TabletOnMobile(new Thickness(20, 3, 0, 0));
				root.Children.Add(imgStatusTransparent);

				Image imgTotalPlayers = new Image();
				Grid.SetRow(imgTotalPlayers, 1);
				Grid.SetColumn(imgTotalPlayers, 1);
				Grid.SetColumnSpan(imgTotalPlayers, 2);
				imgTotalPlayers.HorizontalOptions = LayoutOptions.StartAndExpand;
				imgTotalPlayers.VerticalOptions = LayoutOptions.StartAndExpand;
				imgTotalPlayers.WidthRequest = 18;
				imgTotalPlayers.HeightRequest = 22;
				imgTotalPlayers.TranslationX = 25;
				imgTotalPlayers.TranslationY = 25;
				// The "." path binds to the source object itself rather than to the card's
				// BindingContext. The icon is therefore the same on every card and does not follow
				// the item.
				imgTotalPlayers.SetBinding(Image.SourceProperty, new Binding(".", source: UtilityClasses.AnimationCLS.Image_User1));
				imgTotalPlayers.SetBinding(Image.IsVisibleProperty, "IsTable");
				imgTotalPlayers.Margin = TabletOnMobile(new Thickness(23, 3, 0, 0));
				root.Children.Add(imgTotalPlayers);

				// No column span is set, so this label occupies column 1 alone. TranslationX 55
				// shifts it to the right of the user icon, which is offset by 25.
				Label lblCurrentPlayers = new Label
				{
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					TextColor = new Color(0.3803921639919281, 1, 0, 1),
					FontSize = App.DefaultFontSize10,
					HeightRequest = 34,
					WidthRequest = 115,
					TranslationX = 55,
					TranslationY = 20,
					Margin = TabletOnMobile(new Thickness(22, 3, 0, 0))
				};
				Grid.SetRow(lblCurrentPlayers, 1);
				Grid.SetColumn(lblCurrentPlayers, 1);
				lblCurrentPlayers.SetBinding(Label.TextProperty, "TotalPlayers");
				lblCurrentPlayers.SetBinding(Label.IsVisibleProperty, "IsTable");
				root.Children.Add(lblCurrentPlayers);

				Image imgActiveGame = new Image();
				Grid.SetRow(imgActiveGame, 0);
				Grid.SetRowSpan(imgActiveGame, 2);
				Grid.SetColumn(imgActiveGame, 1);
				Grid.SetColumnSpan(imgActiveGame, 2);
				// GameID goes through the converter with the parameter "GV" to pick the image.
				// EndAndExpand plus TranslationX 15 push the image to the right edge, slightly
				// past the end of the column.
				imgActiveGame.SetBinding(Image.SourceProperty, new Binding("GameID", converter: (IValueConverter)FindResource("GameIDToGameTypeIconConverter"), converterParameter: "GV"));
				imgActiveGame.HorizontalOptions = LayoutOptions.EndAndExpand;
				imgActiveGame.VerticalOptions = LayoutOptions.Center;
				imgActiveGame.Margin = new Thickness(0, 3, 0, -3);
				imgActiveGame.WidthRequest = 206;
				imgActiveGame.HeightRequest = 180;
				imgActiveGame.TranslationX = 15;
				imgActiveGame.SetBinding(Image.IsVisibleProperty, "IsTable");
				root.Children.Add(imgActiveGame);

				// Tournament counterpart of lblActiveGameName, in the same cell. It binds
				// DisplayTournamentName, is shown by IsTourney, uses white text instead of black
				// and has no backdrop image.
				Label lblActiveGameName2 = new Label
				{
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 258,
					HeightRequest = 64,
					LineBreakMode = LineBreakMode.TailTruncation,
					FontSize = App.DefaultFontSize13,
					TextColor = Color.White,
					Padding = TabletOnMobile(new Thickness(20, 0, 20, 0))
				};
				Grid.SetRow(lblActiveGameName2, 0);
				Grid.SetColumn(lblActiveGameName2, 0);
				Grid.SetColumnSpan(lblActiveGameName2, 3);
				lblActiveGameName2.SetBinding(Label.TextProperty, "DisplayTournamentName");
				lblActiveGameName2.SetBinding(Label.IsVisibleProperty, "IsTourney");
				root.Children.Add(lblActiveGameName2);

				// Translucent rounded strip behind the clock and the level time. The right margin
				// of 30 narrows the area it is centered in, so it sits 15 units left of the centre
				// of columns 1 and 2.
				RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView rbox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
				{
					Margin = new Thickness(0, 0, 30, 0),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					BackgroundColor = new Color(0.11372549086809158, 0.11372549086809158, 0.11372549086809158, 1),
					Opacity = 0.3,
					HeightRequest = 40,
					WidthRequest = 220,
					CornerRadius = 10
				};
				Grid.SetRow(rbox, 1);
				Grid.SetColumn(rbox, 1);
				Grid.SetColumnSpan(rbox, 2);
				rbox.SetBinding(Image.IsVisibleProperty, "IsTourney");
				root.Children.Add(rbox);

				Image imgActiveClocktt = new Image
				{
					Source = new FileImageSource { File = "IconClock" }
				};
				Grid.SetRow(imgActiveClocktt, 1);
				Grid.SetColumn(imgActiveClocktt, 1);
				imgActiveClocktt.HorizontalOptions = LayoutOptions.Center;
				imgActiveClocktt.VerticalOptions = LayoutOptions.Start;
				imgActiveClocktt.HeightRequest = 40;
				imgActiveClocktt.WidthRequest = 40;
				imgActiveClocktt.SetBinding(Image.IsVisibleProperty, "IsTourney");
				root.Children.Add(imgActiveClocktt);

				Label lblActiveGameStatustt = new Label
				{
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Start,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Start,
					Margin = new Thickness(20, 0, 0, 0),
					TextColor = Color.White,
					FontSize = App.DefaultFontSize10,
					TranslationX=50
				};
				Grid.SetRow(lblActiveGameStatustt, 1);
				Grid.SetColumn(lblActiveGameStatustt, 1);
				lblActiveGameStatustt.SetBinding(Label.IsVisibleProperty, "IsTourney");
				// The format appends a unit, so a LevelTime of 15 shows as "15 min".
				lblActiveGameStatustt.SetBinding(Label.TextProperty, new Binding("LevelTime", stringFormat: "{0} min"));
				root.Children.Add(lblActiveGameStatustt);

				Image imgShowGameTypett = new Image();
				Grid.SetRow(imgShowGameTypett, 1);
				Grid.SetColumn(imgShowGameTypett, 0);
				Grid.SetColumnSpan(imgShowGameTypett, 3);
				imgShowGameTypett.SetBinding(Image.SourceProperty, "ShowGameType");
				imgShowGameTypett.HorizontalOptions = LayoutOptions.CenterAndExpand;
				imgShowGameTypett.VerticalOptions = LayoutOptions.Center;
				imgShowGameTypett.Margin = new Thickness(0, 3, 0, -3.5);
				imgShowGameTypett.WidthRequest = 130;
				imgShowGameTypett.HeightRequest = 43;
				imgShowGameTypett.SetBinding(Image.IsVisibleProperty, "IsTourney");
				root.Children.Add(imgShowGameTypett);

				// No alignment options or row span are set, so the label fills row 0 and
				// VerticalTextAlignment End puts its text at the bottom of that row. The converter
				// turns ShowStartDateTime into the displayed text.
				Label lblStartDateTime = new Label
				{
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.End,
					TextColor = Color.White,
					FontSize = App.DefaultFontSize10
				};
				Grid.SetRow(lblStartDateTime, 0);
				Grid.SetColumn(lblStartDateTime, 0);
				Grid.SetColumnSpan(lblStartDateTime, 3);
				lblStartDateTime.SetBinding(Label.TextProperty, new Binding("ShowStartDateTime", converter: (IValueConverter)FindResource("LocalDateTimeConverter")));
				lblStartDateTime.FontSize = App.DefaultFontSize10;
				lblStartDateTime.SetBinding(Label.IsVisibleProperty, "IsTourney");
				lblStartDateTime.Margin = TabletOnMobile(new Thickness(10, 0, 0, 0));
				root.Children.Add(lblStartDateTime);

				// This is only the X graphic and has no gesture recognizer of its own. Taps are
				// taken by the box added after it.
				Image imgCloseWatchertt = new Image
				{
					Source = new FileImageSource { File = "Close_watcher" }
				};
				Grid.SetRow(imgCloseWatchertt, 0);
				Grid.SetColumn(imgCloseWatchertt, 0);
				Grid.SetColumnSpan(imgCloseWatchertt, 3);
				imgCloseWatchertt.HeightRequest = 40;
				imgCloseWatchertt.WidthRequest = 40;
				imgCloseWatchertt.SetBinding(Image.IsVisibleProperty, "IsWatcher");
				imgCloseWatchertt.HorizontalOptions = LayoutOptions.End;
				imgCloseWatchertt.VerticalOptions = LayoutOptions.Start;
				imgCloseWatchertt.TranslationY = 5;
				imgCloseWatchertt.TranslationX = -30;
				root.Children.Add(imgCloseWatchertt);

				// Invisible hit area over the close X. It uses the same End/Start alignment and
				// the same 5 and -30 offsets, but measures 50 by 50 against the image's 40 by 40.
				// Because it is added last, it lies above every other child and receives the tap.
				BoxView imgShowt = new BoxView();
				Grid.SetRow(imgShowt, 0);
				Grid.SetColumn(imgShowt, 0);
				Grid.SetColumnSpan(imgShowt, 3);
				imgShowt.HeightRequest = 50;
				imgShowt.WidthRequest = 50;
				imgShowt.BackgroundColor = Color.Transparent;
				imgShowt.HorizontalOptions = LayoutOptions.End;
				imgShowt.VerticalOptions = LayoutOptions.Start;
				imgShowt.TranslationY = 5;
				imgShowt.TranslationX = -30;
				imgShowt.StyleId = "imgShowt";
				// Like the X it covers, the box is there only on a watched table's card.
				imgShowt.SetBinding(BoxView.IsVisibleProperty, "IsWatcher");
				TapGestureRecognizer tappedEventt = new TapGestureRecognizer();
				// The tap handler is wired to this.page, the enclosing page's field; the local Grid
				// named root declared above is the card itself and has no OnCloseTable.
				tappedEventt.Tapped += this.page.OnCloseTable;
				imgShowt.GestureRecognizers.Add(tappedEventt);
				root.Children.Add(imgShowt);


				// The Grid is handed back as the root view of the card.
				return root;
			}

			/// <summary>
			/// Looks up a resource by key, first in each element of parentValues in order, then in
			/// the application resources. The first match wins. Values that are not visual elements
			/// (the DataTemplate) are skipped.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						// An element whose Resources is null is passed over, so TryGetValue is
						// never called on a missing dictionary.
						if (parent is VisualElement element
							&& element.Resources != null
							&& element.Resources.TryGetValue(key, out var value))
						{
							return value;
						}
					}
				}
				// Application.Current is null when no Application exists, and then the app-level
				// lookup is skipped.
				if (Application.Current != null && Application.Current.Resources != null
					&& Application.Current.Resources.TryGetValue(key, out var appValue))
				{
					return appValue;
				}
				// Reached when no dictionary holds the key. The casts at the call sites turn this
				// null into a null converter rather than throwing.
				return null;
			}

			/// <summary>
			/// Returns the given thickness only when running on iOS or Android with the Tablet
			/// idiom. On a phone or any other platform it returns a zero thickness, so
			/// Thickness(21, 0, 0, 3) becomes 0 on an Android phone.
			/// </summary>
			private static Thickness TabletOnMobile(Thickness tablet)
			{
				bool isMobile = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android;
				return isMobile && Device.Idiom == TargetIdiom.Tablet ? tablet : default(Thickness);
			}
		}
	}
}
