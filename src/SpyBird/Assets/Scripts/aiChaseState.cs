/*
 * Guard chase state: while the guard sees the player, each update sends it toward Player's current
 * position at speed 6. Any walker arrival returns it to roaming.
 */
using UnityEngine;

namespace Zaldaren {
	public class aiChaseState : aiState {
		const float CHASE_SPEED = 6f;

		Guard _guard;
		aiStateMachine _sm;
		public Transform Player;

		public aiChaseState(Guard guard, aiStateMachine sm) { _guard = guard; _sm = sm; }

		public void Activate() => _guard.PunchSprite(1.5f, 0.5f);
		public void Deactivate() { }

		public void DoUpdate() {
			if(_guard.PlayerInSight) {
				_guard.GoTo(Player.position, CHASE_SPEED);
			}
		}

		public void OnWalkerArrived() => _sm.SetState(_sm.RoamState);
		public void OnPlayerSpotted(Transform playerTransform) { }
	}
}
