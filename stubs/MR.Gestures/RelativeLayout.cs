// Stand-in for MR.Gestures: RelativeLayout, a Xamarin.Forms RelativeLayout that reports a two-finger rotation.
using System;

namespace MR.Gestures
{
    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        /// <summary>Raised when two fingers turn on the layout.</summary>
        public event EventHandler<RotateEventArgs> Rotated;

        /// <summary>What two fingers turning on the layout do: raises Rotated with the angle turned, in degrees.</summary>
        public void HandleRotate(double rotation)
        {
            if (!IsEnabled)
                return;
            Rotated?.Invoke(this, new RotateEventArgs(rotation));
        }
    }

    public class RotateEventArgs : EventArgs
    {
        /// <summary>The angle turned, in degrees.</summary>
        public double Rotation { get; }

        public RotateEventArgs(double rotation)
        {
            Rotation = rotation;
        }
    }
}
