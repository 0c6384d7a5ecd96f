/*
 * Slot state: whether the slot is full, its Item, and the Image whose sprite HotBar swaps. Start
 * also sets the pickableItem preference to "none".
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot : MonoBehaviour
{
    public bool isFull = false;
    public Item item;


    public Image image;
    private void Start()
    {
        image = gameObject.GetComponent<Image>();
        
        PlayerPrefs.SetString("pickableItem", "none");
    }

    public void OnClick()
    {
        

    }






}
