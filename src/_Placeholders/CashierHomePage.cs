// Placeholder (compile only): the cashier's home page, owned by the cashier issue.
namespace OBDAVEL.Views.Cashier
{
    public class CashierHomePage : Xamarin.Forms.ContentPage
    {
        public CashierHomePage(string CallFrom)
        {
        }
    }
}
