/*
 * A three-way selector view for "Disable", "Min" and "BigBlind". A tap on an option leaves only
 * that option's check mark visible, by setting its opacity to 1 and the others to 0, and then
 * raises PrePostCommand with the option's string. UpdatePreflop applies the same marks from a
 * string without raising the event, so callers can show a stored choice. Every method catches
 * exceptions and only logs them through TraceLog.
 */
namespace OBDAVEL.Views.Menu {
    using System;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PreFlopSlide : Xamarin.Forms.ContentView {
        
        /// <summary>
        /// Carries the chosen option's string. The null-conditional invoke means taps with no
        /// subscriber just update the marks.
        /// </summary>
        public event PreFlopCommandDelegate PrePostCommand;

        public PreFlopSlide() {
            // Must run before any handler so the Chk_ fields defined in XAML are assigned.
            this.InitializeComponent();
        }
        
        void OnItemDisableClick(System.Object sender, System.EventArgs args) {
            try
            {
                // Exactly one mark at opacity 1 keeps the three options visibly exclusive.
                this.Chk_Disable.Opacity = 1;
                this.Chk_Min.Opacity = 0;
                this.Chk_BigBlind.Opacity = 0; 
                // Raised after the marks change, so an exception thrown by a subscriber is caught
                // below and logged but leaves the new selection shown.
                PrePostCommand?.Invoke("Disable");
            }
            catch (Exception ex)
            {
                OBDAVEL.UtilityClasses.ModCommon.TraceLog("Error " + "Menus-OnItemDisableClick " + ex.Message.ToString());
            }
        }

        void OnItemMinClick(System.Object sender, System.EventArgs args)
        {
            try
            {
                this.Chk_Disable.Opacity = 0;
                this.Chk_Min.Opacity = 1;
                this.Chk_BigBlind.Opacity = 0;
                PrePostCommand?.Invoke("Min");
            }
            catch (Exception ex)
            {
                OBDAVEL.UtilityClasses.ModCommon.TraceLog("Error " + "Menus-OnItemMinClick " + ex.Message.ToString());
            }
        }

        void OnItemBigBlindClick(System.Object sender, System.EventArgs args)
        {
            try
            {
                this.Chk_Disable.Opacity = 0;
                this.Chk_Min.Opacity = 0;
                this.Chk_BigBlind.Opacity = 1;
                PrePostCommand?.Invoke("BigBlind");
            }
            catch (Exception ex)
            {
                OBDAVEL.UtilityClasses.ModCommon.TraceLog("Error " + "Menus-OnItemBigBlindClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Sets the same marks as the tap handlers but raises no event, so syncing the view from
        /// outside cannot loop back to subscribers. Matching is exact and case-sensitive: "min",
        /// null or any other string leaves the current marks unchanged.
        /// </summary>
        public void UpdatePreflop(string StrName)
        {
            try
            {
                if (StrName == "Disable")
                {
                    this.Chk_Disable.Opacity = 1;
                    this.Chk_Min.Opacity = 0;
                    this.Chk_BigBlind.Opacity = 0;
                }
                else if (StrName == "Min")
                {
                    this.Chk_Disable.Opacity = 0;
                    this.Chk_Min.Opacity = 1;
                    this.Chk_BigBlind.Opacity = 0;
                }
                else if (StrName == "BigBlind")
                {
                    this.Chk_Disable.Opacity = 0;
                    this.Chk_Min.Opacity = 0;
                    this.Chk_BigBlind.Opacity = 1;
                }

            }
            catch (Exception ex)
            {
                OBDAVEL.UtilityClasses.ModCommon.TraceLog("Error " + "Menus-UpdatePreflop " + ex.Message.ToString());
            }
        }
    }
}
