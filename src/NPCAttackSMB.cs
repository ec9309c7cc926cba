using UnityEngine;

public class NPCAttackSMB : StateMachineBehaviour
{
	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// SendMessage requires a receiver by default and logs an error when none handles
		// "Method1".
		animator.SendMessage("Method1");
	}

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Leaving the attack state stops the parent fish's attack cooldown; its range-check loop
		// and state timer go on.
		animator.GetComponentInParent<NPCBehaviour>().StopCoroutine("cr_AttackCD");
	}
}
