/*
 * Drives a small flying enemy that chases the player, strikes when close, then hovers at a random
 * point above and beside the player before chasing again. Update reads the shared EnemyManager
 * flags: isTransform switches between chase mode and hover mode, isAtk stops a second Attack from
 * starting, and isDie freezes everything. Hits lower health through EnemyManager and play a hurt
 * animation, during which further hits are ignored. Death returns the object to the pool and
 * either posts enemy_dead or removes the bee from the boss's list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using ObServerDispatcher;
public class BeeSon : MonoBehaviour
{
    [SerializeField]
    private EnemyManager enemyManager;

    /// <summary>
    /// True while Attack runs. Hit and HitForce clear it after stopping coroutines, because the
    /// cancelled Attack never reaches its own reset.
    /// </summary>
    public bool isAtk;

    /// <summary>
    /// Set by Init. Die uses it to choose between posting enemy_dead and removing the bee from
    /// Boss2's list.
    /// </summary>
    public bool isBoss210;

    /// <summary>
    /// Horizontal offset from the player of the hover point used after an attack. Attack rerolls it
    /// between 1 and 2.
    /// </summary>
    float target = 3f;
    void Update()
    {
        if (!GameManager.isStopAll && !enemyManager.isDie)
        {
            // Faces the player by the sign of localScale.x: 1 when the bee is to the player's
            // right, -1 when it is to the left. An equal x keeps the last facing.
            Vector3 flip = transform.localScale;
            if (transform.position.x > MainController.Instance.transform.position.x)
            {
                flip.x = 1f;
            }
            else if (transform.position.x < MainController.Instance.transform.position.x)
            {
                flip.x = -1f;
            }
            transform.localScale = flip;

            if (!enemyManager.isTransform)
            {
                // Chases until within enemyManager.distance, then starts one Attack.
                if (Distance() > enemyManager.distance)
                {
                    transform.position = Vector3.MoveTowards(transform.position, MainController.Instance.transform.position, enemyManager.speed * Time.deltaTime);
                }
				else
				{
                    if (!isAtk)
                    {
                        StartCoroutine(Attack());
                    }
                }
            }
            else
            {
                // Hover mode flies to a point target units right of and 2 units above the player.
                // For example, a player at (0,0,0) with target 1.5 gives (1.5, 2, 0). MoveTowards
                // lands exactly on the goal once it is within one step, so the else branch then
                // clears isTransform and the chase resumes.
                if (transform.position != new Vector3(MainController.Instance.transform.position.x + target, MainController.Instance.transform.position.y + 2f, MainController.Instance.transform.position.z))
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x + target, MainController.Instance.transform.position.y + 2f, MainController.Instance.transform.position.z), enemyManager.speed * Time.deltaTime);

                }
				else
				{
                    enemyManager.isTransform = false;
				}
            }
        }
    }

    float Distance() 
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }

    IEnumerator Attack ()
    {
        isAtk = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        // Waits for the attack animation on track 0 to finish before switching back to run and
        // hover mode.
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        target = Random.Range(1f, 2f);
        enemyManager.isTransform = true;
        isAtk = false;
        enemyManager.speed = Random.Range(1.5f, 2.5f);
    }

    public void Init ()
    {
        // Marks the bee as belonging to the boss, so its death removes it from
        // Boss2.instance.listBeeSon instead of posting enemy_dead.
        isBoss210 = true;
        enemyManager.speed = Random.Range(1.5f, 2.5f);
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isDie = false;
        enemyManager.isTransform = false;
        isAtk = false;
    }

    IEnumerator Die()
    {
        enemyManager.hpDisplay.SetActive(false);
        if (!isBoss210)
        {
            this.PostEvent(EventID.enemy_dead, gameObject);
        }
        else
        {
            Boss2.instance.listBeeSon.Remove(gameObject);
        }
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        // Returns the object to the pool only after the dead animation completes.
        PoolingSystem.instance.RemoveEnemy(gameObject, name);
    }

    void Hit(float dmg)
    {
        // Hits are ignored once health is gone or while the hurt animation (BiTanCong) plays,
        // which gives a short window of invulnerability.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent (EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                // StopAllCoroutines cancels a running Attack or hurt routine, so isAtk is reset
                // here to let a new attack start.
                StopAllCoroutines();
                isAtk = false;
                StartCoroutine(takeDamage());
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
        
       
    }

    /// <summary>
    /// Same flow as Hit, but it starts takeDamageForce as the hurt routine.
    /// </summary>
    void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                StopAllCoroutines();
                isAtk = false;
                StartCoroutine(takeDamageForce());
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }

    IEnumerator takeDamageForce()
    {
        enemyManager.hpDisplay.SetActive(true);
        // Setting isTransform makes Update stop chasing and move toward the hover point during the
        // hurt animation. It is cleared when the animation ends.
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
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

    /// <summary>
    /// Kills the bee regardless of its health, cancelling any running routine first. Boss2.Die
    /// calls this for each active bee.
    /// </summary>
    public void ChetTheoBoss ()
    {
        StopAllCoroutines();
        StartCoroutine(Die());
    }
}
