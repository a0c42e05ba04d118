using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlaySoundBehaviour : MonoBehaviour
{
    private AudioSource _audioSource;

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Starts the song, or resumes it after PauseSong; does nothing while it plays.
    /// </summary>
    public void PlaySong()
    {
        if (!_audioSource.isPlaying)
        {
            _audioSource.Play();
        }
    }

    public void PauseSong()
    {
        _audioSource.Pause();
    }
}
