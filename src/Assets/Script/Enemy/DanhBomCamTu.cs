/*
 * Drives an enemy that walks toward the player's x position every physics step and blows itself up
 * once it is close enough. FixedUpdate picks the fast or slow speed and animation rate from the
 * horizontal distance and flips the sprite to face the player. It then either moves toward the
 * player or, once within enemyManager.distance, spawns a pooled "Dead1" object that carries
 * enemyManager.damage and removes itself from GameManager.listEnemy and the pool. Hit, reached by
 * message, disables the collider and sets enemyManager.isDie so FixedUpdate stops moving it. It
 * then plays the death animation and returns the enemy to the pool after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;

public class DanhBomCamTu : MonoBehaviour
{
    public EnemyManager enemyManager;

    void Start()
    {
        // Init has to run here, before FixedUpdate reads enemyManager's speeds and flags.
        enemyManager.Init();
    }

    void FixedUpdate()
    {
        if (!GameManager.isStopAll)
        {
            // The threshold of 5 is fixed and separate from enemyManager.distance: at a distance
            // of 7 the enemy runs at maxSpeed with its animation at 1.3x, and at a distance of 4
            // it walks at minSpeed at normal rate.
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
            if (!enemyManager.isDie)
            {
                Vector3 scale = this.transform.localScale;
                // When both x values are equal, scale is left as it was, so the enemy keeps its
                // last facing.
                if (this.transform.position.x > MainController.Instance.transform.position.x)
                {
                    scale.x = 1;
                }
                else if (this.transform.position.x < MainController.Instance.transform.position.x)
                {
                    scale.x = -1;
                }
                this.transform.localScale = scale;

                if (!enemyManager.isTransform && enemyManager.isMove)
                {
                    if(Distance() > enemyManager.distance)
                    this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(MainController.Instance.transform.position.x, this.transform.position.y, this.transform.position.z), enemyManager.speed * Time.deltaTime);
                    else
                    {
                        GameObject deadObj = PoolingSystem.instance.SpawnDead(this.gameObject.transform.position, "Dead1");
                        // The Boom component on the spawned object hands this damage to the player
                        // on contact.
                        deadObj.GetComponent<Boom>().dmg = enemyManager.damage;
                        PoolingSystem.instance.RemoveObject(deadObj, 0.3f, 30);
                        // The enemy is dropped from the manager's list before it goes back to the
                        // pool.
                        GameManager.instance.listEnemy.Remove(this.gameObject);
                        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
                    }
                }
            }
            
        }
    }

    float Distance()
    {
        // The enemy's own y and z are used, so only horizontal separation counts.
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
        // enemy_dead is posted before the one-second wait, so listeners learn of the death while
        // the death animation is still playing.
        this.PostEvent(EventID.enemy_dead, this.gameObject);
        yield return new WaitForSeconds(1.0f);
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }
}
