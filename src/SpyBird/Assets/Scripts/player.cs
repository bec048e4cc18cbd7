/*
 * Moves the player from the "h" and "v" axes and swings a bat on "a" once the bat object has been
 * turned on. Touching a guard that is neither stunned nor knocked out shows the busted screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Zaldaren {
	public class player : MonoBehaviour {
		public static player Instance;

		[SerializeField] float _speed = 10f;

		[Header("BAT")]
		[SerializeField] GameObject _batObj = default;
		[SerializeField] GameObject _keyObj = default;
		[SerializeField] GameObject _batCollider = default;
		    

		Rigidbody2D _rb;

		bool _batSwinging = false;

		void Awake() {
			Instance = this;
		}

		void Start() {
			_rb = GetComponent<Rigidbody2D>();
		}

		// Update is called once per frame
		void Update() {
			Vector2 rawDir = new Vector2(Input.GetAxis("h"), Input.GetAxis("v"));
			// Clamping the length to 1 keeps diagonal input at _speed while still allowing slower
			// analog input.
			float mag = Mathf.Clamp01(rawDir.magnitude);
			Vector2 dir = rawDir.normalized * mag;
			_rb.velocity = dir * _speed;

			if(Input.GetButtonDown("a") && _batObj.activeSelf) {
				SwingBat();
			}
		}

		/// <summary>
		/// Key ownership is simply whether the key object is active.
		/// </summary>
		public bool HasKey { get { return _keyObj.activeSelf; } }

		private void OnCollisionEnter2D(Collision2D collision) {
			if(collision.collider.gameObject.CompareTag("enemy")) {
				Guard hitNPC = collision.collider.transform.GetComponentInParent<Guard>();
				if(!hitNPC.IsStunned && !hitNPC.IsKnockedOut) {
					bustedScreen.Instance.Busted();
				}
			}
		}

		public void EquipBat() {
			_batObj.SetActive(true);
		}

		public void EquipKey() {
			_keyObj.SetActive(true);
		}

		void SwingBat() {
			// The flag blocks new swings through the 0.5 s spin and the 0.7 s cooldown after it,
			// 1.2 s in all.
			if(!_batSwinging) {
				// The hit collider is active only while the bat spins.
				_batCollider.SetActive(true);
				_batSwinging = true;
				_batObj.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 0.5f, RotateMode.LocalAxisAdd).OnComplete(() => {
					_batCollider.SetActive(false);
					Invoke("CooldownBat", 0.7f);
				});
			}
		}

		void CooldownBat() {
			_batSwinging = false;
		}
	}
}
