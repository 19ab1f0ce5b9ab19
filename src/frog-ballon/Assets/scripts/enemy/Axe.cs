/*
 * Spinning projectile that sends Hit with dmg to the player, then returns itself to the pool when
 * it touches the player or the ground.
 */
using UnityEngine;

public class Axe : MonoBehaviour
{
    public int dmg = 149;
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.SendMessage("Hit", dmg);
            PoolingSystem.instance.RemoveObject(gameObject, gameObject.name);
        }
        if (collider.tag == "ground")
        {
            PoolingSystem.instance.RemoveObject(gameObject, gameObject.name);
        }
    }

    void Update()
    {
        // Spins at 5000 degrees per second.
        transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * 5000);
    }
}
