/*
 * Item data on a component, and one item category, Block.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public ItemType type;
    public int itemId;
    public bool inInventory;
    public int maxCount;
    public int count;
}


public enum ItemType
{
    Block,
}
