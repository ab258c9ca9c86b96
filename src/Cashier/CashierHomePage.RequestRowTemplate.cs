/*
 * Builds, in code, the list cell for one request row: a single 130-high row split into five
 * proportional columns. Four white, centred labels are bound to Date, Solana, Chips and Status on
 * the row's binding context, and a cancel icon's tap calls the page's OnCancelRequest. The Date
 * label's converter is looked up by key through FindResource, which searches the parentValues
 * elements before the application resources. Both parentValues and root are set from outside, and
 * root must be non-null before LoadDataTemplate runs, because the tap handler is bound to it while
 * the row is built.
 */
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;

namespace OBDAVEL.Views.Cashier
{
	public partial class CashierHomePage : global::Xamarin.Forms.ContentPage
	{
		private sealed partial class RequestRowTemplate
		{
			internal object LoadDataTemplate()
			{
				var grid = new Grid
				{
					ColumnSpacing = 0d,
					RowSpacing = 0d,
					Padding = new Thickness(0d)
				};
				// Star widths 22, 22, 22, 20 and 14 add up to 100, so each column gets that share
				// of the row; in a 400-wide row the cancel column is 56 wide.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14, GridUnitType.Star) });

				var row = new RowDefinition();
				// The string "130" goes through the grid-length converter, so the row gets an
				// absolute height of 130 rather than a star or auto height.
				row.SetValue(BiDi.RowHeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("130"));
				grid.RowDefinitions.Add(row);

				var lblDate = new Label
				{
					FontSize = App.DefaultFontSize12,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.White
				};
				Grid.SetRow(lblDate, 0);
				Grid.SetColumn(lblDate, 0);
				// If no resource has this key, the as-cast yields null and the binding runs
				// without a converter.
				lblDate.SetBinding(Label.TextProperty, new Binding("Date", converter: FindResource("dateTimeToDateConverter") as IValueConverter));
				grid.Children.Add(lblDate);

				var lblSolana = new Label
				{
					FontSize = App.DefaultFontSize12,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.White
				};
				Grid.SetRow(lblSolana, 0);
				Grid.SetColumn(lblSolana, 1);
				lblSolana.SetBinding(Label.TextProperty, new Binding("Solana"));
				grid.Children.Add(lblSolana);

				var lblChips = new Label
				{
					FontSize = App.DefaultFontSize12,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.White
				};
				Grid.SetRow(lblChips, 0);
				Grid.SetColumn(lblChips, 2);
				lblChips.SetBinding(Label.TextProperty, new Binding("Chips"));
				grid.Children.Add(lblChips);

				var lblStatus = new Label
				{
					FontSize = App.DefaultFontSize12,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.White
				};
				Grid.SetRow(lblStatus, 0);
				Grid.SetColumn(lblStatus, 3);
				lblStatus.SetBinding(Label.TextProperty, new Binding("Status"));
				grid.Children.Add(lblStatus);

				var imgCancelRequest = new Image
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("Icon_CancelPendingReq.png")
				};
				Grid.SetRow(imgCancelRequest, 0);
				Grid.SetColumn(imgCancelRequest, 4);
				imgCancelRequest.SetValue(BiDi.WidthProperty, 50d);
				imgCancelRequest.SetValue(BiDi.HeightProperty, 50d);
				var tapGesture = new TapGestureRecognizer();
				// Every row's icon reports taps to the same owning page's method, and a null root
				// makes this line throw.
				tapGesture.Tapped += root.OnCancelRequest;
				imgCancelRequest.GestureRecognizers.Add(tapGesture);
				grid.Children.Add(imgCancelRequest);

				return new ViewCell { View = grid };
			}

			private object FindResource(string key)
			{
				// Elements are searched in parentValues order, and the first one holding the key
				// wins; entries that are not VisualElements are skipped.
				if (parentValues != null)
				{
					foreach (var value in parentValues)
					{
						if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
							return resource;
					}
				}
				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
					return appResource;
				// A key found nowhere gives null rather than an exception.
				return null;
			}

			internal object[] parentValues;
			internal CashierHomePage root;

			public RequestRowTemplate()
			{
			}
		}
	}
}
