/*
 * Controls a Spine-animated enemy that chases the player horizontally, hops at it and reacts to
 * hits. FixedUpdate walks toward the player until within distanceMax, then after a delay snapshots
 * the player's position and runs JumpRoutine, gliding toward that x while the coroutine lifts and
 * drops the body. Hit and HitForce apply damage and may start a hurt coroutine that sets
 * isTransform to pause movement. At zero health they stop all coroutines and run Die, which
 * returns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using ObServerDispatcher;
using Spine.Unity;
using UnityEngine;


public class CuaNhay : MonoBehaviour
{
    public EnemyManager enemyManager;
    [SpineAnimation] public string tancong1;

    [SpineAnimation] public string tancong2;

    [SpineAnimation] public string tancong3;

    /// <summary>
    /// timeStart counts time in range against lastTime; lastTime starts at 0, so the first hop is
    /// immediate, then each landing re-rolls it to 1 to 2 s.
    /// </summary>
    private float timeStart;
    private float lastTime;
    private int countAtk;
    public float distance = 1f;
    public float distanceMax;
    public float distanceMin;
    public float minAttack;
    private int countJump;
    private bool getPlayerPos;
    private Vector3 posPlayerCurr;
    private float khoangCach;

    public bool isJumping;

    private Vector3 flip;

    private Quaternion flippedRotation = Quaternion.Euler(0f, 180f, 0f);
    public float jumPower = 10f;


    private void Start()
    {
        enemyManager.Init();
        flip = transform.localScale;
    }

    private void FixedUpdate()
    {
        if (!GameManager.isStopAll)
        {
            // Distance() ignores y and z, so this 5-unit threshold and distanceMax compare the
            // horizontal gap only.
            if (Distance() > 5f)
            {
                enemyManager.speed = enemyManager.maxSpeed;
                enemyManager.ske.timeScale = 1.3f;
            }
            else
            {
                enemyManager.speed = enemyManager.minSpeed;
                enemyManager.ske.timeScale = 1;
            }

            if (!enemyManager.isDie)
            {
                // Scale x becomes 1 when right of the player and -1 when left; at equal x the
                // previous value stays.
                if (transform.position.x > MainController.Instance.transform.position.x)
                {
                    flip.x = 1;
                }
                else if (transform.position.x < MainController.Instance.transform.position.x)
                {
                    flip.x = -1;
                }

                transform.localScale = flip;


                if (!enemyManager.isTransform && enemyManager.isMove)
                {
                    if (Distance() > distanceMax)
                    {
                        enemyManager.ske.timeScale = 1f;
                        transform.position = Vector3.MoveTowards(transform.position,
                            new Vector3(MainController.Instance.transform.position.x, transform.position.y,
                                transform.position.z), enemyManager.speed * Time.deltaTime);
                    }
                    else
                    {
                        timeStart += Time.deltaTime;
                        if (timeStart >= lastTime)
                        {
                            // Taken once per hop; khoangCach is the full 3D distance to the
                            // snapshot and becomes the glide speed in units per second.
                            if (!getPlayerPos)
                            {
                                posPlayerCurr = MainController.Instance.transform.position;
                                khoangCach = Vector3.Distance(transform.position, posPlayerCurr);
                                getPlayerPos = true;
                            }

                            // JumpRoutine sets isJumping before its first yield, so only one hop
                            // runs; while a hurt coroutine holds isTransform the glide pauses, but
                            // a running hop keeps moving vertically.
                            if (!isJumping)
                            {
                                enemyManager.ske.timeScale = 1f;
                                StartCoroutine(JumpRoutine());
                            }
                            else
                            {
                                transform.position = Vector3.MoveTowards(transform.position,
                                    new Vector3(posPlayerCurr.x, transform.position.y,
                                        transform.position.z), khoangCach * Time.deltaTime);
                            }
                        }
                    }
                }
            }
        }
    }


    private float Distance()
    {
        return Vector3.Distance(transform.position,
            new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
    }

    public IEnumerator JumpRoutine()
    {
        isJumping = true;
        enemyManager.ske.state.SetAnimation(0, tancong2, false);
        var pos = transform.position;
        float jumpTime = 1.2f;
        float hafl = jumpTime * 0.5f;
        // Climb speed falls from jumPower*0.6 to 0 over 0.6 s, about jumPower*0.18, or 1.8 units
        // with jumPower 10.
        float t = 0f;
        while (t < hafl)
        {
            float d = jumPower * (hafl - t);
            transform.Translate(d * Time.deltaTime * Vector3.up);

            yield return null;
            t += Time.deltaTime;
        }

        // t grows by 4*deltaTime and each step is scaled by 4, so the same 1.8 units are descended
        // in about 0.15 s.
        t = 0f;
        while (t < hafl)
        {
            float d = jumPower * t;
            transform.Translate(d * Time.deltaTime * 4f * Vector3.down);

            yield return null;
            t += Time.deltaTime * 4f;
        }

        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
        isJumping = false;
        // Plays tancong3 once and shakes the camera on landing, then clears state so the next hop
        // waits 1 to 2 s and re-snapshots the player.
        enemyManager.ske.state.SetAnimation(0, tancong3, false);
        CameraFollow.Instace.ShakeCamera();
        enemyManager.isTransform = false;
        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
        getPlayerPos = false;
    }

    private void Hit(float dmg)
    {
        // Hits are ignored once health reaches 0 or while BiTanCong is the current animation, so a
        // playing hurt reaction absorbs further hits.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            if (enemyManager.ske.AnimationName != enemyManager.BiTanCong)
            {
                enemyManager.CaculatorDamage(dmg);
                this.PostEvent(EventID.show_combo_hit);
            }

            if (enemyManager.health > 0)
            {
                // The integer Random.Range excludes 100, so 30 of 100 outcomes play the hurt
                // reaction; otherwise damage lands without interrupting movement.
                if (Random.Range(0, 100) < 30) StartCoroutine(takeDamage());
            }
            else
            {
                // Stops every running coroutine, including a hop or hurt reaction, so only Die
                // drives the object afterwards.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }

    /// <summary>
    /// Same rules as Hit, but the hurt reaction also knocks the enemy back.
    /// </summary>
    private void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            if (enemyManager.ske.AnimationName != enemyManager.BiTanCong)
            {
                enemyManager.CaculatorDamage(dmg);
                this.PostEvent(EventID.show_combo_hit);
            }

            if (enemyManager.health > 0)
            {
                if (Random.Range(0, 100) < 30) StartCoroutine(takeDamageForce());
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
        // Disabling the collider stops further hits and isDie stops FixedUpdate's facing and
        // movement; after 1 s for the dead animation the object returns to the pool under its
        // name.
        enemyManager.hpDisplay.SetActive(false);
        this.PostEvent(EventID.enemy_dead, gameObject);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSeconds(1f);
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }

    IEnumerator takeDamage()
    {
        // isTransform halts FixedUpdate's walking and gliding until the BiTanCong track entry
        // completes, then the run loop resumes.
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }

    IEnumerator takeDamageForce()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        // Pushes 0.05 units per frame for 5 frames, 0.25 units away from the player; at equal x
        // the push goes left.
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            for (int i = 0; i < 5; i++)
            {
                gameObject.transform.position += new Vector3(0.05f, 0f, 0f);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                gameObject.transform.position -= new Vector3(0.05f, 0f, 0f);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }
}
