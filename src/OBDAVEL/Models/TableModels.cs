using System.Collections.Generic;

namespace OBDAVEL.Models
{
    /// <summary>
    /// The hands the hand replayer's search found.
    /// </summary>
    public class HandVisualizerData
    {
        public List<HandVisualizerDataList> ObjVisualizerData { get; set; }
    }

    /// <summary>
    /// A player's figures as the table's profile popups show them, and the note the viewer keeps
    /// on that player.
    /// </summary>
    public class ProfileDataOnTable
    {
        public string UserName { get; set; }
        public string Avatar { get; set; }
        public int TotalHands { get; set; }
        public int TotalGames { get; set; }
        public int Winner { get; set; }
        public int Fish { get; set; }
        public int VPIP { get; set; }
        public string Note { get; set; }
        public int NoteColor { get; set; }
        public bool IsMuted { get; set; }
    }

    /// <summary>
    /// One of the player's game sessions in the career list.
    /// </summary>
    public class SessionData
    {
        public string StartDate { get; set; }
        public long Sessionid { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
    }

    /// <summary>
    /// The server's answer to a request that changes something: Y or N, and its message.
    /// </summary>
    public class ServerReply
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public string ImageURL { get; set; }
    }
}
