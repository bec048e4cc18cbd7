/*
 * Pauses the game and fades in the busted overlay; a confirm press afterwards reloads the current
 * scene with the guard count reset.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zaldaren {
	public class bustedScreen : MonoBehaviour {
		public static bustedScreen Instance;
		CanvasGroup _cg;

		bool _busted = false;

		void Awake() {
			Instance = this;
			_cg = GetComponent<CanvasGroup>();
		}

		// Update is called once per frame
		void Update() {
			if(Input.GetButtonDown("a") || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
				if(_busted) {
					Reset();
				}
			}
		}

		public void Busted() {
			// SetUpdate(true) lets the fade run while timeScale is 0.
			_cg.DOFade(1f, 0.5f).SetUpdate(true);
			Time.timeScale = 0f;
			_busted = true;
		}

		public void Reset() {
			_cg.alpha = 0f;
			Time.timeScale = 1f;
			Guard.ResetNPCCount();
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}
	}
}
