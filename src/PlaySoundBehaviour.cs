using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlaySoundBehaviour : MonoBehaviour
{
    public AudioSource AudioSource;

    void Awake()
    {
        if (AudioSource == null)
        {
            AudioSource = GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Starts the song, or resumes it after PauseSong; does nothing while it plays.
    /// </summary>
    public void PlaySong()
    {
        if (!AudioSource.isPlaying)
        {
            AudioSource.Play();
        }
    }

    public void PauseSong()
    {
        AudioSource.Pause();
    }
}
