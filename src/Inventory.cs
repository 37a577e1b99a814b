/*
 * Holds collected items newest first, applies each item's stat modifiers through GameController as
 * it is added, and refreshes the assigned InventoryUI. Each frame it shows or hides the slot panel
 * to match GameController.showFullStats and handles two debug keys that add items.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{      
    [SerializeField] private InventoryUI inventoryUI;
    [SerializeField] private ItemDatabase itemDatabase;
    [SerializeField] private GameObject slots;
    public List<Item> items = new List<Item>();
    public List<GameObject> itemInstances = new List<GameObject>();

    public static Inventory instance;

    private void Start()
    {
        itemDatabase = FindObjectOfType<ItemDatabase>();
        if (instance == null)
        {
            instance = this;
        }

        UpdateInventoryUI();
    }
    
    void Update()
    {
        if (GameController.showFullStats)
        {
            slots.SetActive(true);
        }else
            slots.SetActive(false);      
            
        //Cheats
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            CheatAddOneRing();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            CheatAddRandomItem();
        }
    }  

    public void AddItem(Item newItem)
    {
        // Inserting at index 0 keeps the newest item in the first UI slot, and items and
        // itemInstances stay aligned by index.
        items.Insert(0, newItem);
        itemInstances.Insert(0, newItem.itemPrefab);
        GameController.instance.ApplyStatModifiers(newItem);
        UpdateInventoryUI();
    }

    public void CheatAddOneRing()
    {
        // Index 7 follows the load order in ItemDatabase.Awake, where the eighth entry comes from
        // Items/Ring01.
        AddItem(itemDatabase.allItems[7]);
        FindObjectOfType<InventoryUI>().UpdateUI();
    }

    public void CheatAddRandomItem()
    {        
        int randomIndex = Random.Range(0, itemDatabase.allItems.Count);
        AddItem(itemDatabase.allItems[randomIndex]);
        FindObjectOfType<InventoryUI>().UpdateUI();
    }    

    private void UpdateInventoryUI()
    {
        if (inventoryUI != null)
        {
            inventoryUI.UpdateUI();
        }
    }   
}
