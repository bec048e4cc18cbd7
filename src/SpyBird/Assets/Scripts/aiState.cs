/*
 * Contract that each AI state implements for aiStateMachine to call.
 */
using UnityEngine;

namespace Zaldaren {
	public interface aiState {
		void Activate();
		void Deactivate();
		void DoUpdate();

		void OnWalkerArrived();
		void OnPlayerSpotted(Transform playerTransform);
	}
}
