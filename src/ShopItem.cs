/*
 * A single item for sale. Configure fills it from a Loot and a price, entering the trigger shows
 * its name, price and the F prompt, and leaving hides all messages. While the player is inside,
 * pressing F buys it if the PlayerController has enough coins, which spawns lootPrefab where the
 * item stands and removes this item. Otherwise a message is shown and then hidden after a delay,
 * and a failure sound plays.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public GameObject lootPrefab;
    public int price;
    private string itemName;

    private bool isPlayerNearby;

    public AudioClip buySfx;
    public AudioClip noCoinsSfx;

    public void Configure(Loot loot, int price)
    {
        lootPrefab = loot.lootPrefab;
        this.price = price;
        itemName = loot.lootName;

        var sr = GetComponent<SpriteRenderer>();
        // The sprite changes only if this object has a SpriteRenderer, and otherwise the current
        // sprite stays.
        if(loot != null && sr != null)
        {
            sr.sprite = loot.lootSprite;
        }


    }

    void Update()
    {
        if (isPlayerNearby && Input.GetKeyDown(KeyCode.F)) // Tecla de interacción
        {
            PlayerController player = FindObjectOfType<PlayerController>();
            MessageManager messageManager = FindObjectOfType<MessageManager>();
            // Coins equal to the price are enough, so 10 coins buy a 10-coin item and leave 0.
            if (player != null && player.coins >= price)
            {
                player.coins -= price;
                Instantiate(lootPrefab, transform.position, Quaternion.identity);
                // Destroy takes effect only after the current frame, so the sound call below still
                // runs.
                Destroy(gameObject); // Elimina el ítem del inventario del shop
                SoundManager.instance.PlaySingle(buySfx);
            }
            else
            {
                if (messageManager != null)
                {
                    string messageText = "Not enough coins to buy this item";
                    messageManager.ShowInteractionMessage(messageText);
                    messageManager.HideCurrentMessageAfterDelay();
                }
                SoundManager.instance.PlaySingle(noCoinsSfx);
                Debug.Log("No tienes suficientes monedas");
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isPlayerNearby = true;


            MessageManager messageManager = FindObjectOfType<MessageManager>();
            if (messageManager != null)
            {
                string messageText = $"{itemName} \n Price: {price} coins \n Press F to buy";
                messageManager.ShowInteractionMessage(messageText);
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isPlayerNearby = false;

            MessageManager messageManager = FindObjectOfType<MessageManager>();
            if (messageManager != null)
            {
                messageManager.HideAllMessages();
            }
        }
    }
}
