// Placeholder (compile only): the tournament list model, owned by the tournament lobby's issue.
namespace OBDAVEL.Models
{
    public class MTTTables
    {
    }
}
