/*
 * Counts game overs in a static counter that survives scene loads, and shows the "video" ad on
 * every fifth one if an ad is ready.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdManager : MonoBehaviour {

	private static int loadCount = 1;

	void OnEnable () {
		EventManager.gameOverEventHandler += PlayAd;
	}

	void OnDisable () {
		EventManager.gameOverEventHandler -= PlayAd;
	}

	private void PlayAd (object sender, EventArgs e) {
		if (loadCount % 5 == 0 && Advertisement.IsReady()) {
			Advertisement.Show("video");
		}
		loadCount++;
	}
}
