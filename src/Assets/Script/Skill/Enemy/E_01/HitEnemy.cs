/*
 * Receives Hit and HitForce messages and forwards the damage to the linked EnemyManager. Both
 * methods behave the same way. If health stays above zero, the hurt animation plays and the enemy
 * then returns to running. If health runs out, the death sequence starts. Hits arriving at zero
 * health or less are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;
using Spine.Unity;

public class HitEnemy : MonoBehaviour {

    public EnemyManager enemyManager;
    
	void Hit(float dmg)
    {
        if (enemyManager.health > 0)
        {
            enemyManager.CaculatorDamage(dmg);
            if (enemyManager.health > 0)
            {
                StartCoroutine(takeDamage());
            }
            else
            {
                // Stops any pending takeDamage so it cannot restart the run animation over the
                // death animation.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }

    void HitForce(float dmg)
    {
        if (enemyManager.health > 0)
        {
            enemyManager.CaculatorDamage(dmg);
            if (enemyManager.health > 0)
            {
                StartCoroutine(takeDamage());
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }

    IEnumerator Die()
    {      
        this.PostEvent(EventID.enemy_dead, enemyManager.gameObject);
        // Disabling the collider stops further hits from registering during death.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        // The one-second wait lets the dead animation play before the enemy returns to the pool.
        yield return new WaitForSeconds(1f);
            PoolingSystem.instance.RemoveEnemy(enemyManager.gameObject, enemyManager.gameObject.name);
    }

    IEnumerator takeDamage()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);

    }
}
