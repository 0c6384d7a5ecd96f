/*
 * When the player touches it, the pickup goes into the first hotbar slot that is not full. That
 * slot is marked full, gets a copy of the item prefab as a child, and stores the Item reference.
 * The pickup is then destroyed. If every slot is full, the pickup stays in the world.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{

    private HotBar hotBar;

    [SerializeField]
    private GameObject item;
    [SerializeField]
    private Item itemInInventory;
    private void Start()
    {
        hotBar = GameObject.FindGameObjectWithTag("HotBar").GetComponent<HotBar>();
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            for (int i = 0; i < hotBar.slots.Length; i++)
            {
                if (hotBar.slots[i].isFull == false)
                {
                    hotBar.slots[i].isFull = true;
                    Instantiate(item, hotBar.slots[i].transform);
                    hotBar.slots[i].item = itemInInventory;
                    
                    Destroy(gameObject);
                    // Stops after the first free slot so that one pickup fills only one slot.
                    break;
                }
            }
            

        }
    }



}
