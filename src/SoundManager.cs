using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Music and sound effects, kept across scenes. AudioResources plays the music; each effect plays
/// on an AudioSource of its own at the given place. The switches are saved as "On" or "Off" under
/// "MusicState" and "SfxState"; a switch never saved is on.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource AudioResources;
    [Range(0, 1)] public float MusicVolume = 1f;
    [Range(0, 1)] public float SfxVolume = 1f;
    public float FadeDuration = 0.5f;

    private readonly List<AudioSource> _loopingSounds = new List<AudioSource>();

    public bool MusicOn
    {
        get { return PlayerPrefs.GetString("MusicState", "On") == "On"; }
        set { PlayerPrefs.SetString("MusicState", value ? "On" : "Off"); }
    }

    public bool SfxOn
    {
        get { return PlayerPrefs.GetString("SfxState", "On") == "On"; }
        set { PlayerPrefs.SetString("SfxState", value ? "On" : "Off"); }
    }

    protected override void Awake()
    {
        if (!KeepAcrossScenes())
        {
            return;
        }
        AudioResources.loop = true;
        AudioResources.volume = MusicVolume;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Each scene starts with the music playing when music is on, so music stopped for a win or a
    /// level-up comes back in the next scene.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (MusicOn && !AudioResources.isPlaying)
        {
            AudioResources.Play();
        }
    }

    /// <summary>
    /// Plays the music.
    /// </summary>
    public void PlaySound()
    {
        AudioResources.Play();
    }

    /// <summary>
    /// Plays an effect at location, at SfxVolume, unless effects are off. A looping effect plays
    /// until StopSound; any other is removed once its clip has played.
    /// </summary>
    public void PlaySound(AudioClip sfx, Vector3 location, bool loop = false)
    {
        if (!SfxOn)
        {
            return;
        }
        GameObject temporaryAudioHost = new GameObject("TempAudio");
        temporaryAudioHost.transform.position = location;
        AudioSource audioSource = temporaryAudioHost.AddComponent<AudioSource>();
        audioSource.clip = sfx;
        audioSource.volume = SfxVolume;
        audioSource.loop = loop;
        audioSource.Play();
        if (loop)
        {
            _loopingSounds.Add(audioSource);
        }
        else
        {
            Destroy(temporaryAudioHost, sfx.length);
        }
    }

    /// <summary>
    /// Stops the music and every looping effect.
    /// </summary>
    public void StopSound()
    {
        AudioResources.Stop();
        foreach (var audioSource in _loopingSounds)
        {
            if (audioSource != null)
            {
                Destroy(audioSource.gameObject);
            }
        }
        _loopingSounds.Clear();
    }

    public void PauseSound()
    {
        AudioResources.Pause();
    }

    /// <summary>
    /// Brings the music volume up from silence to MusicVolume over FadeDuration.
    /// </summary>
    public void FadeAudioOn()
    {
        AudioResources.volume = 0f;
        DOTween.To(() => AudioResources.volume, volume => AudioResources.volume = volume, MusicVolume, FadeDuration);
    }

    /// <summary>
    /// Brings the music volume down to silence over FadeDuration.
    /// </summary>
    public void FadeAudioOff()
    {
        DOTween.To(() => AudioResources.volume, volume => AudioResources.volume = volume, 0f, FadeDuration);
    }
}
