/*
 * Data component for an item: tooltip text, integer stat modifiers, and the prefab a chest spawns.
 */
using UnityEngine;

[System.Serializable]
public class Item : MonoBehaviour
{
    public string itemName;
    public string description;
    public string statsString;
    public int healthModifier;
    public int strengthModifier;
    public int criticModifier;
    public int luckModifier;
    public int moveSpeedModifier;
    public GameObject itemPrefab;
}
