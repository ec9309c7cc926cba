/*
 * Drives animator playback speed from its "Speed" float on every state update, restoring normal
 * speed 1 on exit.
 */
using UnityEngine;

public class MotionSpeedSMB : StateMachineBehaviour
{
	public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.speed = animator.GetFloat("Speed");
	}

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.speed = 1;
	}
}
