/*
 * Boss weapon hitbox that packs the boss damage and a position from the boss manager into
 * SendDamage for the player's HitForceSkeleton handler.
 */
using UnityEngine;

public class SwordBoss1 : MonoBehaviour
{
    public Boss1Manager bossManager;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            var data = new SendDamage(bossManager.damage, bossManager.CaculatorPosition());
            collider.SendMessage("HitForceSkeleton", data, SendMessageOptions.DontRequireReceiver);
        }
    }
}
