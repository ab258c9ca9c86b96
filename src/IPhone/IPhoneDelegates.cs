namespace OBDAVEL.Views.IPhone
{
    /// <summary>
    /// Raised by IPhoneMenuOption: false once an entry has been chosen and the menu should close.
    /// </summary>
    public delegate void GlobalMenunDelegate(bool IsShow);
}
