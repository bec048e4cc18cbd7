/*
 * Stun: the guard halts with its cone hidden while a four-loop spiral plays, and the spiral's end
 * callback returns it to roaming.
 */
using UnityEngine;

namespace Zaldaren {
	public class aiStunnedState : aiState {
		const int SPIRAL_LOOPS = 4;

		Guard _guard;
		aiStateMachine _sm;

		public aiStunnedState(Guard guard, aiStateMachine sm) { _guard = guard; _sm = sm; }

		public void Activate() {
			_guard.Stop();
			_guard.SetConeVisible(false);
			_guard.StartSpiral(SPIRAL_LOOPS, () => _sm.SetState(_sm.RoamState));
		}

		/// <summary>
		/// Runs on any exit, including the spiral's own callback, and restores the cone and
		/// movement.
		/// </summary>
		public void Deactivate() {
			_guard.StopSpiral();
			_guard.SetConeVisible(true);
			_guard.Resume();
		}

		public void DoUpdate() { }
		public void OnWalkerArrived() { }
		public void OnPlayerSpotted(Transform playerTransform) { }
	}
}
