/*
 * Repeats a callback on the main thread through Device.StartTimer until Stop; ReleaseMemory also
 * drops the callback. A generation counter ties each scheduled loop to the Start that made it.
 */
using System;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// Runs an action on the main thread at a fixed interval until stopped.
    /// </summary>
    public class SharedTimer
    {
        private readonly TimeSpan Interval;
        private Action Callback;
        private bool IsRunning;
        private int Generation;

        public SharedTimer(TimeSpan interval, Action callback)
        {
            Interval = interval;
            Callback = callback;
        }

        public SharedTimer Start()
        {
            if (!IsRunning)
            {
                IsRunning = true;
                // Example: Start makes generation 1, then Stop and Start make 2; the first loop's
                // next tick sees 1 ≠ 2 and returns false without running the callback, so only one
                // loop keeps firing.
                int MyGeneration = ++Generation;
                Device.StartTimer(Interval, () =>
                {
                    if (!IsRunning || MyGeneration != Generation)
                        return false;
                    Callback?.Invoke();
                    // Rechecked after the callback because the callback itself may stop or restart
                    // the timer; returning false ends Device.StartTimer's repetition.
                    return IsRunning && MyGeneration == Generation;
                });
            }
            return this;
        }

        public void Stop()
        {
            IsRunning = false;
        }

        public void ReleaseMemory()
        {
            Stop();
            Callback = null;
        }
    }
}
