/*
 * Controls a melee enemy whose stats, animations and flags live on a shared EnemyManager. Update
 * sets speed by distance, faces the player through localScale and walks toward the player's x
 * until within distanMax. Once timeStart reaches lastTime it starts Attack. Attack and both
 * stagger coroutines set enemyManager.isTransform while running, which halts movement and new
 * attacks. Hit and HitForce damage through CaculatorDamage, then may stagger the enemy or, at zero
 * health, start Die.
 */
using UnityEngine;
using ObServerDispatcher;
using System.Collections;
using Spine.Unity;

public class Enemy51 : MonoBehaviour
{
    public EnemyManager enemyManager;
    /// <summary>
    /// Stopping range; Attack replaces it with enemyManager.distance after the first swing.
    /// </summary>
    public float distanMax;

    private float timeStart, lastTime;



    void Hit(float dmg)
    {
        // Hits are ignored once dead and while BiTanCong is the current animation, so a stagger
        // cannot restart mid-stagger.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName !=enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);


            this.PostEvent(EventID.show_combo_hit);

            if (enemyManager.health > 0)
            {
                // Random.Range(0, 100) yields 0 to 99, so 30 values stagger, a 30% chance.
                // StopAllCoroutines cancels any Attack in progress, and takeDamage sets and later
                // clears isTransform itself.
                if (UnityEngine.Random.Range(0, 100) < 30)
                {
                    StopAllCoroutines();
                    StartCoroutine(takeDamage());
                }
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    /// <summary>
    /// Same flow as Hit, but staggers through takeDamageForce.
    /// </summary>
    void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);


            this.PostEvent(EventID.show_combo_hit);

            if (enemyManager.health > 0)
            {
                if (UnityEngine.Random.Range(0, 100) < 30)
                {
                    StopAllCoroutines();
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

    /// <summary>
    /// Hides the bar, posts enemy_dead and disables the collider before the dead animation, then
    /// returns the enemy to the pool once it completes.
    /// </summary>
    IEnumerator Die()
    {
        enemyManager.hpDisplay.SetActive(false);
        this.PostEvent(EventID.enemy_dead, gameObject);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(gameObject, gameObject.name);
    }
    /// <summary>
    /// Shows the bar and knocks the enemy 0.25 units away from the player, 0.05 per frame over five
    /// frames. When BiTanCong completes, the bar hides and running resumes.
    /// </summary>
    IEnumerator takeDamage()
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
        enemyManager.isTransform =false;
        enemyManager.ske.state.SetAnimation(0,enemyManager.run,true);
    }
    IEnumerator takeDamageForce()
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

    private void Update()
    {
        if (!GameManager.isStopAll)
        {
            // Beyond 5 units the enemy uses maxSpeed and a 1.3x animation rate; otherwise it uses
            // minSpeed at normal rate.
            if(Distance() > 5)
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
                Vector3 v = transform.localScale;
                // localScale.x is 1 when the enemy is right of the player and -1 when left; at
                // equal x the previous sign stays.
                if (transform.position.x > MainController.Instance.transform.position.x)
                {
                    v.x = 1;
                }
                else if (transform.position.x < MainController.Instance.transform.position.x)
                {
                    v.x = -1;
                }
                transform.localScale = v;
                if (!enemyManager.isTransform)
                {
                    if (enemyManager.isMove)
                    {
                        if (Distance() > distanMax)
                        {
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.speed * Time.deltaTime);

                        }
                        else
                        {
                            timeStart += Time.deltaTime;
                            // Attack sets isTransform before its first yield, so later frames skip
                            // this branch and only one Attack runs at a time.
                            if (timeStart >= lastTime)
                            {
                                StartCoroutine(Attack());
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only the x gap counts, because the player's y and z are replaced with this object's own. An
    /// enemy 3 units right and 4 below reads 3.
    /// </summary>
    private float Distance()
    {
        return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
    }

    IEnumerator Attack()
    {
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        distanMax = enemyManager.distance;
        enemyManager.isTransform = false;
        timeStart = 0;
        // Next delay is a float from 0 to 1 second, counted from the timeStart reset just above.
        lastTime = Random.Range(0, 1f);
    }
}
