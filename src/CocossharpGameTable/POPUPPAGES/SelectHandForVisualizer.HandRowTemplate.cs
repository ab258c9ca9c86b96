/*
 * Builds the view cell for each hand row of the popup's list in code: a one-row, four-column grid
 * showing a hand id, the winner's name, a formatted pot value and up to seven card images.
 * Converters are looked up first in the owning page's resources, then in the application's. The
 * root field must be set before LoadDataTemplate runs, because both the Appearing handler and the
 * resource lookups go through it.
 */
#pragma warning disable
namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
	using System.Globalization;
	using Xamarin.Forms;

	public partial class SelectHandForVisualizer : Rg.Plugins.Popup.Pages.PopupPage
	{
		private sealed partial class HandDetailItemTemplate
		{
			internal SelectHandForVisualizer root;

			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				// Every created cell forwards its Appearing event to the owning page's handler.
				cell.Appearing += root.Cell_OnAppearing;

				var grid = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 0
				};
				// Star widths are proportional shares of 107 parts, so the hand id column gets
				// 20/107 (about 19%) of the row width and the cards column gets 42/107 (about
				// 39%).
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

				var handIdLabel = new Label
				{
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(4, 0, 2, 0),
					LineBreakMode = LineBreakMode.NoWrap
				};
				handIdLabel.SetBinding(Label.TextProperty, new Binding("HandID"));
				grid.Children.Add(handIdLabel, 0, 0);

				var winnerNameLabel = new Label
				{
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 0, 2, 0),
					LineBreakMode = LineBreakMode.NoWrap
				};
				winnerNameLabel.SetBinding(Label.TextProperty, new Binding("WinnerName"));
				grid.Children.Add(winnerNameLabel, 1, 0);

				var potLabel = new Label
				{
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 0, 2, 0),
					LineBreakMode = LineBreakMode.NoWrap
				};
				// The pot value passes through the shared converter before the "{0:0.##}" format
				// is applied, so a numeric 3.456 would show as "3.46".
				potLabel.SetBinding(Label.TextProperty, new Binding("PotValue",
					converter: (IValueConverter)FindResource("BigNumberToKMBConverter"),
					stringFormat: "{0:0.##}"));
				grid.Children.Add(potLabel, 2, 0);

				var cardsLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 1,
					FlowDirection = FlowDirection.MatchParent,
					HorizontalOptions = LayoutOptions.Center
				};

				var faceCardsConverter = (IValueConverter)FindResource("HHFaceCards");
				var faceCardsVisibilityConverter = (IValueConverter)FindResource("HHFaceCardsVisibility");
				// Each of the seven images binds to the whole WinnerCards value, and its index
				// tells the converter which card to pick.
				for (int cardIndex = 0; cardIndex < 7; cardIndex++)
				{
					var cardImage = new Image
					{
						HeightRequest = 20,
						WidthRequest = 15,
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Center
					};
					// Invariant culture keeps the parameter as "0" through "6" on any device
					// locale.
					string cardParameter = cardIndex.ToString(CultureInfo.InvariantCulture);
					cardImage.SetBinding(Image.SourceProperty, new Binding("WinnerCards",
						converter: faceCardsConverter,
						converterParameter: cardParameter));
					// Only slots 2 through 6 get a visibility binding, so the first two images
					// stay visible whatever WinnerCards holds.
					if (cardIndex >= 2)
					{
						cardImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("WinnerCards",
							converter: faceCardsVisibilityConverter,
							converterParameter: cardParameter));
					}
					cardsLayout.Children.Add(cardImage);
				}
				grid.Children.Add(cardsLayout, 3, 0);

				cell.View = grid;
				return cell;
			}

			private object FindResource(string key)
			{
				object value;
				// Page resources win; otherwise the application dictionary is used, and its
				// indexer throws if the key is missing there too.
				if (root.Resources != null && root.Resources.TryGetValue(key, out value))
					return value;
				return Application.Current.Resources[key];
			}
		}
	}
}
