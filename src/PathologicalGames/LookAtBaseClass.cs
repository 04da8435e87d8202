using UnityEngine;

namespace PathologicalGames
{
	// Runs OnConstraintUpdate every frame, after Update, while there is a target.
	public class LookAtBaseClass : MonoBehaviour
	{
		// The Transform to look at
		public Transform target;
		
		// This object's own Transform
		protected Transform xform;
		

		protected virtual void Awake()
		{
			this.xform = this.transform;
		}

		void LateUpdate()
		{
			if (this.target)
				this.OnConstraintUpdate();
		}

		protected virtual void OnConstraintUpdate()
		{
		}

		// For the default axes, +Z at the target and +Y up, the look rotation is the one given.
		protected Quaternion GetUserLookRotation(Quaternion lookRotation)
		{
			return lookRotation;
		}
	}
}
