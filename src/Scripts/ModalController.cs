/*
 * Shows the localised no-network message in a modal when the offline event fires, and hides it
 * after five seconds or when OK is pressed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ModalController : MonoBehaviour {

    public Text modalText;
    public GameObject modal;

    void OnEnable () {
        EventManager.offlineEventHandler += ShowOfflineMessage;
    }

    void OnDisable () {
        EventManager.offlineEventHandler -= ShowOfflineMessage;
    }

    public void OnOk () {
        modal.SetActive(false);
    }

    public void ShowOfflineMessage (object sender, EventArgs e) {
        StartCoroutine(Show(LanguageManager.GetNoNetworkText()));
    }

    private IEnumerator Show (string message) {
        modalText.text = message;
        modal.SetActive(true);
        // Each event starts its own timer, so an earlier coroutine can hide a later modal early.
        yield return new WaitForSeconds(5.0f);
        modal.SetActive(false);
    }
}
