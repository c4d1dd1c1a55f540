/*
 * Plays the chosen UI sound on an NGUI click, unless the sound is None.
 */
using UnityEngine;

public class UIClickSound : MonoBehaviour
{
    public SoundEffect SoundEffectType;

    void OnClick()
    {
        if(SoundEffectType != SoundEffect.None)
            AudioController.Instance.PlayUISoundEffect(SoundEffectType);
    }
}
