/*
 * Drives a patrolling enemy that walks back and forth across x = 0 in the fixed-step loop. It runs
 * faster, with a quicker animation, when the player is more than 5 units away horizontally. When
 * hit, it turns off its collider, plays the death animation, raises events and returns itself to
 * the pool a second later. The shared EnemyManager holds the speed, the flags and the Spine
 * skeleton that these methods read and write.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;

public class ChayLungTung : MonoBehaviour
{
    public EnemyManager enemyManager;
    /// <summary>
    /// Starts at 0, so the first patrol step always picks a new side: from x &lt;= 0 the enemy
    /// heads to a positive target.
    /// </summary>
    private float target;
    private float[] listtager = new float[] {4.0f,5.0f,6.0f,7.0f, 8.0f};

    void Start()
    {
        enemyManager.Init();
    }

    void FixedUpdate()
    {
        if (!GameManager.isStopAll)
        {
            if (Distance() > 5)
            {
                enemyManager.speed = enemyManager.maxSpeed;
                enemyManager.ske.timeScale = 1.3f;
            }
            else
            {
                enemyManager.speed = enemyManager.minSpeed;
                enemyManager.ske.timeScale = 1f;
            }
            if (!enemyManager.isDie && !enemyManager.isTransform && enemyManager.isMove)
            {
                
                    // Example: at x = -5 with target -5, a list value such as 6 becomes the target
                    // and the skeleton flips. Once x reaches 6, the second branch picks a negative
                    // target such as -4 and unflips it.
                    if (this.transform.position.x <= target && target <= 0)
                {
                    target = listtager[Random.Range(0, listtager.Length)];
                    enemyManager.ske.skeleton.FlipX = true;
                }
                    else if (this.transform.position.x >= target && target >= 0)
                {
                    target = -listtager[Random.Range(0, listtager.Length)];
                    enemyManager.ske.skeleton.FlipX = false;
                }

                this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(target, this.transform.position.y, this.transform.position.z), enemyManager.speed * Time.deltaTime);
            }
            
        }


    }

    float Distance()
    {
        // Only the x gap counts, because the player's y and z are replaced with this enemy's own.
        return Vector3.Distance(this.transform.position, new Vector3(MainController.Instance.transform.position.x, this.transform.position.y, this.transform.position.z));
    }

    IEnumerator Attack()
    {
        GameObject deadObj = PoolingSystem.instance.SpawnDead(this.gameObject.transform.position, "Dead1");
        PoolingSystem.instance.RemoveObject(deadObj, 1f, 30);
        yield return new WaitForSeconds(1.0f);
        PoolingSystem.instance.RemoveObject(this.gameObject, this.gameObject.name);
    }
    void Hit()
    {
        
        // Disabling the collider first stops further collision callbacks while the death animation
        // plays.
        this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        GameObject effBlood = PoolingSystem.instance.SpawnBlood(this.gameObject.transform.position);
        PoolingSystem.instance.RemoveObject(effBlood, 0.5f, 30);
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        StartCoroutine(Die());
        this.PostEvent(EventID.show_combo_hit);
    }

    IEnumerator Die()
    {
        this.PostEvent(EventID.enemy_dead, this.gameObject);
        yield return new WaitForSeconds(1.0f);
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }
}
