using System.Threading.Tasks;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// Tells the popup's owner that the popup has closed; an owner may wait for its own work.
    /// </summary>
    public delegate Task PopupCloseDelegate();

    /// <summary>
    /// Hands a popup's command to its owner: the command name first, then its values
    /// (EXITTABLE, FOLD, CLOSETABLE, EMOJI ...).
    /// </summary>
    public delegate void PopupCommandDelegate(string[] args);
}
