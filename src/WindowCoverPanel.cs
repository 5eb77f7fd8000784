/*
 * A window cover fastened by bolts. Each CheckIfSolved call counts one bolt. At zero, the plate
 * slides 1 unit down over 0.7 s and is deactivated, the hidden content is shown and made
 * collectable, and the wrench is removed from the inventory. The bolts array is used only for its
 * length.
 */
using NaughtyAttributes;
using PrimeTween;
using UnityEngine;

public class WindowCoverPanel : MonoBehaviour
{
    [SerializeField] private GameObject releasableContent;
    [SerializeField] private GameObject coveringPlate;
    [SerializeField] private WrenchBolt[] bolts;
    [SerializeField] private ItemDataSO wrenchItem;
    private bool isSolved;
    private int numberOfBolts;

    private void Awake()
    {
        isSolved = false;
        numberOfBolts = bolts.Length;
        releasableContent.SetActive(false);
    }

    [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void Open()
    {
        float animDuration = 0.7f;

        Tween.PositionY(coveringPlate.transform, coveringPlate.transform.position.y - 1, animDuration, Ease.InSine).OnComplete(() =>
        {
            coveringPlate.SetActive(false);
        });
    }


    public void CheckIfSolved()
    {
        // Once the cover is open, further calls neither count down nor repeat the release.
        if (isSolved)
            return;

        numberOfBolts--;

        // With 3 bolts, the first two calls return here and the third opens the cover.
        if (numberOfBolts > 0)
            return;

        Open();

        ReleaseContent();
        isSolved = true;

        Inventory.Instance.RemoveItem(wrenchItem);
    }

    private void ReleaseContent()
    {
        // Activating first matters, because GetComponentsInChildren skips inactive objects by
        // default and would otherwise find no collectables.
        releasableContent.SetActive(true);
        Collectable[] collectables = releasableContent.GetComponentsInChildren<Collectable>();

        foreach (Collectable collectable in collectables)
            collectable.isCollectable = true;
    }
}
