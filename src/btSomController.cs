/*
 * Shows the enabled or disabled sound sprite from AudioManager.instance.IsAudioActive;
 * ToggleSprite must be called again after the audio is toggled, since nothing here watches the
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class btSomController : MonoBehaviour
{
    [SerializeField]
    Sprite soundEnable;
    [SerializeField]
    Sprite soundDisable;
    Image btnImage;

    void Awake()
    {
    }

    void Start()
    {
        btnImage = GetComponent<Image>();
        ToggleSprite();
    }

    public void ToggleSprite()
    {
        if (AudioManager.instance.IsAudioActive)
        {
            btnImage.sprite = soundEnable;
        }
        else
        {
            btnImage.sprite = soundDisable;
        }
    }
}
