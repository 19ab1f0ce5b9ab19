/*
 * Boss projectile: touching the player sends damage and a push direction, then returns it to the
 * pool; touching ground only returns it.
 */
using ObServerDispatcher;
using UnityEngine;

public class BulletBoss2 : MonoBehaviour
{
    public int dmg = 149;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            SendDamage sendDamage = new SendDamage (dmg, CaculatorPosition());

            collider.SendMessage("HitForceSkeleton", sendDamage, SendMessageOptions.DontRequireReceiver);
            PoolingSystem.instance.RemoveObject(gameObject, gameObject.name);
        }
        if (collider.tag == "ground")
        {
            PoolingSystem.instance.RemoveObject(gameObject, gameObject.name);
        }
    }

    private float CaculatorPosition()
    {
        // Gives -1 when the bullet is right of the main controller, otherwise 1, including when
        // the x positions are equal.
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            return -1;
        }
        else { return 1; }
    }
}
