/*
 * Projectile that, on touching a Player-tagged collider, sends it a Hit message carrying dmg; on
 * hitting Player or ground it returns itself to the pool.
 */
using UnityEngine;
using Spine.Unity;

public class BulletBat : MonoBehaviour
{

    public int dmg = 149;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.SendMessage("Hit", dmg);
            PoolingSystem.instance.RemoveObject(this.gameObject, this.gameObject.name);
        }
        if (collider.tag == "ground")
        {
            PoolingSystem.instance.RemoveObject(this.gameObject, this.gameObject.name);
        }

    }

}
