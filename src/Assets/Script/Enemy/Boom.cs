/*
 * Passes its dmg value to any collider tagged Player that enters this trigger, through a Hit
 * message.
 */
using UnityEngine;

public class Boom : MonoBehaviour
{
    public int dmg = 149;
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.SendMessage("Hit", dmg);
        }
    }
}
