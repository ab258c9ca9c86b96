/*
 * A Xamarin.Forms view lists the game entries held by ModCommon and passes each tapped entry to
 * subscribers of OnSelectGameType. The constructor binds the view to itself and starts
 * ShowGameList without awaiting it, so GameList may fill in only after construction finishes.
 * ItemSelected clears the selection at once, so taps reach callers only through ItemTapped and the
 * event.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;

namespace OBDAVEL.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTypeList : ContentView
    {
        /// <summary>
        /// Holds the last tapped cell so the next tap can reset its background.
        /// </summary>
        ViewCell lastCell;
        /// <summary>
        /// The default collection is one instance created here, used by any GameTypeList whose
        /// GameList was never set.
        /// </summary>
        public static readonly BindableProperty GameListProperty = BindableProperty.Create("GameList",
                                                                                       typeof(ObservableCollection<GameList>),
                                                                                       typeof(GameTypeList),
                                                                                       new ObservableCollection<GameList>(),
                                                                                       propertyChanged: OnGameListChanged);
        public ObservableCollection<GameList> GameList
        {
            get
            {
                return (ObservableCollection<GameList>)GetValue(GameListProperty);
            }
            set
            {
                SetValue(GameListProperty, value);
            }
        }
        public GameTypeList()
        {
            InitializeComponent();
            BindingContext = this;
            ShowGameList();
            // Resetting SelectedItem raises ItemSelected again with a null item. Both checks are
            // then null, so the handler stops instead of looping.
            ListGameType.ItemSelected += (sender, e) => { if (ListGameType.SelectedItem != null || e.SelectedItem!=null) ((ListView)sender).SelectedItem = null; };
        }

        private void ViewCell_Tapped(object sender, EventArgs e)
        {
            if (lastCell != null)
                lastCell.View.BackgroundColor = Color.Transparent;
            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                viewCell.View.BackgroundColor = Color.Transparent;
                lastCell = viewCell;
            }
        }

        /// <summary>
        /// To Show Gamelist AccorrgingTo Gametype
        /// </summary>
        public async Task ShowGameList()
        {
            try
            {
                // The list is fetched only while ModCommon has none cached; later calls reuse it.
                if (ModCommon.ObjGameTypeList == null)
                {
                    await ModCommon.GetGameList();
                }
                // A new collection is assigned so the bindable property notifies the bound
                // ListView. Any failure is logged, and GameList keeps its previous value.
                GameList = new ObservableCollection<GameList>(ModCommon.ObjGameTypeList.ObjGameListDetails);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowSettingList : " + ex.Message);
            }
        }

        private static void OnGameListChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
        public delegate void SelectedGameTypeDelegate(GameList gameList);
        public event SelectedGameTypeDelegate OnSelectGameType;


        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item is ignored, so subscribers never receive null.
                if (e.Item == null)
                    return;
                OnSelectGameType((GameList)e.Item);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

    }




}
