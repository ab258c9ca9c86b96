using System;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.GameTableVisualizer
{
    /// <summary>
    /// The hand replayer: the hand chosen in the hand replayer's search, its winner, pot and the
    /// winner's cards.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableHandVisualizer : ContentPage
    {
        /// <summary>
        /// Whether the search was opened from a game table (for that table's session).
        /// </summary>
        public bool VisualizerOpenFromTable;

        public GameTableHandVisualizer()
        {
            InitializeComponent();
        }

        public void VisualizerDetails(HandVisualizerDataList HandDetails)
        {
            BindingContext = HandDetails;
        }

        private async void OnBtnClose(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer-OnBtnClose " + ex.Message.ToString());
            }
        }
    }
}
