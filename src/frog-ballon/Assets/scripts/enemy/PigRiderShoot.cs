/*
 * Drives a ranged enemy that holds a randomized distance band from the player and throws axes.
 * Each frame, Update sets speed and animation rate by distance and faces the player. It then
 * approaches, retreats, or starts Attack when inside the band. Attack sets
 * enemyManager.isTransform, which stops Update from moving or attacking until the animation ends.
 * It also spawns a pooled Axe carrying enemyManager.damage and restores the run loop.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class PigRiderShoot : MonoBehaviour
{
    public EnemyManager enemyManager;
    public float distanceMax;
    public float distanceMin;
    public Transform posShoot;
    public float forceShoot;

    void OnEnable()
    {
        // Picks a new band on each enable, so pooled reuse varies the stand-off distance; for
        // example, max 4.6 gives min 3.6.
        distanceMax = UnityEngine.Random.Range(4f, 6f);
        distanceMin = distanceMax - 1f;
    }
    void Update()
    {
        if (!GameManager.isStopAll)
        {
            // Fixed threshold of 5, independent of distanceMax; beyond it the enemy moves at
            // maxSpeed with faster animation.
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

            if (!enemyManager.isDie)
            {

                Vector3 scaler = transform.localScale;
                // Faces the player by the sign of the X scale; equal positions keep the previous
                // facing.
                if (transform.position.x > MainController.Instance.transform.position.x)
                {
                    scaler.x = 1;
                }
                else if (transform.position.x < MainController.Instance.transform.position.x)
                {
                    scaler.x = -1;
                }
                transform.localScale = scaler;

                if (!enemyManager.isTransform && enemyManager.isMove)
                {

                    if (Distance() > distanceMax)
                    {
                        enemyManager.ske.skeleton.flipX = false;
                        enemyManager.ske.gameObject.transform.localRotation = Quaternion.identity;
                        enemyManager.ske.timeScale = 1f;
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.speed * Time.deltaTime);
                    }

                    else if (Distance() < distanceMin)
                    {
                        enemyManager.ske.timeScale = 1.8f;
                        enemyManager.ske.skeleton.flipX = true;
                        // Retreats to the point distanceMax from the player on the side it faces,
                        // using maxSpeed and a flipped skeleton; for example, player x 0, scale 1
                        // and max 5 targets x 5.
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x + distanceMax * transform.localScale.x, transform.position.y, transform.position.z), enemyManager.maxSpeed * Time.deltaTime);
                    }
                    else
                    {
                        enemyManager.ske.timeScale = 1f;
                        // Attack sets isTransform before its first yield, which runs immediately
                        // here, so later frames skip this branch and only one Attack runs at a
                        // time.
                        StartCoroutine(Attack());

                    }
                }
            }
        }
    }

    float Distance()
    {
        // Horizontal gap only: the player's Y and Z are replaced by this object's.
        return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
    }
    IEnumerator Attack()
    {
        enemyManager.ske.skeleton.flipX = false;
        enemyManager.ske.gameObject.transform.localRotation = Quaternion.identity;
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);

        yield return new WaitForSeconds(0.7f);
        GameObject go = PoolingSystem.instance.SpawnArrow(posShoot.position, "Axe");
        go.GetComponent<Axe>().dmg = enemyManager.damage;
        // Aims at the player's position at release; forceShoot scales a unit direction.
        Vector3 offset = MainController.Instance.transform.position - posShoot.position;
        Vector3 direction = offset.normalized;
        go.GetComponent<Rigidbody2D>().AddForce(direction * forceShoot);

        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));

        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
    }
}
