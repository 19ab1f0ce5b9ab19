/*
 * Sword hitbox that, on touching the player, sends the boss's damage and direction and, unlike the
 * projectile, stays active after the hit.
 */
using ObServerDispatcher;
using UnityEngine;
public class SwordBoss2 : MonoBehaviour
{
    public Boss2 bossManager;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            SendDamage sendDamage = new SendDamage(bossManager.damage, bossManager.CaculatorPosition());
            collider.SendMessage("HitForceSkeleton", sendDamage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
