/*
 * Gives scene UI events a fixed target for audio calls: Awake points audiomanager at the existing
 * AudioManager.instance or instantiates the assigned prefab, and each public method forwards to
 * it.
 */
using UnityEngine;

public class AudioStaticBridge : MonoBehaviour {

    public AudioManager audiomanager;

    void Awake()
    {
        if (AudioManager.instance == null)
        {
            audiomanager = Instantiate(audiomanager);
        }
        else
        {
            audiomanager = AudioManager.instance;
        }
    }

    public void _SoundClick()
    {
        audiomanager.TocarSfxClick();
    }

    public void _ToggleAudioActive()
    {
        audiomanager.ToggleAudioActive();
    }

    public void _ToggleMusicPause(bool doPause)
    {
        audiomanager._ToggleMusicPause(doPause);
    }
}
