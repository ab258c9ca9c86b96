using TouchEffect;
using TouchEffect.EventArgs;

/// <summary>
/// The third argument is passed by ref, so a handler can replace the caller's value in place.
/// </summary>
internal delegate void RefArgumentHandler<T1, T2, T3, T4>(T1 arg1, T2 arg2, ref T3 arg3, T4 arg4);

/// <summary>
/// Raised by a TouchView once a touch completes.
/// </summary>
public delegate void TouchViewCompletedHandler(TouchView sender, TouchCompletedEventArgs args);

public delegate void TouchViewStateChangedHandler(TouchView sender, TouchStateChangedEventArgs args);

public delegate void TouchViewStatusChangedHandler(TouchView sender, TouchStatusChangedEventArgs args);

/// <summary>
/// Hands a table's or a player's data on to the screen that shows it.
/// </summary>
public delegate void NotifyChildDelegate(dynamic objData);

/// <summary>
/// The password panel's answer: true when the password was right, false when it was cancelled.
/// </summary>
public delegate System.Threading.Tasks.Task ProtectedTableCommandDelegate(bool IsPasswordOK);
