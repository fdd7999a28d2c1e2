// Stand-in for the EZ GUI library: the shared control interfaces and delegate types.
using UnityEngine;

public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

// A GUI control; MonoBehaviour's own gameObject and transform properties fulfil it.
public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
}

// A control that can sit in a UIScrollList.
public interface IUIListObject : IUIObject
{
}

// A control that takes keyboard input.
public interface IKeyFocusable
{
}
