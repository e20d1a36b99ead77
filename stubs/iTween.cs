// Stand-in for iTween, the tweening library from the Unity Asset Store: shaking only animates in Unity, so here it does nothing.
using UnityEngine;

public class iTween {

	public static void ShakePosition (GameObject target, Vector3 amount, float time) {
	}
}
