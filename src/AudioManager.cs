using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the sound effects of the room on one AudioSource.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }

    [SerializeField] private AudioSource sfxSource;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySfx(AudioClip clip, float pitch = 1f, float duration = 0f)
    {
        sfxSource.clip = clip;
        sfxSource.pitch = pitch;
        sfxSource.Play();

        // A duration cuts the sound to the length of the animation it goes with.
        if (duration > 0f)
            StartCoroutine(StopAfter(clip, duration));
    }

    private IEnumerator StopAfter(AudioClip clip, float duration)
    {
        yield return new WaitForSeconds(duration);

        if (sfxSource.clip == clip)
            sfxSource.Stop();
    }
}
