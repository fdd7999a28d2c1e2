using UnityEngine;

/// <summary>
/// Plays the menu's screen transitions, each a named clip of this object's Animation.
/// </summary>
public class UI_TransitionManager : MonoBehaviour
{
	public void TransitionPlay(string transitionName)
	{
		Play(transitionName, 1, false);
	}
	
	public void TransitionReverse(string transitionName)
	{
		Play(transitionName, -1, true);
	}
	
	// Starts at the end, so the screen shows at once.
	public void TransitionInstantly(string transitionName)
	{
		Play(transitionName, 1, true);
	}
	
	void Play(string transitionName, float speed, bool fromEnd)
	{
		AnimationState state = animation[transitionName];
		state.speed = speed;
		state.time = fromEnd ? state.length : 0;
		animation.Play(transitionName);
	}
}
