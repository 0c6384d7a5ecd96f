/*
 * An empty component with no fields or methods.
 */
using UnityEngine;

public class Skin : MonoBehaviour
{
}
