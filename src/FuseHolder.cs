/*
 * A fuse slot that stays inert until released. SetReleased, called by the screwdriver panel when
 * it opens, allows the slot to become clickable. Clicking with the fuse item selected shows the
 * inserted fuse, raises an event, and removes the fuse from the inventory, after which the slot
 * never becomes interactive again.
 */
using EventsAsSO;
using UnityEngine;

public class FuseHolder : MonoBehaviour
{
    [SerializeField] private ItemDataSO fuseItem;
    [SerializeField] private GameObject clickableArea;
    [SerializeField] private GameObject insertedFuse;
    [SerializeField] private GameEvent onFuseInserted;

    private bool isInteractive;
    private bool isSolved;
    private bool isReleased;

    private void Awake()
    {
        SetInteractive(false);
        isSolved = false;
        insertedFuse.SetActive(false);
        isReleased = false;
    }

    public void SetInteractive(bool isInteractive)
    {
        if (isSolved && isInteractive)
            return;

        // Before SetReleased, enabling is refused, while disabling is always allowed.
        if (isInteractive && !isReleased)
            return;

        this.isInteractive = isInteractive;
        clickableArea.SetActive(isInteractive);
    }

    public void SetReleased()
    {
        isReleased = true;
        SetInteractive(true);
    }

    public void TryInsertingFuse() //called by ClickableSolvableObject
    {
        if (isSolved)
            return;

        // Only the exact fuse item reference counts, so anything else, including no selection,
        // leaves the slot untouched.
        if (Inventory.Instance.GetSelectedItem() != fuseItem)
            return;

        SetInteractive(false);
        isSolved = true;
        FuseInserted();

        Inventory.Instance.RemoveItem(fuseItem);
    }

    private void FuseInserted()
    {
        insertedFuse.SetActive(true);
        onFuseInserted?.Raise();
    }
}
