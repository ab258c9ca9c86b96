/*
 * Shows a post-flop option picker in which exactly one of six Chk_ elements is visible at a time,
 * with opacity 1 for the chosen option and 0 for the rest. Each click handler marks its own option
 * and then raises PostCommand with that option's label. UpdatePostflop marks an option from a
 * label without raising the event, so it can sync the view to an outside value without echoing it
 * back. Both paths use the same six label strings, so a label changed in one place must be changed
 * in the other.
 */
using OBDAVEL.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostFlopSlide : ContentView
    {
        /// <summary>
        /// Raised with the chosen label, such as "Min" or "% of Pot", and only from the click
        /// handlers. With no subscribers the null-conditional invoke does nothing.
        /// </summary>
        public event PostFlopCommandDelegate PostCommand;
        public PostFlopSlide()
        {
            // Creates the Chk_ elements from the XAML, so it must run before any handler or
            // UpdatePostflop touches them.
            InitializeComponent();
        }

        void OnItemDisableClick(object sender, EventArgs args)
        {
            // Any exception here, including one thrown by a PostCommand subscriber, is logged and
            // swallowed. Opacities set before the failure stay as they are.
            try
            {
                Chk_Disable.Opacity = 1;
                Chk_Min.Opacity = 0;
                Chk_1Pot.Opacity = 0;
                Chk_2Pot.Opacity = 0;
                Chk_3Pot.Opacity = 0;
                Chk_PerPot.Opacity = 0;
                // Raised after the opacities are set, so subscribers run with the new choice
                // already shown.
                PostCommand?.Invoke("Disable");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Menus-OnItemDisableClick " + Ex.Message.ToString());
            }
        }

        void OnItemMinClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Disable.Opacity = 0;
                Chk_Min.Opacity = 1;
                Chk_1Pot.Opacity = 0;
                Chk_2Pot.Opacity = 0;
                Chk_3Pot.Opacity = 0;
                Chk_PerPot.Opacity = 0;
                // The label sent here must equal the one UpdatePostflop checks, or syncing the
                // view back from this value would show nothing selected.
                PostCommand?.Invoke("Min");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Menus-OnItemMinClick " + Ex.Message.ToString());
            }
        }
        void OnItem1PotClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Disable.Opacity = 0;
                Chk_Min.Opacity = 0;
                Chk_1Pot.Opacity = 1;
                Chk_2Pot.Opacity = 0;
                Chk_3Pot.Opacity = 0;
                Chk_PerPot.Opacity = 0;
                // The 1Pot item sends "1/2 Pot". In the same way, 2Pot sends "2/3 Pot" and 3Pot
                // sends "3/4 Pot".
                PostCommand?.Invoke("1/2 Pot");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Menus-OnItem1PotClick " + Ex.Message.ToString());
            }
        }
        void OnItem2PotClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Disable.Opacity = 0;
                Chk_Min.Opacity = 0;
                Chk_1Pot.Opacity = 0;
                Chk_2Pot.Opacity = 1;
                Chk_3Pot.Opacity = 0;
                Chk_PerPot.Opacity = 0;
                PostCommand?.Invoke("2/3 Pot");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Menus-OnItem2PotClick " + Ex.Message.ToString());
            }
        }
        void OnItem3PotClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Disable.Opacity = 0;
                Chk_Min.Opacity = 0;
                Chk_1Pot.Opacity = 0;
                Chk_2Pot.Opacity = 0;
                Chk_3Pot.Opacity = 1;
                Chk_PerPot.Opacity = 0;
                PostCommand?.Invoke("3/4 Pot");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Menus-OnItem3PotClick " + Ex.Message.ToString());
            }
        }
        void OnItemPerPotClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Disable.Opacity = 0;
                Chk_Min.Opacity = 0;
                Chk_1Pot.Opacity = 0;
                Chk_2Pot.Opacity = 0;
                Chk_3Pot.Opacity = 0;
                Chk_PerPot.Opacity = 1;
                // This label is the same one UpdatePostflop compares against for Chk_PerPot.
                PostCommand?.Invoke("% of Pot");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Menus-OnItemPerPotClick " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Only changes opacities and never raises PostCommand, so a caller can apply a stored or
        /// remote value without a feedback loop.
        /// </summary>
        public void UpdatePostflop(string StrName)
        {
            try
            {
                // String == is an exact, case-sensitive comparison. A label matching none of the
                // six, such as "min" or null, leaves every opacity as it was, so the previous
                // choice stays shown.
                if (StrName == "Disable")
                {
                    Chk_Disable.Opacity = 1;
                    Chk_Min.Opacity = 0;
                    Chk_1Pot.Opacity = 0;
                    Chk_2Pot.Opacity = 0;
                    Chk_3Pot.Opacity = 0;
                    Chk_PerPot.Opacity = 0;
                }
                else if (StrName == "Min")
                {
                    Chk_Disable.Opacity = 0;
                    Chk_Min.Opacity = 1;
                    Chk_1Pot.Opacity = 0;
                    Chk_2Pot.Opacity = 0;
                    Chk_3Pot.Opacity = 0;
                    Chk_PerPot.Opacity = 0;
                }
                else if (StrName == "1/2 Pot")
                {
                    Chk_Disable.Opacity = 0;
                    Chk_Min.Opacity = 0;
                    Chk_1Pot.Opacity = 1;
                    Chk_2Pot.Opacity = 0;
                    Chk_3Pot.Opacity = 0;
                    Chk_PerPot.Opacity = 0;
                }
                else if (StrName == "2/3 Pot")
                {
                    Chk_Disable.Opacity = 0;
                    Chk_Min.Opacity = 0;
                    Chk_1Pot.Opacity = 0;
                    Chk_2Pot.Opacity = 1;
                    Chk_3Pot.Opacity = 0;
                    Chk_PerPot.Opacity = 0;
                }
                else if (StrName == "3/4 Pot")
                {
                    Chk_Disable.Opacity = 0;
                    Chk_Min.Opacity = 0;
                    Chk_1Pot.Opacity = 0;
                    Chk_2Pot.Opacity = 0;
                    Chk_3Pot.Opacity = 1;
                    Chk_PerPot.Opacity = 0;
                }
                else if (StrName == "% of Pot")
                {
                    Chk_Disable.Opacity = 0;
                    Chk_Min.Opacity = 0;
                    Chk_1Pot.Opacity = 0;
                    Chk_2Pot.Opacity = 0;
                    Chk_3Pot.Opacity = 0;
                    Chk_PerPot.Opacity = 1;
                }
            }
            catch (Exception Ex)
            {
                // Errors are reported only through the trace log, and the caller gets no sign that
                // the view may now be partly updated.
                ModCommon.TraceLog("Error Menus-UpdatePostflop " + Ex.Message.ToString());
            }
        }
    }
}
