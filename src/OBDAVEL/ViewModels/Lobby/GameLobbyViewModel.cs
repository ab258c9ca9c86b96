namespace OBDAVEL.ViewModels.Lobby
{
    /// <summary>
    /// The lobby pages' data from the server.
    /// </summary>
    public partial class GameLobbyViewModel : ChangePropertyClass
    {
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value, "IsBusy"); }
        }
    }
}
