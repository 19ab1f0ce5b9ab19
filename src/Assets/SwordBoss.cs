/*
 * Weapon hitbox that sends a fixed Hit amount, 14 by default, to any Player-tagged collider it
 * enters.
 */
using UnityEngine;

public class SwordBoss : MonoBehaviour
{

    public int dmg = 14;


    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.SendMessage("Hit", dmg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
