/*
 * Holds a table's id and name and passes player-control commands to any handler of
 * UpdatePlayerControl, packing seat number, command and details into a CmdEventArgs. Handlers must
 * attach before NotifyPlayerControl is called, or the command is lost.
 */
using System;

namespace OBDAVEL.Views.GameTables
{
    public class BaseGameTable {

        //For fast cash or Cash Game
        public int tableId;
        public string tableName = "";
        

        public BaseGameTable(int id, string name) {
            tableId = id;
            tableName = name;
        }


        //To Call the Child Page to Update the PlayerControl Action
        public void NotifyPlayerControl(int seatNo, string Command, string[] objCommandDetails)
        {

            // With no handler attached the event is null, so the command is ignored instead of
            // throwing.
            if (this.UpdatePlayerControl != null)
            {
                this.UpdatePlayerControl(new CmdEventArgs(seatNo, Command, objCommandDetails));
            }

        }

        #region "Member Variables"

        public event NotifyChildDelegate UpdatePlayerControl;


        #endregion

    } // End Class BaseGameTable 

    #region "CmdEventArgs Delegate Class"

    public class CmdEventArgs : EventArgs {

        #region "common variables"

        public int playerSeatNo { set; get; }
        public string command;
        public string[] objCommandDetails { set; get; }

        /// <summary>
        /// The details array is stored by reference, so handlers see later changes the caller makes
        /// to it.
        /// </summary>
        public CmdEventArgs(int seatNo, string cmd, string[] cmdDtls) {
            playerSeatNo = seatNo;
            command = cmd;
            objCommandDetails = cmdDtls;
        }

        #endregion "common variables"

    }

    #endregion "CmdEventArgs Delegate Class"
}
