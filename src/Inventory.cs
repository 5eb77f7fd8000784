using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collected items, one of which may be selected for use on a puzzle.
/// </summary>
public class Inventory : MonoBehaviour
{
    public static Inventory Instance { get; private set; }

    private readonly List<ItemDataSO> items = new();
    private ItemDataSO selectedItem;

    private void Awake()
    {
        Instance = this;
    }

    public void AddItem(ItemDataSO item)
    {
        items.Add(item);
        Debug.Log("Item " + item.name + " added");
    }

    public void SelectItem(ItemDataSO item) //Used by the inventory slots
    {
        if (!items.Contains(item))
            return;

        selectedItem = item;
        Debug.Log("Item " + item.name + " selected");
    }

    public ItemDataSO GetSelectedItem()
    {
        return selectedItem;
    }

    public void RemoveSelectedItem()
    {
        RemoveItem(selectedItem);
    }

    public void RemoveItem(ItemDataSO item)
    {
        if (!items.Remove(item))
            return;

        if (selectedItem == item)
            selectedItem = null;

        Debug.Log("Item " + item.name + " removed");
    }
}
