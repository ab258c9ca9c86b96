namespace OBDAVEL.Views.Lobby
{
    // This object class is used to register the lobby event
    public class ObjInvokeGameTable
    {
        public void NotifyMultiGameTableControl(dynamic tableData)
        {
            // Skip when no screen has subscribed, since invoking a null event throws.
            if (this.UpdateMultiTable != null)
            {
                this.UpdateMultiTable(tableData);
            }
        }

        public event NotifyChildDelegate UpdateMultiTable;
    }
}
