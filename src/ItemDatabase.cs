/*
 * Builds the list of all items in Awake by loading Item components from Resources/Items in a fixed
 * order, so other scripts can pick items by index in their Start methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : MonoBehaviour
{
    public List<Item> allItems = new List<Item>();

    private void Awake()
    {
        // The order here defines every index, and adding or reordering entries shifts them,
        // including the index the ring cheat uses.
        allItems.Add(Resources.Load<Item>("Items/Boots01"));
        allItems.Add(Resources.Load<Item>("Items/Boots02"));
        allItems.Add(Resources.Load<Item>("Items/Bow01"));
        allItems.Add(Resources.Load<Item>("Items/Bow02"));
        allItems.Add(Resources.Load<Item>("Items/Clover"));
        allItems.Add(Resources.Load<Item>("Items/Feather"));
        allItems.Add(Resources.Load<Item>("Items/Glasses"));
        allItems.Add(Resources.Load<Item>("Items/Ring01"));
        allItems.Add(Resources.Load<Item>("Items/Ring02"));
        allItems.Add(Resources.Load<Item>("Items/Spear01"));
        allItems.Add(Resources.Load<Item>("Items/Stone"));
        allItems.Add(Resources.Load<Item>("Items/Sword01"));
        allItems.Add(Resources.Load<Item>("Items/Sword02"));
    }
}
