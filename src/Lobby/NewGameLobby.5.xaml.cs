using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OBDAVEL.Controls;
using OBDAVEL.Controls.Form;
using OBDAVEL.DAO;
using OBDAVEL.Resources;
using OBDAVEL.Views.Table.Object;
using Xamarin.Forms.Internals;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;

namespace OBDAVEL.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
    }
}
