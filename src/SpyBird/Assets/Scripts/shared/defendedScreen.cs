/*
 * Shows the level-won overlay and, after a confirm press, loads the scene with build index
 * NextLevel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zaldaren {
	public class defendedScreen : MonoBehaviour {
		public static defendedScreen Instance;
		CanvasGroup _cg;

		bool _defended = false;

		public int NextLevel = default;

		void Awake() {
			// Restores normal time when a scene loads, because Defended leaves timeScale at 0.
			Time.timeScale = 1f;
			Instance = this;
			_cg = GetComponent<CanvasGroup>();
		}

		// Update is called once per frame
		void Update() {
			if(Input.GetKeyDown(KeyCode.R)) {
				// R only hides the overlay and restores time; it does not clear _defended or
				// reload.
				Reset();
			}

			if(Input.GetButtonDown("a") || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
				if(_defended) {
					SceneManager.LoadScene(NextLevel);
				}
			}
		}

		public void Defended() {
			_cg.DOFade(1f, 0.5f).SetUpdate(true);
			Time.timeScale = 0f;
			_defended = true;
		}

		public void Defended_Delayed() {
			// Invoke uses scaled time, so the one-second delay passes only while the game is
			// running.
			Invoke("Defended", 1f);
		}

		public void Reset() {
			_cg.alpha = 0f;
			Time.timeScale = 1f;
		}
	}
}
