/*
 * Data only: two type strings, empty by default, and a prefab reference.
 */
using UnityEngine;

public class InventarItemAttachedObjects : MonoBehaviour
{
    public string systemType = "";
    public string systemSubType = "";
    public GameObject attachedPrefab;
}
