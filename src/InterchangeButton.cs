/*
 * Toggles an animation forward or backward by flipping the Animator's speed parameter between 1
 * and -1.
 */
using UnityEngine;

public class InterchangeButton : MonoBehaviour {

	private const string SpeedParamName = "MovementSpeed";
	[SerializeField]
	private Animator animator;


	private void OpenInterchange () {
		var currentState = animator.GetCurrentAnimatorStateInfo(0);
		var speed = animator.GetFloat(SpeedParamName);
		if(speed < 1) {
			animator.SetFloat(SpeedParamName, 1);
			// A state parked at an end is replayed from that end so the new direction actually
			// runs.
			if(currentState.normalizedTime <= 0.0f) {
				animator.Play(currentState.fullPathHash, 0, 0.0f);
			}
		} else {
			animator.SetFloat(SpeedParamName, -1);
			if(currentState.normalizedTime >= 1.0f) {
				animator.Play(currentState.fullPathHash, 0, 1.0f);
			}
		}
	}
}
