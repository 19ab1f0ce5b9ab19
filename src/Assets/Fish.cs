/*
 * Adds chase-and-bite behaviour to an enemy whose shared state (speed, animations, isMove, isDie,
 * isTransform) lives on its EnemyManager. Each frame it picks a fast or slow speed from horizontal
 * distance to the player, faces and walks toward the player, and once within enemyManager.distance
 * starts Attack after a timer. FishDead is the death entry point: it posts enemy_dead, plays the
 * dead animation and returns the object to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObServerDispatcher;
using Spine.Unity;
using UnityEngine;

public class Fish : MonoBehaviour
{
    public EnemyManager enemyManager;
    private float timeStart;
    private float lastTime;

    private void Update()
    {
        if (!GameManager.isStopAll)
        {
            // Beyond 5 units horizontally the enemy uses max speed with a 1.3x animation; this is
            // set every frame, even while not moving.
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
                var flip = transform.localScale;
                if (transform.position.x > MainController.Instance.transform.position.x)
                {
                    flip.x = 1;
                }
                else if (transform.position.x < MainController.Instance.transform.position.x)
                {
                    flip.x = -1;
                }
                transform.localScale = flip;

                if (Distance() > enemyManager.distance)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.speed * Time.deltaTime);
                }
                else
                {
                    // lastTime starts at 0, so the first bite is immediate; later bites wait a
                    // random 0 to 2 seconds.
                    timeStart += Time.deltaTime;
                    if (timeStart >= lastTime)
                    {
                        // Attack sets isTransform before its first yield, so this branch is not
                        // re-entered while a bite plays.
                        StartCoroutine(Attack());
                    }
                }
            }
        }
    }

    private float Distance()
    {
        // Uses only horizontal separation by copying this object's own y and z.
        return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
    }

    private IEnumerator Attack()
    {
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
        timeStart = 0;
        lastTime = UnityEngine.Random.Range(0f, 2f);
    }

    public void FishDead()
    {
        // Stops a running bite so it cannot later switch the animation back to run.
        StopAllCoroutines();
        StartCoroutine(Die());
    }

    private IEnumerator Die()
    {
        this.PostEvent(EventID.enemy_dead, gameObject);
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }
}
