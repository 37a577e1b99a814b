/*
 * Mirrors the inventory list onto a fixed array of slot images and attaches hover handlers that
 * show a tooltip with the hovered item's name, description and stats. UpdateUI must run after
 * every change to the list, since slots are rebuilt only there.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class InventoryUI : MonoBehaviour
{
    public Inventory inventory;
    public GameObject[] itemSlots; // Slots para objetos
    public GameObject tooltip;        // Panel de descripción
    public TextMeshProUGUI tooltipText; // Texto del tooltip

    void Start()
    {
        inventory = FindObjectOfType<Inventory>();
        tooltip.SetActive(false);
        UpdateUI();
    }
    public void UpdateUI()
    {
        // Slots beyond the item count are cleared, and items beyond the slot count are not shown;
        // for example, 7 items with 5 slots leaves the last two hidden.
        for (int i = 0; i < itemSlots.Length; i++)
        {
            if (i < inventory.items.Count)
            {
                Item item = inventory.items[i];

                // Muestra la imagen en el Image del slot
                Image slotImage = itemSlots[i].GetComponent<Image>();
                // The sprite comes from the SpriteRenderer on the Item's own object, so every item
                // needs one.
                slotImage.sprite = item.GetComponent<SpriteRenderer>().sprite;
                slotImage.color = Color.white; // Asegura que se vea la imagen

                int index = i; // Necesario para el lambda
                EventTrigger trigger = itemSlots[i].GetComponent<EventTrigger>();
                if (trigger == null)
                {
                    trigger = itemSlots[i].AddComponent<EventTrigger>();
                }
                // Clearing first stops repeated UpdateUI calls from stacking duplicate enter and
                // exit handlers on the same slot.
                trigger.triggers.Clear();

                // Mouse enter
                EventTrigger.Entry entryEnter = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
                entryEnter.callback.AddListener((eventData) => { ShowTooltip(index); });
                trigger.triggers.Add(entryEnter);

                // Mouse exit
                EventTrigger.Entry entryExit = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
                entryExit.callback.AddListener((eventData) => { HideTooltip(); });
                trigger.triggers.Add(entryExit);
            }
            else
            {
                // Si el slot está vacío, limpia la imagen
                itemSlots[i].GetComponent<Image>().color = Color.clear;
            }
        }
    }

    public void ShowTooltip(int itemIndex)
    {
        // An index past the current list end is ignored, and the tooltip is left as it was.
        if (itemIndex < inventory.items.Count)
        {
            Item item = inventory.items[itemIndex];
            tooltipText.text = $"<b>{item.itemName}</b>\n<i>{item.description}</i>\n{item.statsString}";
            tooltip.SetActive(true);

            // The tooltip is placed 50 units below the slot's position.
            Vector3 tooltipPos = itemSlots[itemIndex].transform.position + new Vector3(0, -50, 0);
            tooltip.transform.position = tooltipPos;
        }
    }

    public void HideTooltip()
    {
        tooltip.SetActive(false);
    }
}
