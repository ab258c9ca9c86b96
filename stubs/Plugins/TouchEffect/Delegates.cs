// Stand-in for TouchEffect: the handler type of TouchView.Completed.
namespace TouchEffect.Delegates
{
    public delegate void TouchViewCompletedHandler(TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args);
}
