/*
 * Drives a Spine-animated enemy that walks toward the player and, once within distanceMax, makes
 * timed hop attacks. FixedUpdate sets speed by range and faces the player. It then either walks
 * or, after a delay, snapshots the player's position and starts JumpRoutine. While isJumping is
 * set, FixedUpdate glides the body toward the snapshot x as the coroutine lifts and drops it.
 * Landing resets the timer, the snapshot flag and a random next delay, so hops repeat while the
 * player stays in range.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class AlienJump : MonoBehaviour
{
    public EnemyManager enemyManager;
    [SpineAnimation] public string tancong1;

    [SpineAnimation] public string tancong2;

    [SpineAnimation] public string tancong3;

    /// <summary>
    /// timeStart counts time spent in range against lastTime; lastTime starts at 0, so the first
    /// hop is immediate, and each landing re-rolls it to between 1 and 2 seconds.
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
            // Uses full 3D distance; beyond 5 units the enemy runs at maxSpeed with animation at
            // 1.3x, which the branches below may reset to 1.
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
                // previous facing is kept.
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
                            // Taken once per hop, so the glide target and its speed khoangCach
                            // stay fixed even if the player moves.
                            if (!getPlayerPos)
                            {
                                posPlayerCurr = MainController.Instance.transform.position;
                                khoangCach = Vector3.Distance(transform.position, posPlayerCurr);
                                getPlayerPos = true;
                            }

                            // JumpRoutine sets isJumping before its first yield, so the next step
                            // takes the glide branch instead of starting a second hop.
                            if (!isJumping)
                            {
                                enemyManager.ske.timeScale = 1f;
                                StartCoroutine(JumpRoutine());
                            }
                            else
                            {
                                // Glides at khoangCach units per second; Time.deltaTime here
                                // returns the fixed timestep, and the hop lasts roughly 0.75 s.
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
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }

    public IEnumerator JumpRoutine()
    {
        isJumping = true;
        enemyManager.ske.state.SetAnimation(0, tancong2, false);
        var pos = transform.position;
        float jumpTime = 1f;
        float hafl = jumpTime * 0.5f;
        // Rising speed falls linearly from jumPower*0.5 to 0 over 0.5 s, a climb of about
        // jumPower*0.125, or 1.25 units with jumPower 10.
        float t = 0f;
        while (t < hafl)
        {
            float d = jumPower * (hafl - t);
            transform.Translate(d * Time.deltaTime * Vector3.up);

            yield return null;
            t += Time.deltaTime;
        }

        // t advances twice as fast and each step is doubled, so the same 1.25 units are descended
        // in about 0.25 s.
        t = 0f;
        while (t < hafl)
        {
            float d = jumPower * t;
            transform.Translate(d * Time.deltaTime * 2f * Vector3.down);

            yield return null;
            t += Time.deltaTime * 2f;
        }

        // Snaps to the starting height to remove frame-step drift before resetting state for the
        // next hop.
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
        isJumping = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
        getPlayerPos = false;
    }

    private IEnumerator Shake()
    {
        Handheld.Vibrate();
        float elapsed = 0.0f;
        float duration = 0.5f;
        float magnitude = 0.05f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // damper stays 1 for the first 75% of the shake, then falls to 0; at 87.5% it is
            // 4*0.875-3 = 0.5, halving the offset.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float y = Random.value * 2 - 1;
            y *= magnitude * damper;

            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, y,
                Camera.main.transform.position.z);

            yield return null;
        }
    }
}
