/*
 * Holds a serialized slot count and item list, with no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    [SerializeField]
    private int slots = 10;
    [SerializeField]
    private List<Item> items = new List<Item>();
}
