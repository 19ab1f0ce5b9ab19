/*
 * Controls a Spine-animated enemy that keeps within a band around the player and leaps at it.
 * FixedUpdate walks closer when beyond distanceMax and backs off with the skeleton turned around
 * when nearer than distanceMin. Otherwise it starts JumpAttackCoroutine. That coroutine holds
 * isTransform, which keeps FixedUpdate from moving or starting another leap until the landing
 * attack animation finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class enemyJump : MonoBehaviour
{
    public EnemyManager enemyManager;
    GameObject player;

    [SpineAnimation] public string jumpAttack;

    public float distanceMax;
    public float distanceMin;

    private Vector3 flip;

    public float jumPower = 10f;

    Quaternion flippedRotation = Quaternion.Euler(0f, 180f, 0f);

    private void Start()
    {
        enemyManager.Init();
        // Found once by object name; FixedUpdate and Distance read its position every step.
        player = GameObject.Find("Player");
        flip = transform.localScale;
    }

    private void FixedUpdate()
    {
        if (!GameManager.isStopAll)
        {
            // Distance() is the full 3D distance between the two objects.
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
                if (transform.position.x > player.transform.position.x)
                {
                    flip.x = 1;
                }
                else if (transform.position.x < player.transform.position.x)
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
                            new Vector3(player.transform.position.x, transform.position.y,
                                transform.position.z), enemyManager.speed * Time.deltaTime);
                    }
                    else if (Distance() < distanceMin)
                    {
                        // Turns the skeleton child 180° to face away and heads for a point
                        // distanceMax past the player on its own side; at scale x 1, that is
                        // player x + distanceMax.
                        enemyManager.ske.timeScale = 1.8f;
                        enemyManager.ske.gameObject.transform.localRotation = flippedRotation;
                        transform.position = Vector3.MoveTowards(transform.position,
                            new Vector3(player.transform.position.x + distanceMax * transform.localScale.x,
                                transform.position.y,
                                transform.position.z), enemyManager.maxSpeed * Time.deltaTime);
                    }
                    else
                    {
                        // Reached between distanceMin and distanceMax inclusive; the coroutine
                        // sets isTransform before its first yield, so only one leap starts.
                        enemyManager.ske.timeScale = 1f;
                        StartCoroutine(JumpAttackCoroutine());
                    }
                }
            }
        }
    }

    private float Distance()
    {
        return Vector3.Distance(transform.position, player.transform.position);
    }

    IEnumerator Attack()
    {
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
    }

    IEnumerator JumpAttackCoroutine()
    {
        // Clears the retreat turn so the leap faces the player.
        enemyManager.ske.gameObject.transform.localRotation = Quaternion.identity;
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, jumpAttack, false);
        var pos = transform.position;
        float jumpTime = 1.2f;
        float hafl = jumpTime * 0.5f;
        float t = 0f;
        // Each phase lasts 0.6 s; rise and fall each cover about jumPower*0.18, or 1.8 units with
        // jumPower 10, with the same horizontal drift per phase.
        while (t < hafl)
        {
            float d = jumPower * (hafl - t);
            // Horizontal sign comes from -scale x, which FixedUpdate keeps updating, so crossing
            // the player's x mid-leap reverses the drift back toward it.
            transform.Translate(d * Time.deltaTime *
                                new Vector3(-1f * transform.localScale.x, 1f, 0f));

            yield return null;
            t += Time.deltaTime;
        }

        t = 0f;
        while (t < hafl)
        {
            float d = jumPower * (t);
            transform.Translate(d * Time.deltaTime *
                                new Vector3(-1f * transform.localScale.x, -1f, 0f));

            yield return null;
            t += Time.deltaTime;
        }

        // Restores the start height to drop step error, then waits for the attack animation before
        // releasing isTransform.
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
    }
}
