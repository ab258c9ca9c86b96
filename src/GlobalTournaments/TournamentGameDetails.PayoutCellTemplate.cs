/*
 * Builds, in code, the row cell for a tournament payout list: a dark six-column grid whose four
 * inner columns show rank, payout percentage, payout and ticket value, each bound to the row's
 * data context. LoadDataTemplate assembles the cell, CreateLabel places each label, and
 * FindResource looks up the currency converter, first in the parent elements and then in the
 * application. parentValues must be set before LoadDataTemplate runs, since FindResource
 * enumerates it.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OBDAVEL.NativeControls;

namespace OBDAVEL.Views.GlobalTournaments
{
	public partial class TournamentGameDetails : ContentPage, System.IDisposable
	{
		private sealed class PayoutCellTemplate
		{
			internal object[] parentValues;
			internal TournamentGameDetails root;

			internal object LoadDataTemplate()
			{
				var cell = new NativeViewCell();

				var grid = new Grid
				{
					ColumnSpacing = 0,
					RowSpacing = 0,
					BackgroundColor = Color.FromHex("#101119"),
					Padding = new Thickness(0)
				};
				grid.SetValue(BiDi.MarginProperty, new Thickness(8, 6));

				// The star weights sum to 100, so the two outer columns are 1% gutters with no
				// content and the data columns get 10%, 28%, 30% and 30% of the width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var rowDefinition = new RowDefinition();
				rowDefinition.SetValue(BiDi.RowHeightProperty, new GridLength(140));
				grid.RowDefinitions.Add(rowDefinition);

				var rankLabel = CreateLabel(1, TextAlignment.Center);
				rankLabel.SetBinding(Label.TextProperty, new Binding("Rnk"));
				grid.Children.Add(rankLabel);

				var percentageLabel = CreateLabel(2, TextAlignment.End);
				percentageLabel.SetBinding(Label.TextProperty, new Binding("PayoutPercentage"));
				grid.Children.Add(percentageLabel);

				var payoutLabel = CreateLabel(3, TextAlignment.End);
				// The payout and ticket bindings each call FindResource, so the search is repeated
				// for every label and every cell created.
				payoutLabel.SetBinding(Label.TextProperty, new Binding("Payout", converter: (IValueConverter)FindResource("CurrencyConverter")));
				grid.Children.Add(payoutLabel);

				var ticketLabel = CreateLabel(4, TextAlignment.Center);
				ticketLabel.SetBinding(Label.TextProperty, new Binding("TicketValue", converter: (IValueConverter)FindResource("CurrencyConverter")));
				grid.Children.Add(ticketLabel);

				cell.View = grid;
				return cell;
			}

			private static Label CreateLabel(int column, TextAlignment horizontalAlignment)
			{
				var label = new Label
				{
					TextColor = Color.White,
					FontSize = App.DefaultFontSize15,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = horizontalAlignment
				};
				Grid.SetRow(label, 0);
				Grid.SetColumn(label, column);
				return label;
			}

			private object FindResource(string key)
			{
				// Parents are searched in array order, so the first one that defines the key wins
				// over later parents and over application resources; parents with null Resources
				// are skipped.
				foreach (var element in parentValues.OfType<VisualElement>())
				{
					if (element.Resources != null && element.Resources.TryGetValue(key, out var value))
						return value;
				}

				var appResources = Application.Current?.Resources;
				if (appResources != null && appResources.TryGetValue(key, out var appValue))
					return appValue;

				// If no source has the key, template creation fails with a XAML parse error with
				// empty line info, rather than binding without a converter.
				throw new XamlParseException($"StaticResource not found for key {key}", new XmlLineInfo());
			}
		}
	}
}
