using UnityEngine;

/// <summary>
/// An item's asset; items are compared by identity.
/// </summary>
[CreateAssetMenu(fileName = "ItemData", menuName = "ScriptableObjects/Item Data")]
public class ItemDataSO : ScriptableObject
{
}
