/*
 * Shows a confirmation popup before the player leaves a game table. The message depends on the
 * language setting and on whether a hand is in progress. Exit raises the command event with
 * "EXITTABLE", then the close event, then pops the top popup if the popup stack is not empty.
 * Cancel and close raise only the close event before popping. IsInGame must be set before the
 * popup appears, because OnAppearing reads it.
 */
namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES {
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.Win32.SafeHandles;
	using Rg.Plugins.Popup.Services;
	using Rg.Plugins.Popup.Pages;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using UtilityClasses;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TableExitPopup
	:
		global::Rg.Plugins.Popup.Pages.PopupPage, IDisposable {
		
		public bool IsPageOpen;
		
		public bool IsInGame;

		public TableExitPopup() {
			this.InitializeComponent();  
		}
		
		public event PopupCloseDelegate PopupClose;
		public event PopupCommandDelegate PopupCommand;

		protected override void OnAppearing() {
			base.OnAppearing();
			if (!IsInGame) {
				// Any language value other than "es" falls back to the English text.
				TableExitMessage.Text = SettingsImplementationChanges.Lang == "es" ? "¿Estás seguro que quieres abandonar la mesa?" : "Are you sure want to leave the table.";
			} else {
				TableExitMessage.Text = SettingsImplementationChanges.Lang == "es" ? "Estás en medio de una mano.\n ¿Estás seguro que quieres abandonar la mesa?" : "You are in the middle of a hand.\n Are you sure want to leave the table.";
			}
		}

		private void OnBtnExit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
			try {
				// The command fires before the close event, so listeners see the exit request
				// first.
				PopupCommand?.Invoke(new string[] { "EXITTABLE" });
				PopupClose?.Invoke();
				
				// Popping only when the stack has entries avoids popping an empty stack.
				if (PopupNavigation.Instance.PopupStack.Count > 0) {
				 	PopupNavigation.Instance.PopAsync(true);
				}

			} catch (Exception ex) {
				ModCommon.TraceLog("Error TableExitPopup OnBtnExit " + ex.Message + ex.StackTrace);
			}
		}

		private void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
			try {
				PopupClose?.Invoke();
				if (PopupNavigation.Instance.PopupStack.Count > 0) {
					PopupNavigation.Instance.PopAsync(true);
				}

			} catch (Exception ex) {
				ModCommon.TraceLog("Error TableExitPopup OnBtnCancel " + ex.Message + ex.StackTrace);
			}
		}

		private void OnBtnClosePopup(object sender, EventArgs args) {
			try {
				PopupClose?.Invoke();
				if (PopupNavigation.Instance.PopupStack.Count > 0) {
					PopupNavigation.Instance.PopAsync(true);
				}
			} catch (Exception ex) {
				ModCommon.TraceLog("Error TableExitPopup OnBtnClosePopup " + ex.Message + ex.StackTrace);
			}
		}

		protected override void OnDisappearing() {
			base.OnDisappearing();
			// This is cleared on every disappearance, whichever button closed the popup.
			IsPageOpen = false;
		}

		protected override bool OnBackButtonPressed() {
			// Returning false leaves the back press unhandled by this page.
			return false;
		}

		private bool disposed = false;
		private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

		~TableExitPopup()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls return early, so disposal runs once.
			if (disposed)
				return;

			// The handle is released only on an explicit Dispose, not from the finalizer.
			if (disposing)
			{
				handle.Dispose();
			}

			disposed = true;

		}
	}
}
