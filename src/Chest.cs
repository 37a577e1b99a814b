/*
 * Runs a one-item loot chest. While the player stands in its trigger, a canvas prompt shows. The
 * first click opens the chest and spawns a random database item above it, and the second click
 * adds that item to the inventory and refreshes the inventory UI. Once the item is collected, the
 * prompt stays hidden.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class Chest : MonoBehaviour
{
    [SerializeField] private Sprite chestOpenedSprite;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private GameObject canvas;
    private bool isOpened = false;
    private bool itemCollected = false;
    private bool isPlayerNearby = false;
    private Item randomItem;
    private GameObject itemInstance;
    private TextMeshProUGUI interactText;
    public Inventory inventory;
    public ItemDatabase itemDatabase;

    private void Start()
    {
        // Both references are looked up at runtime, overwriting anything assigned in the
        // Inspector.
        inventory = FindObjectOfType<Inventory>();
        itemDatabase = FindObjectOfType<ItemDatabase>();

        interactText = GetComponentInChildren<TextMeshProUGUI>();
        interactText.text = "OPEN"; // Inicializa el texto del Canvas
    }

    void Update()
    {
        // The prompt hides once the item is taken, so the chest can't be used again; leaving the
        // trigger also hides it.
        if (isPlayerNearby && !itemCollected)
        {
            canvas.SetActive(true);
            if (Input.GetMouseButtonDown(0))
            {               
                if (!isOpened)
                {
                    OpenChest();
                    interactText.text = "TAKE"; // Cambia el texto después de abrir el cofre
                }
                else
                {
                    AddItemToInventory();
                }
            }
        }
        else
        {
            canvas.SetActive(false);
        }
    }

    private void OpenChest()
    {
        isOpened = true;
        spriteRenderer.sprite = chestOpenedSprite;

        if (itemDatabase.allItems.Count == 0)
        {
            Debug.Log("No items in database.");
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so with 13 items the index
        // falls between 0 and 12.
        int randomIndex = Random.Range(0, itemDatabase.allItems.Count);
        randomItem = itemDatabase.allItems[randomIndex];

        // The spawned copy sits 0.6 units above the chest as a visual; the inventory receives the
        // database item itself.
        itemInstance = Instantiate(randomItem.itemPrefab, transform.position + new Vector3(0, 0.6f, 0), Quaternion.identity);

        isOpened = true;
    }

    private void AddItemToInventory()
    {

        inventory.AddItem(randomItem);
        FindObjectOfType<InventoryUI>().UpdateUI();        
        Destroy(itemInstance);        
        itemCollected = true;
    }

    // Solo activa el canvas si el jugador está cerca
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isPlayerNearby = true;
        }
    }

    // Desactiva el canvas cuando el jugador se aleja
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isPlayerNearby = false;
        }
    }


}
