/*
 * Runs one guard: it wires a per-guard aiStateMachine to the npcWalker's arrival event and the
 * viewCone's sighting event, and gives the states a small API for moving, aiming the cone and
 * playing effects. A static counter shared by every guard in the loaded scene counts guards still
 * standing, and when it drops to zero the level is won through defendedScreen. Trigger hits from
 * "aoe" objects switch states: a stun effect always stuns, and a bat hit knocks out only a guard
 * that is already stunned.
 */
using UnityEngine;
using DG.Tweening;

namespace Zaldaren {
	public class Guard : MonoBehaviour {
		/// <summary>
		/// Static, so it outlives scene loads; title and bustedScreen reset it before a scene's
		/// guards register again in Start.
		/// </summary>
		static int _npcCount = 0;
		public static void AddNPC() {
			Debug.Log("NPC added, new count: " + _npcCount);
			_npcCount++;
		}

		public static void KnockOutNPC() {
			_npcCount--;
			Debug.Log("NPCs remaining: " + _npcCount);
			// Only the exact step to zero triggers the win, after the one-second delay in
			// defendedScreen.
			if(_npcCount == 0) {
				defendedScreen.Instance.Defended_Delayed();
			}
		}

		public static void ResetNPCCount() {
			_npcCount = 0;
		}

		[SerializeField] npcWalker _walker = default;
		[SerializeField] viewCone _view = default;
		[SerializeField] Transform _sprite = default;
		[SerializeField] SpriteRenderer _spriteRenderer = default;
		[SerializeField] GameObject _crossEyes = default;
		[SerializeField] Transform _spiral = default;

		[System.Serializable] public struct RoamingWaypoint {
			public Transform Target;
			public float waitTime;
		}

		[SerializeField] RoamingWaypoint[] _roamingWaypoints = default;

		aiStateMachine _sm;

		public bool ViewRotationOverride = false;

		public Vector3 Position {
			get { return transform.position; }
		}

		public bool PlayerInSight {
			get { return _view.PlayerInSight; }
		}

		public bool IsStunned {
			get { return _sm.CurrentState == _sm.StunnedState; }
		}

		public bool IsKnockedOut {
			get { return _sm.CurrentState == _sm.KnockedOutState; }
		}

		public Vector2 WalkDir {
			get { return _walker.SmoothedWalkDirection; }
		}

		// Start is called before the first frame update
		void Start() {
			AddNPC();
			// The machine and its roam waypoints are set before the event subscriptions, so
			// neither handler can fire on a machine that does not exist yet.
			_sm = new aiStateMachine(this);
			_sm.RoamState.SetWaypoints(_roamingWaypoints);
			_sm.SetState(_sm.RoamState);
			_walker.Arrived += _sm.OnWalkerArrived;
			_view.PlayerSpotted += _sm.OnPlayerSpotted;
		}

		// Update is called once per frame
		void Update() {
			// The smoothed direction stays non-zero after the walker stops, so the cone keeps its
			// last heading; states can set ViewRotationOverride to aim it themselves.
			if(_walker.SmoothedWalkDirection.sqrMagnitude > 0f && !ViewRotationOverride) {
				LookAtWithX(_walker.SmoothedWalkDirection);
			}
			_sm.DoUpdate();
		}

		public void LookAtWithX(Vector3 dir) {
			// LookRotation points forward along -dir, and the extra 90 degrees about Y turns the
			// local right axis onto dir, which is the axis viewCone casts its rays along.
			Quaternion rot = Quaternion.LookRotation(-dir, transform.up) * Quaternion.Euler(new Vector3(0f, 90f, 0f));
			_view.transform.rotation = rot;
		}

		public void RotateViewConeToDirection(Vector3 dir, float time) {
			Quaternion rot = Quaternion.LookRotation(-dir, transform.up) * Quaternion.Euler(new Vector3(0f, 90f, 0f));
			// Same rotation as LookAtWithX, but tweened over time seconds instead of set at once.
			_view.transform.DORotate(rot.eulerAngles, time);
		}

		public void GoTo(Vector2 position, float speed) {
			_walker.GoTo(position, speed);
		}

		public void Stop() {
			_walker.Stop();
		}

		public void Resume() {
			_walker.Resume();
		}

		public void SetConeSize(float angle, float time) {
			_view.SetConeSize(angle, time);
		}

		public void SetConeVisible(bool visible) {
			_view.gameObject.SetActive(visible);
		}

		public void PunchSprite(float factor, float time) {
			_sprite.DOShakeScale(time, 0.5f, 10, 90, true);
		}

		public void KnockOut() {
			_crossEyes.SetActive(true);
			_spriteRenderer.color = Color.gray;
			KnockOutNPC();
		}

		private void OnTriggerEnter2D(Collider2D collider) {
			if(collider.gameObject.CompareTag("aoe")) {
				areaOfEffect aoe = collider.gameObject.GetComponent<areaOfEffect>();
				switch(aoe.Type) {
					case areaOfEffect.EffectType.Stun:
						_sm.SetState(_sm.StunnedState);
						break;
					case areaOfEffect.EffectType.Bat:
						if(IsStunned) {
							_sm.SetState(_sm.KnockedOutState);
						}
						break;
				}
			}
		}

		public void StartSpiral(int times, System.Action finishedCallback) {
			_spiral.gameObject.SetActive(true);
			// Each loop adds 180 degrees over 0.5 s, so times = 4 gives two full turns in 2 s
			// before the callback.
			_spiral.DORotate(new Vector3(0f, 0f, 180f), 0.5f).SetLoops(times, LoopType.Incremental).OnComplete(() => {
				_spiral.gameObject.SetActive(false);
				if(finishedCallback != null) {
					finishedCallback.Invoke();
				}
			});
		}

		public void StopSpiral() {
			// Killing the tween skips OnComplete, so a callback passed to StartSpiral is not run.
			_spiral.DOKill();
			_spiral.gameObject.SetActive(false);
		}
	}
}
