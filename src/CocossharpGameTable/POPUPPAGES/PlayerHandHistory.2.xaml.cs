using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
	{
		/// <summary>
		/// Nothing here sets a binding context, so rows bind only to whatever the caller supplies.
		/// </summary>
		public PlayerHandHistory ()
		{
			// Builds the XAML list and the bottom slide-up animation.
			InitializeComponent ();
        }
	}
}
