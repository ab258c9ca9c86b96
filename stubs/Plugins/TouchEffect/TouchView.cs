// Stand-in for TouchEffect: TouchView, a layout that reports a completed touch.
using TouchEffect.Delegates;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace TouchEffect
{
    public class TouchView : AbsoluteLayout
    {
        /// <summary>Raised when a touch on the view completes (the finger lifts on it).</summary>
        public event TouchViewCompletedHandler Completed;

        /// <summary>What a finger does on the view: a touch that completes raises Completed. A disabled view ignores it.</summary>
        public void HandleTouch()
        {
            if (!IsEnabled)
                return;
            Completed?.Invoke(this, new TouchCompletedEventArgs());
        }
    }
}
