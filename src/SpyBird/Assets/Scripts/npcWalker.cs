/*
 * Moves an NPC along a path from level.FindPath by setting its Rigidbody2D velocity toward the
 * first remaining waypoint each frame. It raises Arrived once the path is used up, and keeps a
 * running average of recent movement directions for facing. GoTo starts a new path and clears the
 * arrival flag; Stop and Resume pause and continue without discarding the path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaldaren {
	public class npcWalker : MonoBehaviour {
		public event Action Arrived;

		[SerializeField] level _level = default;
		[SerializeField] float _walkSpeed = 10f;
		[SerializeField] float _waypointDistanceThreshold = 1f;

		bool _arrived;

		Rigidbody2D _rb;

		List<Vector2> _currentPath = null;
		bool _stopped = false;



		const int DIR_BUFFER_SIZE = 20;
		List<Vector2> _directionBuffer = new List<Vector2>();
		public Vector2 SmoothedWalkDirection { get; private set; }

		// Start is called before the first frame update
		void Start() {
			_rb = GetComponent<Rigidbody2D>();
		}

		// Update is called once per frame
		void Update() {
			// An empty path, including a failed GoTo, keeps the body still and returns before
			// Arrived can fire.
			if(_currentPath == null || _currentPath.Count == 0) {
				_rb.velocity = Vector2.zero;
				return;
			}

			// At most one waypoint is dropped per frame, once the NPC is within the threshold
			// distance of it.
			if(Vector2.Distance(transform.position, _currentPath[0]) <= _waypointDistanceThreshold) {
				_currentPath.RemoveAt(0);
			}

			if(_currentPath.Count > 0) {
				if(!_stopped) {
					Vector2 dir = (_currentPath[0] - (Vector2)transform.position).normalized;
					_rb.velocity = dir * _walkSpeed;
				}
			} else {
				// _arrived is set only when a handler is subscribed, so Arrived fires once per
				// GoTo.
				if(!_arrived && Arrived != null) {
					_arrived = true;
					Arrived.Invoke();
				}
			}

			updateSmoothedDirection();
		}

		public void GoTo(Vector2 targetPosition, float speed) {
			_arrived = false;
			_stopped = false;
			_walkSpeed = speed;
			_currentPath = _level.FindPath(transform.position, targetPosition);
			if(_currentPath.Count == 0) {
				Debug.Log("PATHFINDING FAILED");
			}
		}

		public void Stop() {
			_stopped = true;
			_rb.velocity = Vector2.zero;
		}

		public void Resume() {
			_stopped = false;
		}

		void updateSmoothedDirection() {
			// Only frames with movement are buffered, so the smoothed direction keeps pointing the
			// last way walked after stopping.
			Vector2 currDir = _rb.velocity.normalized;
			if(currDir.sqrMagnitude > 0f) {
				_directionBuffer.Add(currDir);
			}

			if(_directionBuffer.Count > DIR_BUFFER_SIZE) {
				_directionBuffer.RemoveAt(0);
			}

			Vector2 sum = Vector2.zero;

			// Every sample is weighted 1/20 no matter how many are stored, so a short buffer gives
			// a shorter vector: five identical unit directions sum to length 0.25.
			float factor = 1f / DIR_BUFFER_SIZE;
			for(int i = 0; i < _directionBuffer.Count; ++i) {
				sum += _directionBuffer[i] * factor;
			}

			SmoothedWalkDirection = sum;

			Debug.DrawLine(transform.position, transform.position + (Vector3)SmoothedWalkDirection, Color.cyan);
		}
	}
}
