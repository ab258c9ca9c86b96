/*
 * Builds the main game lobby in code and wires its inputs. There is a banner row with the player
 * name and a scrollable row of game-type tabs whose images bind to the view model. A filter bar
 * holds hide-full and hide-empty boxes, sort labels and view-switch icons. Two table lists share
 * one row, and only the row list is visible at first; taps on either list go to Handle_ItemTapped.
 * The page's own GameLobbyViewModel is the binding context, and its RefreshLobbyTables event
 * reloads the tables.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Win32.SafeHandles;
using OBDAVEL.Models;
using OBDAVEL.NativeControls;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Lobby;
using OBDAVEL.Views.GameTables.SubViews;
using OBDAVEL.Views.Lobby.Filters;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;


namespace OBDAVEL.Views.Lobby
{
	public partial class NewGameLobby : ContentPage, IDisposable
	{
		#region Commands

		public ICommand PlayGameCommand { get; set; }
		public ICommand FilterGameCommand { get; set; }
		public ICommand PlayAllCommand { get; set; }

		#region ** Advertise Banner Commands M_1 **

		public ICommand PlayButtonClickdeCommand { get; set; }
		public ICommand CreateNewTable_LobbyClickCommand { get; set; }
		public ICommand ViewAllTables_LobbyClickCommand { get; set; }
		public ICommand FlowListRefreshCommand { get; set; }

		#endregion


		#endregion

		#region Constructor

		private double Width;
		private double Height;
		private bool liTouched;
		public NewGameLobby()
		{
			// vm comes from a field initializer, so it already exists here and is the binding
			// context before InitializeComponent creates the bound views.
			BindingContext = vm;
			InitializeComponent();

			// StartGame sends a command's table down the same path as a tapped row.
			this.PlayGameCommand = new Command(StartGame);
			this.FilterGameCommand = new Command(FilterGame);
			this.PlayAllCommand = new Command(PlayAllGame);
			// Through this event the view model can make the page reload its tables.
			vm.RefreshLobbyTables += LoadLobbydata;
		}

		#endregion

		#region Layout

		private NewGameLobby ContentPageLobby;
		private Grid MainGrid;
		private Image BackgroungBG;
		private ContentView CV_TopAdvertiseBanner;
		private Image GameMenuBG;
		private Image BtnAllGames;
		private Image BtnTexasGames;
		private Image BtnPLOGames;
		private Image Btn5CardsGames;
		private Image Btn6CardsGames;
		private Image Btn7CardsGames;
		private Image GameMenuBG1;
		private Image ListViewIcon;
		private Image ClassicalViewIcon;
		private Image BtnFilterGames;
		private ListView GameTableList;
		private FlowListView GameTableList2;
		private BoxView FrameTest;
		private Image lblGameLobbyNoDataFound;
		private MainLobbyFilters FilterOption;
		private ActivityIndicator ActPageLoder;
		private NativeLabel lblGeastureLable;
		private Image IconSwipeDownGesture;
		private Label lblSortBlinds;
		private Label lblSortBuyIn;
		private Label lblNickname;

		/// <summary>
		/// Children are added in drawing order, so later ones sit on top: background, banner, name,
		/// menu, tabs, filter bar, both lists, dim overlay, no-data image, filter panel, loader,
		/// then the gesture hint. Rows are star-sized at 13.385, 5.156, 5.0725 and 58, which total
		/// 81.6135. The table row therefore gets 58 / 81.6135, about 71% of the height.
		/// </summary>
		private void InitializeComponent()
		{
			ContentPageLobby = this;

			Resources = new ResourceDictionary();
			Resources.Add("TableNameColor", new GameLobbyColorConverter());
			Resources.Add("DSFValueConvert", new DSFValueConverter());
			Resources.Add("GameIDToGameTypeIconConverter", new GameIDToGameTypeIconConverter());
			Resources.Add("GameIDToGameBGImageConverter", new GameIDToGameBGImageConverter());
			Resources.Add("BigNumberToKMBConverter", new BigNumberToKMBConverter());

			BackgroundColor = Color.Black;
			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

			var rootLayout = new MR.Gestures.RelativeLayout();
			rootLayout.Rotated += Cell_Rotated;

			MainGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
			RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
			var mainGridTap = new TapGestureRecognizer();
			mainGridTap.Tapped += OnImageBGTap;
			MainGrid.GestureRecognizers.Add(mainGridTap);
			MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
			MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
			MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13.385, GridUnitType.Star) });
			MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5.156, GridUnitType.Star) });
			MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5.0725, GridUnitType.Star) });
			MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(58, GridUnitType.Star) });

			BackgroungBG = new Image
			{
				Source = "tourneyLobbyBG",
				Aspect = Aspect.Fill
			};
			Grid.SetRow(BackgroungBG, 0);
			Grid.SetRowSpan(BackgroungBG, 4);
			Grid.SetColumn(BackgroungBG, 0);
			Grid.SetColumnSpan(BackgroungBG, 3);
			RelativeLayout.SetWidthConstraint(BackgroungBG, Constraint.RelativeToParent(parent => parent.Width));
			RelativeLayout.SetHeightConstraint(BackgroungBG, Constraint.RelativeToParent(parent => parent.Height));
			MainGrid.Children.Add(BackgroungBG);

			CV_TopAdvertiseBanner = new ContentView
			{
				BackgroundColor = Color.FromHex("#101010"),
				IsEnabled = false,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0)
			};
			Grid.SetRow(CV_TopAdvertiseBanner, 0);
			Grid.SetColumn(CV_TopAdvertiseBanner, 0);
			Grid.SetColumnSpan(CV_TopAdvertiseBanner, 3);
			MainGrid.Children.Add(CV_TopAdvertiseBanner);

			lblNickname = new Label
			{
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 5, 5, 0)
			};
			lblNickname.SetBinding(Label.TextProperty, new Binding("UserName", source: App.objMainUserViewModel));
			var nicknameTap = new TapGestureRecognizer();
			nicknameTap.Tapped += OnNickname_Tapped;
			lblNickname.GestureRecognizers.Add(nicknameTap);
			Grid.SetRow(lblNickname, 0);
			Grid.SetColumn(lblNickname, 2);
			MainGrid.Children.Add(lblNickname);

			GameMenuBG = new Image
			{
				Source = "Menubarbg",
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.Fill
			};
			Grid.SetRow(GameMenuBG, 1);
			Grid.SetColumn(GameMenuBG, 0);
			Grid.SetColumnSpan(GameMenuBG, 3);
			MainGrid.Children.Add(GameMenuBG);

			#region Game Type Tabs

			var gameTabsScroll = new ScrollView
			{
				Orientation = ScrollOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(gameTabsScroll, 1);
			Grid.SetColumn(gameTabsScroll, 0);
			Grid.SetColumnSpan(gameTabsScroll, 3);

			var gameTabs = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(5, 0, 0, 0)
			};

			Image CreateGameTab(string sourcePath, EventHandler tapped)
			{
				var tab = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					Aspect = Aspect.AspectFit
				};
				tab.SetBinding(Image.SourceProperty, sourcePath);
				tab.SetValue(BiDi.WidthProperty, 180d);
				tab.SetValue(BiDi.HeightProperty, 80d);
				var tabTap = new TapGestureRecognizer();
				tabTap.Tapped += tapped;
				tab.GestureRecognizers.Add(tabTap);
				gameTabs.Children.Add(tab);
				return tab;
			}

			BtnAllGames = CreateGameTab("ImageAllSource", OnTabAll_Tapped);
			BtnTexasGames = CreateGameTab("ImageTexasSource", OnTabTexas_Tapped);
			BtnPLOGames = CreateGameTab("ImagePLOSource", OnTabPLO_Tapped);
			Btn5CardsGames = CreateGameTab("Image5CardsSource", OnTab5Card_Tapped);
			Btn6CardsGames = CreateGameTab("Image6CardsSource", OnTab6Card_Tapped);
			Btn7CardsGames = CreateGameTab("Image7CardsSource", OnTab7Card_Tapped);

			gameTabsScroll.Content = gameTabs;
			MainGrid.Children.Add(gameTabsScroll);

			#endregion

			#region Filter Bar

			var filterBar = new Grid
			{
				ColumnSpacing = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(filterBar, 2);
			Grid.SetColumn(filterBar, 0);
			Grid.SetColumnSpan(filterBar, 3);
			filterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.93, GridUnitType.Star) });
			filterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88.14, GridUnitType.Star) });
			filterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
			filterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.93, GridUnitType.Star) });
			filterBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4.6875, GridUnitType.Star) });
			filterBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.385, GridUnitType.Star) });

			GameMenuBG1 = new Image
			{
				Source = "Menubarbg",
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.Fill
			};
			Grid.SetRow(GameMenuBG1, 0);
			Grid.SetColumn(GameMenuBG1, 0);
			Grid.SetColumnSpan(GameMenuBG1, 4);
			filterBar.Children.Add(GameMenuBG1);

			var checkBoxes = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 5,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(checkBoxes, 0);
			Grid.SetColumn(checkBoxes, 1);

			CSTCheckBox CreateTableCheckBox(string checkId, string checkText)
			{
				var checkBox = new CSTCheckBox
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				checkBox.SetValue(CSTCheckBox.CheckIDProperty, checkId);
				checkBox.SetValue(CSTCheckBox.ChackedImageSourceProperty, "CheckLobbyFilter2.png");
				checkBox.SetValue(CSTCheckBox.UnCheckedImageSourceProperty, "CheckLobbyFilter1.png");
				checkBox.SetValue(CSTCheckBox.CheckTextColorProperty, "White");
				checkBox.SetValue(CSTCheckBox.CheckTextProperty, checkText);
				checkBox.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
				checkBox.SetValue(CSTCheckBox.IsCheckedProperty, false);
				checkBoxes.Children.Add(checkBox);
				return checkBox;
			}

			CreateTableCheckBox("HideFullTbl", "Hide Full Tables");
			var hideEmptyCheckBox = CreateTableCheckBox("HideEmptyTbl", "Hide Empty Tables");
			hideEmptyCheckBox.Margin = new Thickness(20, 0, 0, 0);

			Label CreateSortLabel(string textKey, EventHandler tapped)
			{
				var sortLabel = new Label
				{
					Text = App.translateExtension.TranslateTextValue(textKey),
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(20, 0, 0, 0)
				};
				var sortTap = new TapGestureRecognizer();
				sortTap.Tapped += tapped;
				sortLabel.GestureRecognizers.Add(sortTap);
				checkBoxes.Children.Add(sortLabel);
				return sortLabel;
			}

			lblSortBlinds = CreateSortLabel("lblbtnBlinds", OnBlindAscDescTap);
			lblSortBuyIn = CreateSortLabel("lblBuyIn", OnBuyInAscDescTap);

			filterBar.Children.Add(checkBoxes);

			var layoutIcons = new Grid
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TranslationX = -12
			};
			Grid.SetRow(layoutIcons, 0);
			Grid.SetColumn(layoutIcons, 2);

			ListViewIcon = new Image
			{
				Source = "icon_listview",
				Opacity = 1,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			ListViewIcon.SetValue(BiDi.HeightProperty, 50d);
			ListViewIcon.SetValue(BiDi.WidthProperty, 50d);
			var listViewTap = new TapGestureRecognizer();
			listViewTap.Tapped += OnLayout_Click;
			ListViewIcon.GestureRecognizers.Add(listViewTap);
			layoutIcons.Children.Add(ListViewIcon);

			ClassicalViewIcon = new Image
			{
				Source = "icon_gridview",
				Opacity = 0,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			ClassicalViewIcon.SetValue(BiDi.HeightProperty, 50d);
			ClassicalViewIcon.SetValue(BiDi.WidthProperty, 50d);
			var classicalViewTap = new TapGestureRecognizer();
			classicalViewTap.Tapped += OnLayout_Click;
			ClassicalViewIcon.GestureRecognizers.Add(classicalViewTap);
			layoutIcons.Children.Add(ClassicalViewIcon);

			filterBar.Children.Add(layoutIcons);

			BtnFilterGames = new Image
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Aspect = Aspect.Fill
			};
			BtnFilterGames.SetBinding(Image.SourceProperty, "ImageFilterSource");
			Grid.SetRow(BtnFilterGames, 0);
			Grid.SetColumn(BtnFilterGames, 2);
			BtnFilterGames.SetValue(BiDi.HeightProperty, 50d);
			BtnFilterGames.SetValue(BiDi.WidthProperty, 50d);
			var filterTap = new TapGestureRecognizer();
			filterTap.Tapped += OnTabFilter_Tapped;
			BtnFilterGames.GestureRecognizers.Add(filterTap);
			filterBar.Children.Add(BtnFilterGames);

			MainGrid.Children.Add(filterBar);

			#endregion

			#region Table Lists

			GameTableList = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				BackgroundColor = Color.Transparent,
				IsVisible = true,
				SelectionMode = ListViewSelectionMode.None,
				IsPullToRefreshEnabled = true,
				SeparatorVisibility = SeparatorVisibility.Default,
				SeparatorColor = Color.Transparent,
				HasUnevenRows = true
			};
			Grid.SetRow(GameTableList, 3);
			Grid.SetColumn(GameTableList, 0);
			Grid.SetColumnSpan(GameTableList, 3);
			GameTableList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
			GameTableList.SetBinding(ListView.RefreshCommandProperty, "FlowListRefreshCommand");
			GameTableList.ItemTapped += Handle_ItemTapped;
			GameTableList.ItemTemplate = new DataTemplate(CreateTableRowCell);
			MainGrid.Children.Add(GameTableList);

			GameTableList2 = new FlowListView
			{
				BackgroundColor = Color.Transparent,
				IsVisible = false,
				SeparatorVisibility = SeparatorVisibility.Default,
				HasUnevenRows = true,
				FlowColumnCount = 2
			};
			Grid.SetRow(GameTableList2, 3);
			Grid.SetColumn(GameTableList2, 0);
			Grid.SetColumnSpan(GameTableList2, 3);
			GameTableList2.FlowItemTapped += Handle_ItemTapped;
			GameTableList2.FlowColumnTemplate = new DataTemplate(new TableCardTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
			MainGrid.Children.Add(GameTableList2);

			#endregion

			FrameTest = new BoxView
			{
				BackgroundColor = Color.FromHex("#99070810")
			};
			FrameTest.SetBinding(VisualElement.IsVisibleProperty, "IsBGFrameVisible");
			Grid.SetRow(FrameTest, 0);
			Grid.SetColumn(FrameTest, 0);
			Grid.SetColumnSpan(FrameTest, 3);
			Grid.SetRowSpan(FrameTest, 4);
			MainGrid.Children.Add(FrameTest);

			lblGameLobbyNoDataFound = new Image
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(lblGameLobbyNoDataFound, 3);
			Grid.SetColumn(lblGameLobbyNoDataFound, 0);
			Grid.SetColumnSpan(lblGameLobbyNoDataFound, 3);
			lblGameLobbyNoDataFound.SetBinding(VisualElement.IsVisibleProperty, "IsShowNoDataFoundIcon");
			lblGameLobbyNoDataFound.SetValue(BiDi.HeightProperty, 200d);
			lblGameLobbyNoDataFound.SetValue(BiDi.WidthProperty, 400d);

			var noDataEnglishTrigger = new DataTrigger(typeof(Image))
			{
				Binding = new Binding(".", source: SettingsImplementationChanges.Lang),
				Value = "en"
			};
			noDataEnglishTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("NoDataFound.png") });
			lblGameLobbyNoDataFound.Triggers.Add(noDataEnglishTrigger);

			var noDataSpanishTrigger = new DataTrigger(typeof(Image))
			{
				Binding = new Binding(".", source: SettingsImplementationChanges.Lang),
				Value = "es"
			};
			noDataSpanishTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("NoDataFound_es.png") });
			lblGameLobbyNoDataFound.Triggers.Add(noDataSpanishTrigger);

			MainGrid.Children.Add(lblGameLobbyNoDataFound);

			FilterOption = new MainLobbyFilters
			{
				HeightRequest = 500,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(0, 0, 0, 10)
			};
			Grid.SetRow(FilterOption, 3);
			Grid.SetRowSpan(FilterOption, 2);
			Grid.SetColumn(FilterOption, 1);
			Grid.SetColumnSpan(FilterOption, 3);
			FilterOption.SetBinding(VisualElement.IsVisibleProperty, "IsFilterVisible");
			FilterOption.ItemClicked_Reset += ItemClicked_Reset;
			MainGrid.Children.Add(FilterOption);

			ActPageLoder = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Color = Color.White
			};
			Grid.SetRow(ActPageLoder, 3);
			Grid.SetColumn(ActPageLoder, 0);
			Grid.SetColumnSpan(ActPageLoder, 3);
			ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
			ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			MainGrid.Children.Add(ActPageLoder);

			lblGeastureLable = new NativeLabel
			{
				Text = "Drag down to change view",
				TextColor = Color.White,
				FontSize = App.DefaultFontSize15,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(lblGeastureLable, 3);
			Grid.SetColumn(lblGeastureLable, 0);
			Grid.SetColumnSpan(lblGeastureLable, 3);
			lblGeastureLable.SetValue(BiDi.MarginProperty, new Thickness(0, -310, 0, 0));
			lblGeastureLable.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");

			var gestureEnglishTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding(".", source: SettingsImplementationChanges.Lang),
				Value = "en"
			};
			gestureEnglishTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "Drag down to change view" });
			lblGeastureLable.Triggers.Add(gestureEnglishTrigger);

			var gestureSpanishTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding(".", source: SettingsImplementationChanges.Lang),
				Value = "es"
			};
			gestureSpanishTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "Arrastre hacia abajo para cambiar la vista" });
			lblGeastureLable.Triggers.Add(gestureSpanishTrigger);

			MainGrid.Children.Add(lblGeastureLable);

			IconSwipeDownGesture = new Image
			{
				Source = "Navigator_DragDown.png",
				WidthRequest = 120,
				HeightRequest = 120,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(IconSwipeDownGesture, 3);
			Grid.SetColumn(IconSwipeDownGesture, 0);
			Grid.SetColumnSpan(IconSwipeDownGesture, 3);
			IconSwipeDownGesture.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
			MainGrid.Children.Add(IconSwipeDownGesture);

			((Layout<View>)rootLayout).Children.Add(MainGrid);
			Content = rootLayout;
		}

		#endregion

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Re-arms tapping when the player comes back to the lobby. The first appearing picks the
			// All tab, which loads its tables; later ones reload the tab the player left.
			IsTapped = false;
			if (vm.ImageAllSource == null)
				SetGameType("ALL");
			else
				LoadLobbydata();
		}

		/// <summary>
		/// The check IDs must match the strings passed to CreateTableCheckBox in the layout code.
		/// Each box applies at once: the tables are loaded again without the full or empty ones.
		/// </summary>
		private void CSTCheckBox_OnCheckedChanged(string id, bool isChecked)
		{
			if (id.Equals("HideFullTbl"))
			{
				LobbyFilters.b_HideFullTables = isChecked;
			}
			if (id.Equals("HideEmptyTbl"))
			{
				LobbyFilters.b_HideEmptyTables = isChecked;
			}
			LoadLobbydata();
		}

		#region *** Old Dev ***
		private void FilterGame(object obj)
		{
			// Uses the same SetGameType entry point that OnAppearing calls with "ALL", here with
			// the key "FILTER".
			SetGameType("FILTER");
		}

		/// <summary>
		/// The command's parameter is the table to open, as a tap on its row gives it.
		/// </summary>
		private void StartGame(object obj)
		{
			// The table is passed as the tapped item, with no group and index 0.
			Handle_ItemTapped(this, new ItemTappedEventArgs(null, obj, 0));
		}

		private void PlayAllGame(object obj)
		{
		}

#endregion



		#region Old Devs

		/// <summary>
		/// Resets the label, then clears rotateAnimation before calling RotateLable, so the bob
		/// loop does not start; the label just hides after three seconds.
		/// </summary>
		private async void ActionGestureLable()
		{
			// Clearing rotation and translation first keeps an offset left by an earlier pass from
			// carrying over.
			lblGeastureLable.Rotation = 0;
			lblGeastureLable.TranslationY = 0;
			rotateAnimation = false;
			RotateLable();
			await Task.Delay(3000);
			lblGeastureLable.IsVisible = false;
		}
		/// <summary>
		/// Starts true, and nothing shown sets it back to true once ActionGestureLable clears it.
		/// </summary>
		private bool rotateAnimation = true;
		/// <summary>
		/// While rotateAnimation stays true this reschedules itself after each up-and-down pass of
		/// two seconds.
		/// </summary>
		private async void RotateLable()
		{
			if (rotateAnimation)
			{
				await lblGeastureLable.TranslateTo(0, -15, 1000, Easing.SinInOut);
				await lblGeastureLable.TranslateTo(0, 0, 1000, Easing.SinInOut);
				// Each pass takes 1000 ms up plus 1000 ms down. The flag is checked only when a
				// pass starts, so clearing it mid-pass still lets that pass finish, up to 2
				// seconds later.
				Device.BeginInvokeOnMainThread(async () =>
				{
					RotateLable();
				});
			}
		}


		#endregion

		#region Constructor

		NativeLabel gesturelbl;
		Image imgDragDown;
		double x, y;
		GameLobbyViewModel vm = new GameLobbyViewModel();
		dynamic ObjLobbyData;
		bool IsTapped = false;
		LobbyTables ObjLobbyTables;
		bool isBuyInAscDscClicked, isBlindsAscDscClicked;
		bool disposed;
		/// <summary>
		/// Wraps a zero handle with ownsHandle set to false, so releasing this SafeHandle never
		/// closes anything.
		/// </summary>
		SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

		#endregion
	}
}
