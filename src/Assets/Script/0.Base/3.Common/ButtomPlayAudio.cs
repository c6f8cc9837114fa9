/*
 * Hooks the sibling Button's click in Start so every click plays the button-click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPlayAudio : MonoBehaviour
{    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(PlayAudio);
    }

    public void PlayAudio()
    {
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
    }
}
