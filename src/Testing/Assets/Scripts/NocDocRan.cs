/*
 * On a trigger hit with a Player-tagged collider, sends it a "Hit" message carrying dmg; Player or
 * ground contact passes this object to PoolingSystem.RemoveObject.
 */
using UnityEngine;

public class NocDocRan : MonoBehaviour {
    public int dmg = 149;
   

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.SendMessage("Hit", dmg);
            PoolingSystem.instance.RemoveObject(gameObject,gameObject.name);
        }
        if (collider.tag == "ground")
        {
            PoolingSystem.instance.RemoveObject(gameObject, gameObject.name);

        }
    }
}
