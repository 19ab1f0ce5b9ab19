/*
 * Melee hitbox that sends HitForce with the owner's damage to any non-Enemy collider, which
 * triggers knockback.
 */
using UnityEngine;

public class SwordEnemyBig : MonoBehaviour
{
    public EnemyManager enemyManager;
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag != "Enemy")
        {
            collider.SendMessage("HitForce", enemyManager.damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
