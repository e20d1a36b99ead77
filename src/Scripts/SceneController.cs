using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class SceneController {

	private static string previousScene;

	// Blocks input, fades the canvas out and loads the scene; previousScene is kept for LoadPreviousScene.
	public static IEnumerator LoadScene (string previousScene, string sceneName, GameObject canvas, GameObject blockInput) {
		SceneController.previousScene = previousScene;
		blockInput.SetActive(true);
		yield return FadeEffect.FadeCanvas(canvas.GetComponent<CanvasGroup>(), 1.0f, 0.0f, 0.5f);
		SceneManager.LoadScene(sceneName);
	}

	public static IEnumerator LoadPreviousScene (GameObject canvas, GameObject blockInput) {
		return LoadScene(previousScene, previousScene, canvas, blockInput);
	}
}
