/*
 * Weapon hitbox that sends its fixed damage to the player's HitForce handler, skipping colliders
 * without a receiver.
 */
using UnityEngine;

public class SwordBossBig : MonoBehaviour
{
    public int dmg = 14;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.SendMessage("HitForce", dmg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
