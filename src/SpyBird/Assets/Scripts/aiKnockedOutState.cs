/*
 * Entry stops the guard, hides its view cone and knocks it out. Its handlers then ignore every
 * event and never switch state themselves.
 */
using UnityEngine;

namespace Zaldaren {
	public class aiKnockedOutState : aiState {
		Guard _guard;

		public aiKnockedOutState(Guard guard) { _guard = guard; }

		public void Activate() {
			_guard.Stop();
			_guard.SetConeVisible(false);
			_guard.KnockOut();
		}

		public void Deactivate() { }
		public void DoUpdate() { }
		public void OnWalkerArrived() { }
		public void OnPlayerSpotted(Transform playerTransform) { }
	}
}
