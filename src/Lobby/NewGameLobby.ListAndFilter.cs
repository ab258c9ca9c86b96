/*
 * Shows the lobby's ring-game tables in one of two views, a list (GameTableList) and a flow grid
 * (GameTableList2), and lets the user sort them by big blind, switch views and open or close the
 * filter panel. Sorting and view switching both end in SetDataToList, which binds the tables to
 * the visible view and clears the hidden one. A tap on the background closes open overlays, and
 * closing the filter this way applies the filters before reloading lobby data. The file also opens
 * a table from the active list on the main thread, shows the profile page as a modal, and releases
 * the handle through the dispose pattern.
 */
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.Profile;
using System;
using System.Linq;
using Xamarin.Forms;

namespace OBDAVEL.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        #region Load Status Lobby Related Method

        /// <summary>
        /// Each tap flips the order: the first sorts by the big blind ascending, the next descending,
        /// and so on. The tables are re-sorted and shown in the view that is visible.
        /// </summary>
        public void OnBlindAscDescTap(object sender, EventArgs e)
        {
            try
            {
                if (!isBlindsAscDscClicked)
                {
                    isBlindsAscDscClicked = true;
                    // ToList builds a new list, so the property now points to a different object
                    // than the one the views were bound to. LINQ's OrderBy is stable, so tables
                    // with equal big blinds keep their earlier relative order.
                    ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.BigBlind)).ToList<Table>();
                }
                else
                {
                    isBlindsAscDscClicked = false;
                    ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.BigBlind)).ToList<Table>();
                }
                // The views must be rebound because they still reference the list from before the
                // sort.
                SetDataToList();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Binds the tables to whichever view is visible and clears the other, so at most one view
        /// holds items. No answer, or an answer without tables, shows the no-data icon.
        /// </summary>
        public void SetDataToList()
        {
            try
            {
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.RingGameTables != null && ObjLobbyTables.RingGameTables.Count > 0)
                    {
                        if (GameTableList.IsVisible)
                        {
                            // The source is set to null before it is reassigned. A bindable
                            // property ignores a value equal to its current one, so without this
                            // step, assigning the same list instance again would not refresh the
                            // view.
                            GameTableList.ItemsSource = null;
                            GameTableList.ItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList2.FlowItemsSource = null;
                        }
                        else
                        {
                            GameTableList2.FlowItemsSource = null;
                            GameTableList2.FlowItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList.ItemsSource = null;
                        }
                        // The no-data icon is hidden only when there is at least one table.
                        vm.IsShowNoDataFoundIcon = false;
                    }
                    else
                    {
                        // When the tables are null or the list is empty, both views are emptied,
                        // just as in the null-answer branch below.
                        GameTableList.ItemsSource = null;
                        GameTableList2.FlowItemsSource = null;
                        vm.IsShowNoDataFoundIcon = true;
                    }
                }
                else
                {
                    GameTableList.ItemsSource = null;
                    GameTableList2.FlowItemsSource = null;
                    vm.IsShowNoDataFoundIcon = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-SetDataToList " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A rotate gesture on a cell, handled through MR.Gestures, toggles the layout in the same
        /// way as a pinch.
        /// </summary>
        void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        void ChangeGameTable_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // PinchUpdated fires many times during one gesture. Acting only on Completed gives
            // exactly one toggle per pinch instead of flipping the views back and forth.
            if (e.Status == GestureStatus.Completed)
            {
                ChangeGameTableStyle();
            }
        }

        public void ChangeGameTableStyle()
        {
            try
            {
                // While the filter panel is open the layout stays as it is, so pinch, rotate and
                // the layout icon all do nothing then.
                if (!vm.IsFilterVisible)
                {
                    // If neither view is visible, neither flag changes, but SetDataToList still
                    // runs and binds to the grid branch.
                    if (GameTableList.IsVisible)
                    {
                        GameTableList.IsVisible = false;
                        GameTableList2.IsVisible = true;
                    }
                    else if (GameTableList2.IsVisible)
                    {
                        GameTableList2.IsVisible = false;
                        GameTableList.IsVisible = true;
                    }
                    SetDataToList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangeGameTableStyle " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The layout icon switches between the list and the grid; the icon of the view shown is
        /// the one drawn.
        /// </summary>
        private void OnLayout_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeGameTableStyle();
                // Runs after the switch, so the icons reflect the new visibility. At opacity 0 an
                // icon is not seen but still takes its layout space.
                ListViewIcon.Opacity = GameTableList.IsVisible ? 1 : 0;
                ClassicalViewIcon.Opacity = GameTableList2.IsVisible ? 1 : 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnLayout_Click " + ex.Message.ToString());
            }
        }
        #endregion

        #region FIlter Related Method

        private void OnImageBGTap(System.Object sender, System.EventArgs args)
        {
            try
            {
                // Play-money users have a separate menu flag, so the user type decides which menu
                // this tap closes.
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (vm.IsIPhoneMenuVisible)
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (vm.IsMenuVisible)
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                // Each overlay is checked on its own, so a single tap can close a menu, the legend
                // and the filter together.
                if (vm.IsLegendinfoVisible)
                {
                    vm.IsLegendinfoVisible = false;
                }
                // Closing the filter by a background tap commits the choices with ApplyFilters
                // before the reload. ItemClicked_Reset closes the panel without calling it.
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LobbyFilters.ApplyFilters();
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }
        }

        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                // Works as a toggle. When the panel is open, it closes it, reloads and shows a
                // translated toast. When closed, it opens the panel with its background frame and
                // hides both menus.
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LoadLobbydata();
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgGLobbySettingSet"));
                }
                else
                {
                    vm.IsFilterVisible = true;
                    vm.IsBGFrameVisible = true;
                    vm.IsMenuVisible = false;
                    vm.IsIPhoneMenuVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ItemClicked_Reset" + ex.Message.ToString());
            }
        }
        #endregion

        #region Custom EventRaised for LobbyVM
        public void OnMainLobbyItemClicked(string SomeData)
        {
        }

        public void OpenTableFromActive(dynamic TableInfo)
        {
            try
            {
                // The work is queued to the UI thread because it navigates and changes pages, and
                // this method may be called from elsewhere.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The table info goes to the multi-table control in every case, whether or
                        // not a game table is already open.
                        ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableInfo);

                        if (!ModCommon.IsGameTableOpen)
                        {
                            // On iOS only the topmost modal page is popped, and only when one
                            // exists, before the table is shown.
                            if (Device.RuntimePlatform == "iOS")
                            {
                                if (Navigation.ModalStack.Count > 0)
                                    await Navigation.PopModalAsync();
                            }
                            MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
                        }
                        // The loading page is removed on the success path, and the inner catch
                        // sends the same message. In both cases the loading page is taken down.
                        MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                    }
                    catch (Exception ex)
                    {
                        MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                        // This inner catch is needed because the lambda runs later on the main
                        // thread. The outer try only covers scheduling the lambda and cannot catch
                        // its exceptions.
                        ModCommon.TraceLog("Error Lobby-OpenTableFromActive [INNER] " + ex.Message.ToString() + ex.StackTrace.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OpenTableFromActive " + ex.Message.ToString());
            }
        }

        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // This stops a second ProfilePage from being stacked: a push happens only if
                    // no modal is open or the top modal is not a ProfilePage. Count == 0
                    // short-circuits, so Last() is never called on an empty stack.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
                    {
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new ProfilePage());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }
        #endregion

        #region 3. Destructors and dispose Method
        ~NewGameLobby()
        {
            // From the finalizer only this object's own state is released, not the handle.
            Dispose(false);
        }
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // The finalizer passes false, so the handle, a managed object that may already
                // have been finalized, is disposed only from an explicit Dispose() call. The
                // disposed flag makes any later call a no-op.
                if (disposing)
                {
                    // Dispose managed resources.
                    handle.Dispose();
                }

                // Note disposing has been done.
                disposed = true;
            }
        }
        #endregion
    }
}
