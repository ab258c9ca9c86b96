namespace OBDAVEL.Views.GlobalTournaments
{
    /// <summary>
    /// Raised by the registration popups on every way out: registered, cancelled or closed.
    /// </summary>
    public delegate void RegisterCommandDelegate();
}
