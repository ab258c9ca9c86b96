// Placeholder (compile only): the popups' close delegate, owned by the table popups' issue.
namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    public delegate void PopupCloseDelegate();
}
