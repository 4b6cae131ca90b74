/*
 * Plays sound 0 through SoundController whenever the sibling Button is clicked, and listens only
 * while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnClickPlaySound : MonoBehaviour
{
    void OnEnable()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(playSound);
    }
    void OnDisable()
    {
        gameObject.GetComponent<Button>().onClick.RemoveListener(playSound);
    }
    void playSound()
    {
        SoundController.instance._playSound(0);
    }
}
