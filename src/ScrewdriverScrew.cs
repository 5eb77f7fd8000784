/*
 * A single screw on the screwdriver panel. TryRemove succeeds once, and only while the screw is
 * interactive and the screwdriver is selected. The screw then spins four turns while moving to
 * local Z 0.025, raises its removal event when the move finishes, and destroys itself a few frames
 * later.
 */
using UnityEngine;
using PrimeTween;
using System.Collections;
using EventsAsSO;

public class ScrewdriverScrew : MonoBehaviour
{
    [SerializeField] private GameEvent onScrewRemoved;
    [SerializeField] private ItemDataSO screwdriverItem;

    // Audio
    [SerializeField] private AudioClip audioClip;

    private bool isRemoved;
    private bool isInteractive;

    private void Awake()
    {
        isRemoved = false;
        isInteractive = false;
    }

    public void SetInteractive(bool isInteractive)
    {
        this.isInteractive = isInteractive;
    }

    public void TryRemove()
    {
        // A removed screw ignores further clicks, so its event fires at most once.
        if (!isInteractive || isRemoved)
            return;

        if (Inventory.Instance.GetSelectedItem() != screwdriverItem)
            return;

        isRemoved = true;
        Visualize();
    }

    private void Visualize()
    {
        float animDuration = 0.4f; //must be a bit more that rot duration
        AudioManager.Instance.PlaySfx(audioClip, UnityEngine.Random.Range(0.98f, 1.02f), animDuration);

        Vector3 orgRot = transform.localRotation.eulerAngles;
        Vector3 newRot = orgRot + new Vector3(0, 0, -1440); // rotate 4 times

        // The spin uses 95% of the duration (0.38 s), so it ends before the 0.4 s move whose
        // completion raises the event.
        Tween.LocalEulerAngles(transform, orgRot, newRot, animDuration * 0.95f, Ease.Default);
        Tween.LocalPositionZ(transform, 0.025f, animDuration, Ease.InOutSine).OnComplete(() =>
        {
            onScrewRemoved?.Raise();
            StartCoroutine(DestroyDelayed());
        });
    }

    private IEnumerator DestroyDelayed()
    {
        // Three end-of-frame waits pass before the object is destroyed.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }
}
