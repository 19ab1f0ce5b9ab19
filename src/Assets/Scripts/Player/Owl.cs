/*
 * Drives a flying enemy that closes in on the player along the x axis and, once close enough,
 * keeps swooping at it. FixedUpdate chooses between chasing and attacking on each physics step,
 * and Attack2 runs one swoop as a coroutine. Hit and HitForce subtract damage and start either a
 * hit reaction or the death sequence. Flags on the shared EnemyManager (isDie, isTransform,
 * isMove) gate movement, while isJumping, timeStart and lastTime pace the swoops. enemyManager
 * must be assigned before Start, which calls its Init.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObServerDispatcher;
using Spine;

public class Owl : MonoBehaviour
{
    public EnemyManager enemyManager;
    GameObject player;
    public float distanceMin;

    private float timeStart;
    private float lastTime;
    private bool getPlayerPos;
    private Vector3 posPlayerCurr;
    public float khoangCach;
    public float distanceMax;
    public float jumPower;
    public bool isJumping;
    private float rota;
    // Start is called before the first frame update
    void Start()
    {
        enemyManager.Init();
        // The chase range is rolled once per owl, between 4 and 6 units; distanceMin is kept one
        // unit closer, so 4.7 gives 3.7.
        float disMax = UnityEngine.Random.Range(4f, 6f);
        distanceMax = disMax;
        distanceMin = disMax - 1;
    }
    private void FixedUpdate()
    {
        // Nothing moves while the game is stopped, after death, while isTransform is set, or while
        // isMove is off.
        if (!GameManager.isStopAll && !enemyManager.isDie && !enemyManager.isTransform && enemyManager.isMove)
        {
            if (Distance() > distanceMax)
            {
                enemyManager.ske.timeScale = 1;
                if (!isJumping)
                {
                    // Only x changes, so the owl keeps its height; the chase is skipped while a
                    // swoop is still moving the transform.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.minSpeed * 2 * Time.deltaTime);
                }

                // FlipX is false while the owl is right of the player and true otherwise, so the
                // sprite faces the player.
                if (transform.position.x > MainController.Instance.transform.position.x)
                {
                    enemyManager.ske.skeleton.FlipX = false;
                }
                else
                {
                    enemyManager.ske.skeleton.FlipX = true;
                }
            }
            else
            {
                // timeStart counts up from zero after each swoop until it reaches lastTime;
                // lastTime starts at 0, so the first swoop begins on the first step inside range.
                timeStart += Time.deltaTime;
                if (timeStart >= lastTime)
                {
                    if (!getPlayerPos)
                    {
                        posPlayerCurr = MainController.Instance.transform.position;
                        khoangCach = Vector3.Distance(this.transform.position, posPlayerCurr);
                        getPlayerPos = true;
                    }
                    // Attack2 sets isJumping on its first line, before it yields, so later steps
                    // do not start a second swoop.
                    if (!isJumping)
                    {
                        if (transform.position.x > MainController.Instance.transform.position.x)
                        {
                            // rota is the horizontal sign of the swoop: -1 heads toward a player
                            // on the left, 1 toward one on the right.
                            rota = -1;
                        }
                        else
                        {
                            rota = 1;
                        }
                        StartCoroutine(Attack2());
                    }
                }
                else
                {
                    if (transform.position.x > MainController.Instance.transform.position.x)
                    {
                        enemyManager.ske.skeleton.FlipX = false;
                    }
                    else
                    {
                        enemyManager.ske.skeleton.FlipX = true;
                    }
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.minSpeed * Time.deltaTime);
                }
            }
        }
    }
    float Distance()
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }
    /// <summary>
    /// Runs one swoop in two phases, then resets the pacing state. With rota = 1, the 0.3 s dive
    /// moves about 2.1 units along x and 1.5 down, and the 0.5 s climb about 5 along x and 2 up, so
    /// the owl ends roughly 7 units further toward the player's side.
    /// </summary>
    public IEnumerator Attack2()
    {
        isJumping = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        Vector3 pos = transform.position;
        float jumpTime = 1.2f;
        float hafl = jumpTime * 0.5f;
        for (float t = 0; t < 0.3f; t += Time.deltaTime)
        {
            float d = jumPower * (hafl - t);
            // Translate moves in the object's local space at 10 times the direction vector per
            // second.
            transform.Translate((10 * Time.deltaTime) * new Vector3(rota * 0.7f, -0.5f, 0));
            yield return null;
        }
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        for (float t = 0; t < 0.5f; t += Time.deltaTime)
        {
            float d = jumPower * t;
            transform.Translate((10 * Time.deltaTime) * new Vector3(rota, 0.4f, 0));
            yield return null;
        }
        // The climb ends higher than the start (about 0.5 up in the example), so y is snapped back
        // to where the swoop began.
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
        isJumping = false;
        timeStart = 0;
        // The next swoop waits a random 1 to 3 seconds of time spent in range.
        lastTime = UnityEngine.Random.Range(1f, 3f);
        getPlayerPos = false;
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            enemyManager.ske.skeleton.FlipX = false;
        }
        else
        {
            enemyManager.ske.skeleton.FlipX = true;
        }
    }
    void Hit(float dmg)
    {
        // A hit counts only while health remains and the hit animation is not already playing, so
        // hits during that animation are ignored.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);

            if (enemyManager.health > 0)
            {
                StartCoroutine(takeDamage());

            }
            else
            {
                // Stopping all coroutines ends any swoop or hit reaction, so they cannot move the
                // owl or change its animation during death.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);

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
        // A swoop cut off by StopAllCoroutines never clears isJumping, so it is cleared here.
        isJumping = false;
        this.PostEvent(EventID.enemy_dead, this.gameObject);
        // The collider is disabled and isDie is set before the wait, so no further hits land and
        // FixedUpdate stops moving the owl. After the death animation, the object goes back to the
        // pool.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }
    IEnumerator takeDamage()
    {
        // The health display shows only for the length of the hit animation; the run loop is then
        // restored.
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }
    IEnumerator takeDamageForce()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        //Neu enemy o ben phai player
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            for (int i = 0; i < 5; i++)
            {
                this.gameObject.transform.position += new Vector3(0.05f, 0, 0);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                this.gameObject.transform.position -= new Vector3(0.05f, 0, 0);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }
}
