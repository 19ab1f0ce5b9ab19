/*
 * Sends HitForce with dmg to any collider tagged Player that enters this trigger.
 */
using UnityEngine;

public class BulletTree : MonoBehaviour
{
    public int dmg = 14;
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Player")
        {
            collider.SendMessage("HitForce", dmg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
