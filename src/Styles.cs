/*
 * Holds the hair sprites that PlayerContoller picks from by index.
 */
using UnityEngine;

public class Styles : MonoBehaviour
{
    [SerializeField]
    public Sprite[] hairStyles = new Sprite[0];
}
