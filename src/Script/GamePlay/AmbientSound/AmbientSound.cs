/*
 * Holds one ambient sound's AudioSource with its SoundSource, world position and an outside flag,
 * exposed as read-only properties; the setters let an instance be reused, but the outside flag is
 * set only by the constructor.
 */
using UnityEngine;

public class AmbientSound
{
    private AudioSource audioSource;
    private SoundSource soundSource;
    private Vector3 position;
    private bool isOutside;

    public AudioSource AudioSource { get { return audioSource; } }
    public SoundSource SoundSource { get { return soundSource; } }
    public Vector3 Position { get { return position; } }
    public bool IsOutside { get { return isOutside; } }

    public AmbientSound(AudioSource audioSource, SoundSource soundSource, Vector3 position, bool isOutside = false)
    {
        this.audioSource = audioSource;
        this.soundSource = soundSource;
        this.position = position;
        this.isOutside = isOutside;
    }

    /// <summary>
    /// Replaces the SoundSource and position together, keeping the current AudioSource and outside
    /// flag.
    /// </summary>
    public void SetInit(SoundSource soundSource, Vector3 position)
    {
        this.soundSource = soundSource;
        this.position = position;
    }

    public void SetPosition(Vector3 position)
    {
        this.position = position;
    }

    public void SetAudioSource(AudioSource audioSource)
    {
        this.audioSource = audioSource;
    }
}
