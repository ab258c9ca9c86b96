/*
 * Confirms closing a game table: it shows a status message and, when OK is pressed, raises
 * PopupCommand with "CLOSETABLE" and then hides itself.
 */
namespace OBDAVEL.Views.GameTables.SubViews
{
    using System;
    using OBDAVEL.UtilityClasses;
    using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseGameTableView : ContentView
    {

        public event PopupCommandDelegate PopupCommand;
        public CloseGameTableView()
        {
            InitializeComponent();
        }

        public void UpdateCloseTableStatus(string text)
        {
            ServerConnectMessage.Text = text;
        }

        void OnBtnOK(object sender, EventArgs args)
        {
            try
            {
                // The command is raised before hiding, so if a handler throws, ClosePopup is
                // skipped and the view stays visible; the exception is only logged.
                PopupCommand?.Invoke(new string[1] { "CLOSETABLE" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);

            }
        }



        public void ClosePopup()
        {
            try
            {
                // The animation runs from 0 to 1 over 1 ms, and its callback sets IsVisible to
                // false on each tick, so the view disappears at once rather than fading.
                new Animation(
                    v =>
                    {
                        this.IsVisible = false;
                    },
                    0, 1).Commit(this, "HIDECLOSEGAMETABLEVIEW", 1, 1, Easing.Linear, null, null);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView-ClosePopup " + ex.Message.ToString());

            }
        }

    }
}
