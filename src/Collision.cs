/*
 * Deals 2 damage to the player each time a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class Collision : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameController.DamagePlayer(2);
        }
    }
}
