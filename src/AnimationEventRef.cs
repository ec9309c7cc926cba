using System;
using UnityEngine;

namespace QuariTix
{
	/// <summary>
	/// Sits beside a model's Animator and passes its animation messages on to the actions the
	/// owner hands in; Method1 runs the first one.
	/// </summary>
	public class AnimationEventRef : MonoBehaviour
	{
		private Action[] actions;

		public void Init (Action[] actions)
		{
			this.actions = actions;
		}

		public void Method1 ()
		{
			if(actions != null && actions.Length > 0)
				actions[0]();
		}
	}
}
