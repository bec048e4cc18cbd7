/*
 * Holds one instance of each guard state and forwards updates and events to whichever is current.
 * SetState deactivates the old state before it activates the new one.
 */
using UnityEngine;

namespace Zaldaren {
	public class aiStateMachine {
		public aiRoamState RoamState;
		public aiChaseState ChaseState;
		public aiStunnedState StunnedState;
		public aiKnockedOutState KnockedOutState;
		public aiState CurrentState;

		public aiStateMachine(Guard guard) {
			RoamState = new aiRoamState(guard, this);
			ChaseState = new aiChaseState(guard, this);
			StunnedState = new aiStunnedState(guard, this);
			KnockedOutState = new aiKnockedOutState(guard);
		}

		public void SetState(aiState state) {
			CurrentState?.Deactivate();
			CurrentState = state;
			state.Activate();
		}

		/// <summary>
		/// CurrentState stays null until the first SetState, which must come before any forwarding
		/// call.
		/// </summary>
		public void DoUpdate() => CurrentState.DoUpdate();
		public void OnWalkerArrived() => CurrentState.OnWalkerArrived();
		public void OnPlayerSpotted(Transform playerTransform) => CurrentState.OnPlayerSpotted(playerTransform);
	}
}
