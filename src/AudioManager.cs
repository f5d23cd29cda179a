/*
 * Plays background music and sound effects through two AudioSource components on the same object:
 * index 0 for music and index 1 for effects. Awake keeps the first instance as the static instance
 * and destroys later copies, and Start makes it survive scene loads and starts the menu music.
 * Each music change stops the current track, fades the music volume toward _musicVolume with
 * DOTween and plays the new clip. Effects reuse one source, so a new effect replaces the clip of
 * the previous one. isAudioActive gates every play call, and Update restarts the menu music
 * whenever nothing is playing and music is not paused.
 */
using UnityEngine;
using DG.Tweening;

public class AudioManager : MonoBehaviour {

    public static AudioManager instance;

    public float _musicVolume;

    // musicas
    public AudioClip _musicaMenu;
    public AudioClip _musicaJogo;

    // SoundsEffects
    public AudioClip _sfxCorreto;
    public AudioClip _sfxErrado;
    public AudioClip _sfxViraCarta;
    public AudioClip _sfxClick;

    // track
    private const int AUDIOSOURCE_MUSICAS = 0;
    private const int AUDIOSOURCE_SFX = 1;
    AudioSource[] _arrayAudioSources;
    AudioSource _sourceMusica;
    AudioSource _sourceSFX;

    bool isPaused;
    bool isAudioActive = true;

    public bool IsAudioActive
    {
        get { return isAudioActive; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Needs at least two AudioSource components in this order on the object, or the index
        // below throws.
        _arrayAudioSources = GetComponents<AudioSource>();
        _sourceMusica = _arrayAudioSources[AUDIOSOURCE_MUSICAS];
        _sourceMusica.volume = _musicVolume;
        _sourceSFX = _arrayAudioSources[AUDIOSOURCE_SFX];
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        TocarMusicaMenu();
    }

    void Update()
    {
        // When any track finishes on its own, this starts the menu music again.
        if (!_sourceMusica.isPlaying && !isPaused)
        {
            TocarMusicaMenu();
        }
    }

    public void PararMusicaAnterior()
    {
        float endValue = 0.0f;
        if (_sourceMusica.isPlaying)
        {
            _sourceMusica.DOFade(endValue, 0.5f);
        }
        _sourceMusica.Stop();
    }

    public void TocarMusicaMenu()
    {
        PararMusicaAnterior();

        if (isAudioActive)
        {
            _sourceMusica.clip = _musicaMenu;
            _sourceMusica.DOFade(_musicVolume, 0.5f);
            _sourceMusica.Play();
        }
    }

    public void TocarMusicaJogo()
    {
        PararMusicaAnterior();

        if (isAudioActive)
        {
            _sourceMusica.clip = _musicaJogo;
            _sourceMusica.DOFade(_musicVolume, 0.5f);
            _sourceMusica.Play();
        }
    }

    public void TocarSfxClick()
    {
        if (isAudioActive)
        {
            _sourceSFX.clip = _sfxClick;
            _sourceSFX.Play();
        }
    }

    public void TocarSfxViraCarta()
    {
        if (isAudioActive)
        {
            _sourceSFX.clip = _sfxViraCarta;
            _sourceSFX.Play();
        }
    }

    public void ToggleAudioActive()
    {
        isAudioActive = !isAudioActive;

        // Muting fades the music to 0 and unmuting fades it back to _musicVolume over 0.5 s, while
        // the clip keeps playing; effects are muted only by the flag check.
        var endValue = isAudioActive ? _musicVolume : 0.0f;
        _sourceMusica.DOFade(endValue, 0.5f);
    }

    public void TocarSfxAcertoErro(bool isCorrect)
    {
        if (isAudioActive)
        {
            if (isCorrect)
            {
                _sourceSFX.clip = _sfxCorreto;
            }
            else
            {
                _sourceSFX.clip = _sfxErrado;
            }
            _sourceSFX.Play();
        }
    }

    public string WhichMusicIsPlaying()
    {
        // Throws if no music clip has been assigned yet.
        return _sourceMusica.clip.name;
    }

    public void _ToggleMusicPause(bool doPause)
    {
        if (doPause)
        {
            // isPaused stops Update from treating the paused, non-playing source as finished and
            // restarting the menu music.
            isPaused = true;
            _sourceMusica.Pause();
        }
        else
        {
            isPaused = false;
            _sourceMusica.UnPause();
        }
    }
}
