/*
 * Fog effects on the ground and walls, each with separate visual and audio objects that all start
 * inactive and are switched on one at a time. A sound starts when its object is activated and ends
 * when its AudioSource volume is faded to zero over 2 seconds.
 */
using UnityEngine;
using PrimeTween;

public class PurpleFog : MonoBehaviour
{
    [SerializeField] private GameObject fogAtGroundVisuals;
    [SerializeField] private GameObject fogAtGroundAudio;
    [SerializeField] private GameObject fogAtWallsVisuals;
    [SerializeField] private GameObject fogAtWallsAudio;

    private void Awake()
    {
        fogAtGroundVisuals.SetActive(false);
        fogAtGroundAudio.SetActive(false);
        fogAtWallsVisuals.SetActive(false);
        fogAtWallsAudio.SetActive(false);
    }

    public void ShowFogAtGround()
    {
        fogAtGroundVisuals.SetActive(true);
    }

    public void PlayFogAtGroundSound()
    {
        fogAtGroundAudio.SetActive(true);
    }

    public void ShowFogAtWalls()
    {
        fogAtWallsVisuals.SetActive(true);
    }

    public void PlayFogAtWallsSound()
    {
        fogAtWallsAudio.SetActive(true);
    }

    public void FadeOutSound()
    {
        float fadeDuration = 2f;
        // Only the volume is faded, of a sound never played too; each audio object must contain an
        // AudioSource.
        Tween.AudioVolume(fogAtGroundAudio.GetComponentInChildren<AudioSource>(true), 0, fadeDuration, Ease.OutSine);
        Tween.AudioVolume(fogAtWallsAudio.GetComponentInChildren<AudioSource>(true), 0, fadeDuration, Ease.OutSine);
    }

    public void StopVisuals()
    {
        // The audio objects stay active here, and FadeOutSound is what silences them.
        fogAtGroundVisuals.SetActive(false);
        fogAtWallsVisuals.SetActive(false);
    }
}
