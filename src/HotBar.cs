/*
 * Moves the hotbar selection with the mouse wheel and wraps it at both ends. It then repaints
 * every slot with the inactive sprite and the selected slot with the active one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HotBar : MonoBehaviour
{
    [SerializeField]
    private int slotsCount = 10;
    [SerializeField]
    private Sprite activeSlot;
    [SerializeField]
    private Sprite inactiveSlot;

    [SerializeField]
    public Slot[] slots = new Slot[0];

    public int selectedSlot;

    

    // Update is called once per frame
    void Update()
    {
        float wheelDelta = Input.GetAxis("Mouse ScrollWheel");
        if (wheelDelta != 0)
        {
            // One wheel notch of 0.1 gives 1, so one notch moves one slot. Scrolling up lowers the
            // index.
            selectedSlot -= (int)Math.Round(wheelDelta*10);
            // Any value below zero wraps to the last slot. With 10 slots, -1 becomes 9.
            if (selectedSlot <= -1)
            {
                selectedSlot = slotsCount - 1;
            }
            if (selectedSlot >= slotsCount)
            {
                selectedSlot = 0;
            }
            foreach (Slot slot in slots)
            {
                slot.image.sprite = inactiveSlot;
            }
            // The slots array must hold at least slotsCount entries for this index to be valid.
            slots[selectedSlot].image.sprite = activeSlot;
        }
    }

}
