/*
 * Saves a non-empty typed name under KEY_PLAYER, then fades to the menu; an empty entry does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

	public InputField playerName;
	public GameObject canvas;
	public GameObject blockInput;

	public void OnEndEdit () {
		if (playerName.text.Length == 0) {
			return;
		}
		PreferencesManager.SetString(PreferencesManager.KEY_PLAYER, playerName.text);
		StartCoroutine(SceneController.LoadScene("", "Menu", canvas, blockInput));
	}
}
