/*
 * Weapon hitbox that passes its own GameObject, not a damage number, to the player's HitFollow
 * handler.
 */
using UnityEngine;

public class SwordBossFollow : MonoBehaviour
{
    public int dmg = 14;

   
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.SendMessage("HitFollow", this.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
