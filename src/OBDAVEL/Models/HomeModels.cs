using System;

namespace OBDAVEL.Models
{
    /// <summary>
    /// The rewards page offered to a real-money player (GetRewardDetails).
    /// </summary>
    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public string Version { get; set; }
    }

    /// <summary>
    /// One notice of the notifications popup (GetNotifications).
    /// </summary>
    public class NotificationData
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Date { get; set; }
    }

    /// <summary>
    /// The device's download of a new app version.
    /// </summary>
    public interface IDownloader
    {
    }

    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved { get; set; }
    }

    public class ProgressEventArgs : EventArgs
    {
        public double ProgressP { get; set; }
    }
}
