/*
 * Patrols waypoints in order at speed 4, pausing at each for its waitTime once the walker reports
 * arrival, and wraps to the first after the last. A sighting hands the player's transform to the
 * chase state and switches to it.
 */
using UnityEngine;

namespace Zaldaren {
	public class aiRoamState : aiState {
		const float ROAM_SPEED = 4f;

		Guard _guard;
		aiStateMachine _sm;
		Guard.RoamingWaypoint[] _waypoints;
		int _current;
		float _waitLeft;

		public aiRoamState(Guard guard, aiStateMachine sm) { _guard = guard; _sm = sm; }

		public void SetWaypoints(Guard.RoamingWaypoint[] waypoints) => _waypoints = waypoints;

		public void Activate() {
			// Infinity stops DoUpdate from advancing before arrival sets the real wait.
			_waitLeft = float.PositiveInfinity;
			_guard.GoTo(_waypoints[_current].Target.position, ROAM_SPEED);
		}

		public void Deactivate() { }

		public void DoUpdate() {
			if((_waitLeft -= Time.deltaTime) <= 0f) {
				_current = (_current + 1) % _waypoints.Length;
				Activate();
			}
		}

		public void OnWalkerArrived() => _waitLeft = _waypoints[_current].waitTime;

		public void OnPlayerSpotted(Transform playerTransform) {
			_sm.ChaseState.Player = playerTransform;
			_sm.SetState(_sm.ChaseState);
		}
	}
}
