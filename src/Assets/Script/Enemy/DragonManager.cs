/*
 * Controls a dragon enemy that keeps moving toward a point distanceMax units to the right of the
 * player. Once exactly there, it breathes fire through a timed Attack coroutine and then picks a
 * new random distance. Hits lower its health through EnemyManager and sometimes interrupt it with
 * a stagger animation. At zero health it runs the death sequence and returns to the pool.
 * EnemyManager's isTransform flag acts as the lock: Attack and the stagger coroutines set it so
 * Update stops steering, and clear it when they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using ObServerDispatcher;

public class DragonManager : MonoBehaviour {
    public EnemyManager enemyManager;
    private float timeStart;
    private float lastTime;
    public float distanceMax;
    public float distanceMin;
    public GameObject fire;

    void Update()
    {
        if (!GameManager.isStopAll && !enemyManager.isDie && !enemyManager.isTransform)
        {
            // The exact comparison means Attack starts only after MoveTowards has landed precisely
            // on the point. Attack sets isTransform before its first yield, so the next frame does
            // not start a second one.
            if (this.transform.position != new Vector3(MainController.Instance.transform.position.x + distanceMax, this.transform.position.y, this.transform.position.z))
            {
                enemyManager.ske.timeScale = 1;
                this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(MainController.Instance.transform.position.x + distanceMax, this.transform.position.y, this.transform.position.z), enemyManager.minSpeed * Time.deltaTime);
            }
            else
            {
                StartCoroutine(Attack());
            }
                
        }
    }

    float Distance()
    {
        return Vector3.Distance(this.transform.position, new Vector3(MainController.Instance.transform.position.x, this.transform.position.y, this.transform.position.z));
    }

    IEnumerator Attack()
    {
        enemyManager.ske.timeScale = 1;
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        yield return new WaitForSeconds(1.0f);
        fire.SetActive(true);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        fire.SetActive(false);
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        // The next standoff point is 3 to 5 units right of the player, for example 4.2, with
        // distanceMin one unit closer at 3.2.
        distanceMax = Random.Range(3f, 5f);
        distanceMin = distanceMax - 1;
        enemyManager.isTransform = false;
        timeStart = 0;
        lastTime = Random.Range(1f, 3f);
    }

    void Hit(float dmg)
    {
        if (enemyManager.health > 0f)
        {
            fire.SetActive(false);
            // While the stagger animation is playing, further hits deal no damage.
            if (enemyManager.ske.AnimationName != enemyManager.BiTanCong)
            {
                enemyManager.CaculatorDamage(dmg);
                this.PostEvent(EventID.show_combo_hit);
                if (enemyManager.health > 0)
                {
                    // Random.Range with ints excludes 100, so 20 of the 100 possible values, a 20%
                    // chance, stagger the dragon. StopAllCoroutines cancels any running Attack,
                    // and the stagger coroutine then clears the isTransform lock that Attack left
                    // set.
                    if (Random.Range(0, 100) < 20)
                    {
                        StopAllCoroutines();
                        StartCoroutine(takeDamage());                     
                    }
                }
                else
                {
                    // Stopping coroutines first keeps an interrupted Attack or stagger from
                    // changing the animation or flags after death.
                    StopAllCoroutines();
                    StartCoroutine(Die());
                }
            }
        }

    }
    /// <summary>
    /// Same as Hit, except the fire is switched off only when the hit causes a stagger.
    /// </summary>
    void HitForce(float dmg)
    {
        if (enemyManager.health > 0f)
        {
            if (enemyManager.ske.AnimationName != enemyManager.BiTanCong)
            {
                enemyManager.CaculatorDamage(dmg);
                this.PostEvent(EventID.show_combo_hit);
                if (enemyManager.health > 0)
                {
                    if (Random.Range(0, 100) < 20)
                    {
                        StopAllCoroutines();
                        fire.SetActive(false);
                        StartCoroutine(takeDamageForce());
                    }
                }
                else
                {
                    StopAllCoroutines();
                    StartCoroutine(Die());
                }
            }
        }
    }

    IEnumerator takeDamageForce()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }

    IEnumerator Die()
    {
        this.PostEvent(EventID.enemy_dead, this.gameObject);
        this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        // isDie already stops Update, so the object waits out the whole death animation before
        // going back to the pool.
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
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
