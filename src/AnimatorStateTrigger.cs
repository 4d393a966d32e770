/*
 * Switches the animation of DancePeople characters as their trigger colliders enter or leave this
 * trigger: the enter state is used on entry and the exit state on exit.
 */
using UnityEngine;

public class AnimatorStateTrigger : MonoBehaviour {

	public string enterTargetState;
	public float enterTargetStateFadeTime;

	public string exitTargetState;
	public float exitTargetStateFadeTime;
	void OnTriggerEnter(Collider other)
	{
		CheckAnimatorState (other, enterTargetState, enterTargetStateFadeTime);
	}

	public void CheckAnimatorState(Collider other, string targetState, float targetFadeTime)
	{
		if (other.isTrigger) {
			
			// Only characters whose name contains one of these substrings, that have a non-empty
			// state and that are still walking to a target, are switched.
			if (other.name.Contains ("swat") || other.name.Contains ("Prisoner") || other.name.Contains ("criminal")) {
				
				if (!string.IsNullOrEmpty (targetState)) {
					
					DancePeople criminal = other.gameObject.GetComponent<DancePeople> ();
					if (criminal != null && criminal.walkToTarget) {
						// A positive fade time cross-fades; zero or less plays the state at once.
						if(targetFadeTime > 0f)
						{
							criminal.CrossFadeAnimatorState(targetState,targetFadeTime);
						}
						else
						{
							criminal.PlayAnimatorState(targetState);
						}
					}
				}
			}

		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.activeSelf) {
			CheckAnimatorState (other, exitTargetState, exitTargetStateFadeTime);
		}
	}

}
