/*
 * Coroutine that sets a CanvasGroup's alpha once per frame, moving from the start value toward the
 * end value over duration seconds, then snaps it to endAlpha.
 */
using UnityEngine;
using System.Collections;

public class FadeEffect : MonoBehaviour {
	public static IEnumerator FadeCanvas(CanvasGroup canvas, float startAlpha, float endAlpha, float duration) {
		float startTime = Time.time;
		float endTime = Time.time + duration;
		float elapsedTime = 0.0f;
		canvas.alpha = startAlpha;
		while (Time.time <= endTime) {
			elapsedTime = Time.time - startTime;
			// Equals elapsed/duration: duration 2 and elapsed 0.5 give 0.25, so a 1-to-0 fade
			// shows 0.75.
			float relativeAlpha = 1.0f / (duration / elapsedTime);
			if (startAlpha > endAlpha) {
				canvas.alpha = startAlpha - relativeAlpha;
			} else {
				canvas.alpha = startAlpha + relativeAlpha;
			}
			yield return new WaitForEndOfFrame();
		}
		canvas.alpha = endAlpha;
	}
}
