/*
 * Title screen: clears the static guard count and loads nextScene on any confirm press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaldaren;

public class title : MonoBehaviour
{
	public int nextScene = 0;

	void Awake() {
		Guard.ResetNPCCount();
	}

	// Update is called once per frame
	void Update() {
		if(Input.GetButtonDown("a") || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
			SceneManager.LoadScene(nextScene);
		}
	}
}
