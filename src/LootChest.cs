using UnityEngine;

/// <summary>
/// Chest that opens once on player contact and scatters loot from its LootBag.
/// </summary>
public class LootChest : MonoBehaviour
{
    public Vector3 lootSpawnOffset; // Desplazamiento para los ítems que se sueltan
    /// <summary>
    /// Set at the start of opening so a second trigger cannot spawn loot twice.
    /// </summary>
    private bool isOpened = false;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !isOpened)
        {
            OpenChest();
        }
    }

    private void OpenChest()
    {
        isOpened = true;

        // Activar animación de apertura
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("Open");
        }

        // Generar y soltar ítems
        Vector3 spawnPosition = transform.position + lootSpawnOffset;
        // Needs a LootBag and a Collider2D on the chest.
        GetComponent<LootBag>().InstantiateMultipleLoot(spawnPosition);

        // Desactivar el collider del cofre para evitar que se abra múltiples veces
        GetComponent<Collider2D>().enabled = false;
    }
}
