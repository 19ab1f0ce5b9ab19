/*
 * Melee hitbox that sends Hit with the owner's damage to any collider not tagged Enemy; targets
 * without a Hit receiver are ignored.
 */
using Spine.Unity;
using UnityEngine;

public class SwordEnemy : MonoBehaviour
{
    public EnemyManager enemyManager;

    BoundingBoxFollower follower;
    // Use this for initialization
    void Start()
    {
        follower = GetComponent<BoundingBoxFollower>();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag != "Enemy")
        {
            collider.SendMessage("Hit", enemyManager.damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
