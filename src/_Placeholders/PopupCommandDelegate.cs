// Placeholder (compile only): PopupCommandDelegate, brought in with the game table's popups.
namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    public delegate void PopupCommandDelegate(string[] args);
}
