/*
 * Drives an enemy that walks sideways toward the player, faces them and attacks once in range,
 * keeping its shared state in an EnemyManager component. Update sets speed and animation rate by
 * distance, then either moves or counts time toward the next attack. Attack and the two hurt
 * coroutines set isTransform while their animation plays, which pauses Update's movement branch
 * until they restore the run loop. Hit and HitForce apply damage and post a combo event, then
 * either may play a hurt reaction or, at zero health, stop all coroutines and run Die, which
 * returns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using ObServerDispatcher;



public class Spider : MonoBehaviour
{

    public EnemyManager enemyManager;

    /// <summary>
    /// timeStart counts seconds spent in range and lastTime is the wait before the next attack;
    /// both start at 0, so the first attack begins on the first frame in range.
    /// </summary>
    float timeStart;
    float lastTime;
    float rota;
    [SpineAnimation]
    public string attack2;

    Vector3 tg;
    private void Update()
    {
        if (!GameManager.isStopAll)
        {
            // Beyond 5 units the enemy uses maxSpeed with animations at 1.3 times speed. This runs
            // every frame, even while dead or animating, so it overrides timeScale set elsewhere.
            if (Distance() > 5)
            {
                enemyManager.speed = enemyManager.maxSpeed;
                enemyManager.ske.timeScale = 1.3f;
            }
            else
            {
                enemyManager.speed = enemyManager.minSpeed;
                enemyManager.ske.timeScale = 1;
            }

            if (!enemyManager.isDie && !enemyManager.isTransform && enemyManager.isMove)
            {
                Vector3 skeletonScales = this.transform.localScale;

                // At equal x neither branch runs, so the previous facing is kept.
                if (this.transform.position.x > MainController.Instance.transform.position.x)
                {
                    skeletonScales.x = 1;
                }

                else if (this.transform.position.x < MainController.Instance.transform.position.x)
                {
                    skeletonScales.x = -1;
                }

                this.transform.localScale = skeletonScales;

                if (Distance() > enemyManager.distance)
                {
                    // Only x moves toward the player; y and z keep the enemy's own values.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.speed * Time.deltaTime);
                }
                else
                {
                    timeStart += Time.deltaTime;
                    // Attack sets isTransform before its first yield, so the next frame skips this
                    // branch and only one attack runs at a time.
                    if (timeStart >= lastTime)
                    {
                        StartCoroutine(Attack());
                    }
                }
            }
        }


    }
    float Distance()
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }


    IEnumerator Attack()
    {
        // Integer Random.Range excludes its upper bound, so index 0 or 1 is picked with equal
        // chance.
        string[] listAtk = new string[] {attack2 ,enemyManager.attack };
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, listAtk[UnityEngine.Random.Range(0, listAtk.Length)], false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
        // A fresh wait of 0.5 to 1 seconds spaces out consecutive attacks.
        timeStart = 0;
        lastTime = UnityEngine.Random.Range(0.5f, 1f);
    }


    void Hit(float dmg)
    {
        // Hits are ignored at zero health or while the BiTanCong hurt animation plays.
        if (enemyManager.health > 0 && (enemyManager.ske.AnimationName != enemyManager.BiTanCong))
        {

            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                // Range(0, 100) yields 0 to 99, so 20 of 100 values trigger the hurt reaction.
                if (UnityEngine.Random.Range(0, 100) < 20)
                {
                    StartCoroutine(takeDamage());
                }
            }
            else
            {
                // Stopping coroutines first keeps an attack or hurt reaction from switching back
                // to the run animation during death.
                this.StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    /// <summary>
    /// Same as Hit, except the hurt reaction also pushes the enemy back.
    /// </summary>
    void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && (enemyManager.ske.AnimationName != enemyManager.BiTanCong))
        {

            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                if (UnityEngine.Random.Range(0, 100) < 20)
                {
                    StartCoroutine(takeDamageForce());
                }
            }
            else
            {
                this.StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }



    IEnumerator Die()
    {

        enemyManager.hpDisplay.SetActive(false);
        this.PostEvent(EventID.enemy_dead, gameObject);
        this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        // isDie blocks Update's movement and attack branch for the rest of the death.
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(this.gameObject, gameObject.name);
    }





    IEnumerator takeDamage()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.ske.timeScale = 1;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
    }
    IEnumerator takeDamageForce()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        if (this.transform.position.x > MainController.Instance.transform.position.x)
        {
            // Five steps of 0.05 units, one per frame, push the enemy 0.25 units away from the
            // player.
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
        enemyManager.ske.timeScale = 1;

        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);


        enemyManager.isTransform = false;
    }



}
