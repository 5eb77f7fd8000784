/*
 * A panel held shut by screws. Until solved, SetInteractive forwards interaction to every screw.
 * Each CheckIfSolved call counts down one screw. When the count reaches zero, the covering plate
 * slides away, the hidden content is shown and made collectable, the fuse holder behind it is
 * released, and the screwdriver leaves the inventory.
 */
using NaughtyAttributes;
using PrimeTween;
using UnityEngine;

public class ScrewdriverPanel : MonoBehaviour
{
    [SerializeField] private GameObject releasableContent;
    [SerializeField] private GameObject coveringPlate;
    [SerializeField] private ScrewdriverScrew[] screws;
    [SerializeField] private FuseHolder fuseHolder;
    [SerializeField] private ItemDataSO screwdriverItem;

    private bool isInteractive;
    private bool isSolved;
    private int numberOfScrews;

    private void Awake()
    {
        SetInteractive(false);
        isSolved = false;
        numberOfScrews = screws.Length;
        releasableContent.SetActive(false);
    }

    public void SetInteractive(bool isInteractive)
    {
        if (isSolved && isInteractive)
            return;

        this.isInteractive = isInteractive;

        for (int i = 0; i < screws.Length; i++)
            screws[i].SetInteractive(isInteractive);
    }

    [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void Open()
    {
        float animDuration = 0.7f;

        // The plate slides 1 unit down in world Y over 0.7 s and is then deactivated.
        Tween.PositionY(coveringPlate.transform, coveringPlate.transform.position.y - 1, animDuration, Ease.InSine).OnComplete(() =>
        {
            coveringPlate.SetActive(false);
        });
    }

    public void CheckIfSolved()
    {
        // Each call counts one screw from the total set in Awake: with 4 screws, the fourth call
        // opens the panel.
        numberOfScrews--;

        if (numberOfScrews > 0)
            return;

        Open();

        SetInteractive(false);
        ReleaseContent();
        isSolved = true;

        Inventory.Instance.RemoveItem(screwdriverItem);
    }

    private void ReleaseContent()
    {
        // Activating first matters, because GetComponentsInChildren skips inactive objects by
        // default and would otherwise miss the collectables.
        releasableContent.SetActive(true);
        Collectable[] collectables = releasableContent.GetComponentsInChildren<Collectable>();

        foreach (Collectable collectable in collectables)
            collectable.isCollectable = true;

        // This lets the fuse holder become interactive; until now it refuses.
        fuseHolder.SetReleased();
    }
}
