using OBDAVEL.ViewModels;

namespace OBDAVEL.Models
{
    /// <summary>
    /// One entry of the settings menu: SMenuName picks the popup, SettingMenuName is shown.
    /// </summary>
    public class SettingsMenu
    {
        public string SMenuName { get; set; }
        public string SettingMenuName { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>
    /// A table, face-card or card-back theme; ImageOpacity2 is 1 on the one chosen.
    /// </summary>
    public class ThemeItem : ChangePropertyClass
    {
        private int _imageOpacity2;
        public int ImageOpacity2
        {
            get { return _imageOpacity2; }
            set { SetProperty(ref _imageOpacity2, value, "ImageOpacity2"); }
        }
    }

    public class TableTheme : ThemeItem
    {
        public string TableName { get; set; }
        public string TableImage { get; set; }
        public string TableDisplayName { get; set; }
    }

    public class FaceCardTheme : ThemeItem
    {
        public string CardName { get; set; }
        public string FaceCardImage { get; set; }
        public string FaceCardDisplayName { get; set; }
    }

    public class BackCardTheme : ThemeItem
    {
        public string BackCardName { get; set; }
        public string BackCardImage { get; set; }
        public string BackCardDisplayName { get; set; }
    }

    /// <summary>
    /// One feedback the player sent: type "B" (bug) or "S" (suggestion).
    /// </summary>
    public class FeedbackRecord
    {
        public string FeedbackType { get; set; }
        public string Message { get; set; }
        public string FeedbackDate { get; set; }

        public string FeedbackTypeText
        {
            get { return App.translateExtension.TranslateTextValue(FeedbackType == "S" ? "SuggestionLbl" : "BugLbl"); }
        }
    }

    /// <summary>
    /// The web API's answer to a request: Status "Y" or "N" and the message to show.
    /// </summary>
    public class StatusResult
    {
        public string Status { get; set; }
        public string Message { get; set; }
    }
}
