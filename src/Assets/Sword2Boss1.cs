/*
 * Boss weapon hitbox that sends half the boss damage to the player's Hit handler.
 */
using UnityEngine;

public class Sword2Boss1 : MonoBehaviour
{
    public Boss1Manager bossManager;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.SendMessage("Hit", bossManager.damage / 2,SendMessageOptions.DontRequireReceiver);
        }
    }
}
