// Stand-in for TouchEffect: the event args of TouchView's touches.
namespace TouchEffect.EventArgs
{
    public class TouchCompletedEventArgs : System.EventArgs
    {
    }

    public class TouchStateChangedEventArgs : System.EventArgs
    {
    }

    public class TouchStatusChangedEventArgs : System.EventArgs
    {
    }
}
