/*
 * Pooled projectile that damages a Player-tagged collider on contact and goes back to the pool
 * when it hits the player or the ground. Each frame it turns to face its flight direction and caps
 * its speed on each axis.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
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

    private void Update()
    {
        if (transform.GetComponent<Rigidbody2D>() != null)
        {
            //vector của velocity chuyển sang vector3 rồi tìm được vector tanθ
            if (GetComponent<Rigidbody2D>().velocity != Vector2.zero)
            {
                Vector3 dir = GetComponent<Rigidbody2D>().velocity;
                // Atan2 turns the velocity into a heading in degrees, so a velocity of (1, 1)
                // gives 45.
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg; // Mathf.atan2 = arctang

                transform.eulerAngles = new Vector3(0, 0, angle);
            }
            // Each axis is clamped separately to ±14, so the diagonal speed can still reach about
            // 19.8.
            GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Clamp(GetComponent<Rigidbody2D>().velocity.x, -14, 14),
                Mathf.Clamp(GetComponent<Rigidbody2D>().velocity.y, -14, 14));
        }
    }
}
