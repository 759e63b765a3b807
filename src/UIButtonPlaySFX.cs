/*
 * Plays the shared button sound through AudioManager whenever this GameObject's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonPlaySFX : MonoBehaviour {
    private void Start() {
        GetComponent<Button>().onClick.AddListener(ButtonClicked);
    }

    private void ButtonClicked() {
        AudioManager.Instance.PlayButtonSFX();
    }
}
