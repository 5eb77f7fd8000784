/*
 * A toggle button for the puzzle box. While interactive, Toggle flips its pressed state, sets
 * local Z to -0.03 when pressed and 0 when released, plays a click with a slight random variation,
 * and raises its game event.
 */
using PrimeTween;
using UnityEngine;

public class ButtonsBoxButton : MonoBehaviour
{
    [SerializeField] private EventsAsSO.GameEvent onButtonClicked;

    [SerializeField] private AudioClip audioClip;

    private bool isClicked;
    public bool IsClicked { get { return isClicked; } }

    private bool isInteractive;

    private void Awake()
    {
        isClicked = false;
        isInteractive = false;
    }

    public void SetInteractive(bool isInteractive)
    {
        this.isInteractive = isInteractive;
    }

    public void Toggle()
    {
        // Clicks that arrive before the box enables the button, or after the box is solved, do
        // nothing.
        if (!isInteractive)
            return;

        isClicked = !isClicked;
        Visualize();

        AudioManager.Instance.PlaySfx(audioClip, Random.Range(0.99f, 1.01f));

        onButtonClicked?.Raise();
    }

    private void Visualize()
    {
        Vector3 localPos = transform.localPosition;
        localPos.z = isClicked ? -0.03f : 0;
        transform.localPosition = localPos;
    }
}
