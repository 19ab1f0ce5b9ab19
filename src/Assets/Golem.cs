/*
 * Drives a melee enemy that walks toward the player, swings when close and can't be damaged
 * mid-swing. Update chases only while the game isn't stopped and the enemy is alive, not busy and
 * allowed to move. The isTransform flag on the shared EnemyManager marks the enemy as busy, so
 * Attack setting it keeps Update from starting another swing. Hits arrive by SendMessage to Hit or
 * HitForce and go through EnemyManager's damage routine. Once health reaches zero they start Die,
 * which posts the death event and returns the object to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObServerDispatcher;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Golem : MonoBehaviour
{
    public EnemyManager enemyManager;
    private float timeStart;
    private float lastTime;
    private float rota;
    [SpineAnimation]
    public string attack2;

    private void Update()
    {
        if (!GameManager.isStopAll && !enemyManager.isDie && !enemyManager.isTransform && enemyManager.isMove)
        {
            var flip = transform.localScale;
            // Scale x is 1 while the golem is right of the player and -1 while it is left; equal x
            // leaves the facing unchanged.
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
                // The golem moves only along x toward the player's x, keeping its own y and z, at
                // minSpeed units per second.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.minSpeed * Time.deltaTime);
            }
            else
            {
                // lastTime starts at 0, so the first swing begins on the first frame in range;
                // later gaps are set in Attack.
                timeStart += Time.deltaTime;
                if (timeStart >= lastTime)
                {
                    StartCoroutine(Attack());
                }
            }
        }
    }

    /// <summary>
    /// Measures the horizontal gap only, because the target copies this object's y and z; a golem
    /// at (3,1) and a player at (7,5) give 4.
    /// </summary>
    private float Distance()
    {
        return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
    }

    private IEnumerator Attack()
    {
        string[] listAtk = { attack2, enemyManager.attack };
        // The flag is set before yielding, so Update stops chasing and can't start a second Attack
        // until this swing ends.
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        StartCoroutine(Shake());
        // Waits for the attack track entry to finish, then returns to the looping run animation.
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
        timeStart = 0;
        // Float Range can return either end, so the next swing waits 0.5 to 1 second of time spent
        // in range.
        lastTime = UnityEngine.Random.Range(.5f, 1);
    }

    private void Hit(float dmg)
    {
        // While the attack animation is current, the golem takes no damage and shows a pooled
        // invulnerable marker instead.
        if (enemyManager.ske.AnimationName != enemyManager.attack)
        {
            if (enemyManager.health > 0)
            {
                enemyManager.CaculatorDamage(dmg);

                this.PostEvent(EventID.show_combo_hit);
                if (enemyManager.health <= 0)
                {
                    // Running coroutines are stopped so a pending Attack can't restore the run
                    // animation or flags during death.
                    StopAllCoroutines();
                    StartCoroutine(Die());
                }
            }
        }
        else
        {
            GameObject invus = PoolingSystem.instance.SpawnInvu(gameObject.transform.position, "invulnerable");
            PoolingSystem.instance.RemoveObject(invus, 0.5f, 30);
        }
    }

    /// <summary>
    /// Same handling as Hit, under the message name used for forceful hits.
    /// </summary>
    void HitForce(float dmg)
    {
        if (enemyManager.ske.AnimationName != enemyManager.attack)
        {
            if (enemyManager.health > 0)
            {
                enemyManager.CaculatorDamage(dmg);
                this.PostEvent(EventID.show_combo_hit);
                if (enemyManager.health <= 0)
                {
                    StopAllCoroutines();
                    StartCoroutine(Die());
                }
            }
        }
        else
        {
            GameObject invus = PoolingSystem.instance.SpawnInvu(gameObject.transform.position, "invulnerable");
            PoolingSystem.instance.RemoveObject(invus, 0.5f, 30);
        }
    }

    private IEnumerator Die()
    {
        enemyManager.hpDisplay.SetActive(false);
        this.PostEvent(EventID.enemy_dead, gameObject);
        // Disabling the collider stops further trigger contacts while the death animation plays.
        this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        // The object returns to the pool only after the dead animation completes.
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }

    private IEnumerator takeDamage()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
     
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }
    private IEnumerator takeDamageForce()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            for (int i = 0; i < 5; i++)
            {
                gameObject.transform.position += new Vector3(0.05f, 0, 0);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                gameObject.transform.position -= new Vector3(0.05f, 0, 0);
                yield return new WaitForEndOfFrame();
            }
        }
        
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }

    private IEnumerator Shake()
    {
        // The shake begins one second after the swing starts.
        yield return new WaitForSeconds(1);
        float elapsed = 0.0f;

        float duration = 0.7f;
        float magnitude = 0.05f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // The damper holds at 1 for the first 75% of the shake, then fades linearly to 0; at
            // 85% it is 1 - (3.4 - 3) = 0.6.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // A random value in [-1, 1], scaled so the vertical offset is at most 0.05 units.
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            y *= magnitude * damper;

            // The main camera is placed relative to the CameraFollow object each frame, so offsets
            // don't build up.
            Camera.main.transform.position = new Vector3(CameraFollow.Instace.transform.position.x,
                                                         CameraFollow.Instace.transform.position.y + y,
                                                         CameraFollow.Instace.transform.position.z);

            yield return null;
        }
    }
}
