using UnityEngine;

/// <summary>
/// An item lying in the room; once its puzzle releases it, a click puts it into the inventory.
/// </summary>
public class Collectable : MonoBehaviour
{
    [SerializeField] private ItemDataSO item;
    public bool isCollectable;

    public void Collect() //Used by ClickableButtonWithNewEventSystem
    {
        if (!isCollectable)
            return;

        Inventory.Instance.AddItem(item);
        gameObject.SetActive(false);
    }
}
