/*
 * Shows three font-size choices as checkmarks and keeps exactly one visible by setting its opacity
 * to 1 and the others to 0. When an item is tapped, its checkmark is shown and FontSizeCommand is
 * raised with "Small", "Medium" or "Large". FontSizeViewLoad sets the checkmarks from a stored
 * name and does not raise the event. Errors in either path go to the trace log instead of being
 * thrown.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;

namespace OBDAVEL.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FontSizeSlide : ContentView
    {
        #region ItemCommand
        /// <summary>
        /// Subscribers receive the chosen size name. If nothing is subscribed, a tap only updates
        /// the checkmarks.
        /// </summary>
        public event FontSizeCommandDelegate FontSizeCommand;
        #endregion

        #region Constractor
        public FontSizeSlide()
        {
            InitializeComponent();
        }
        #endregion

        #region UI Event

        /// <summary>
        /// Opacity is set on all three checkmarks, not just this one, so any earlier choice is
        /// hidden when this one is picked.
        /// </summary>
        private void OnItemSmallClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 1;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 0;

                // Call Custom Command Method
                FontSizeCommand?.Invoke("Small");
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemSmallClick " + error.Message.ToString());
            }

        }

        private void OnItemMediumClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 1;
                Chk_Large.Opacity = 0;

                // Call Custom Command Method
                FontSizeCommand?.Invoke("Medium");
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemMediumClick " + error.Message.ToString());
            }

        }


        private void OnItemLargeClick(object sender, EventArgs args)
        {

            try
            {
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 1;

                // Call Custom Command Method
                FontSizeCommand?.Invoke("Large");
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + error.Message.ToString());
            }

        }

        #endregion


        /// <summary>
        /// Only the exact, case-sensitive strings "Small", "Medium" and "Large" change the
        /// checkmarks. Any other value, null included, leaves them as they were. It raises no
        /// FontSizeCommand, so restoring a saved choice does not announce it again.
        /// </summary>
        public void FontSizeViewLoad(string StrName)
        {
            try
            {
                if(StrName == "Small")
                {
                    Chk_Small.Opacity = 1;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 0;
                }
                else if (StrName == "Medium")
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 1;
                    Chk_Large.Opacity = 0;
                }
                else if (StrName == "Large")
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 1;
                }
            }
            catch (Exception error)
            {
                // Failures here are logged under the same label as OnItemLargeClick.
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + error.Message.ToString());
            }

        }
    }
}
