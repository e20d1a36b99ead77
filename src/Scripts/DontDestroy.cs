/*
 * Keeps a single Music-tagged object alive across scene loads and destroys any duplicate.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	void Awake () {
		if (GameObject.FindGameObjectsWithTag("Music").Length > 1) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
}
