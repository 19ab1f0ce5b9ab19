/*
 * Damages any collider not tagged Player that enters the trigger, scaling dmg by the player's
 * damage. It sends HitForce instead of Hit when force is set, and receivers without that method
 * are ignored.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
	public float dmg;
    public bool force;
	
	void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag != "Player")
        {
            if(!force)
            collider.SendMessage("Hit", dmg*MainController.Instance.damage, SendMessageOptions.DontRequireReceiver);
            else
            collider.SendMessage("HitForce", dmg*MainController.Instance.damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
