// Stand-in for XamForms.Controls: Calendar, a month view on which the user clicks a date. Without a screen
// it draws nothing; it holds its look and its dates, and a click on a date is HandleDateClick.
using System;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class Calendar : ContentView
    {
        /// <summary>Raised when the user clicks a date.</summary>
        public event EventHandler<DateTimeEventArgs> DateClicked;

        public DateTime? SelectedDate { get; set; }
        public DateTime? MinDate { get; set; }
        public DateTime? MaxDate { get; set; }

        /// <summary>Whether dates before MinDate or after MaxDate are disabled (cannot be clicked).</summary>
        public bool DisableDatesLimitToMaxMinRange { get; set; }

        public Color DatesBackgroundColor { get; set; }
        public Color DatesTextColor { get; set; }
        public double DatesFontSize { get; set; }
        public Color DatesBackgroundColorOutsideMonth { get; set; }
        public Color DatesTextColorOutsideMonth { get; set; }
        public int BorderWidth { get; set; }
        public Color BorderColor { get; set; }
        public Color WeekdaysTextColor { get; set; }
        public Color WeekdaysBackgroundColor { get; set; }
        public double WeekdaysFontSize { get; set; }
        public Color TitleLabelTextColor { get; set; }
        public double TitleLabelFontSize { get; set; }
        public Color TitleLeftArrowTextColor { get; set; }
        public Color TitleRightArrowTextColor { get; set; }
        public double SelectedFontSize { get; set; }
        public int SelectedBorderWidth { get; set; }
        public Color SelectedBorderColor { get; set; }
        public Color SelectedTextColor { get; set; }
        public Color DisabledBackgroundColor { get; set; }
        public int DisabledBorderWidth { get; set; }
        public Color DisabledBorderColor { get; set; }
        public double DisabledFontSize { get; set; }
        public Color DisabledTextColor { get; set; }

        /// <summary>
        /// What a finger does on a date: the date is selected and DateClicked is raised. A disabled
        /// calendar, or a date disabled by the Min/Max range, ignores it.
        /// </summary>
        public void HandleDateClick(DateTime date)
        {
            if (!IsEnabled)
                return;
            if (DisableDatesLimitToMaxMinRange
                && ((MinDate.HasValue && date.Date < MinDate.Value.Date) || (MaxDate.HasValue && date.Date > MaxDate.Value.Date)))
                return;
            SelectedDate = date;
            DateClicked?.Invoke(this, new DateTimeEventArgs(date));
        }
    }

    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; }

        public DateTimeEventArgs(DateTime dateTime)
        {
            DateTime = dateTime;
        }
    }
}
