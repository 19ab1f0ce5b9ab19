/*
 * Drives a ground enemy that walks toward the player along x and, once in range, repeatedly plays
 * an attack. The attack drops a pooled projectile where the player stood when the attack cycle
 * began. FixedUpdate sets speed and facing on each physics step, then either walks or counts
 * toward the next attack. Attack runs as a coroutine and re-rolls the range and delay when it
 * ends. Hit and HitForce apply damage, sometimes play a hit reaction, and at zero health run a
 * death sequence that returns the object to the pool.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObServerDispatcher;
using Spine;

public class TreeManager : MonoBehaviour
{
    public EnemyManager enemyManager;
    public float distance = 1;
    Quaternion flippedRotation = Quaternion.Euler(0f, 180f, 0f);
    public float jumPower = 10;
    [SpineAnimation]
    public string atk2;
    float timeStart;
    float lastTime;
    int countAtk;

    public float distanceMax;
    public float distanceMin;

    public float minAttack;

    int countJump;
    bool getPlayerPos;
    Vector3 posPlayerCurr;
    float khoangCach;

    public bool isJumping;

    Vector3 flip;
    // Start is called before the first frame update
    void Start()
    {
        enemyManager.Init();
        // The starting scale is kept so that turning only changes the sign of its x.
        flip = transform.localScale;
    }
    private void FixedUpdate()
    {
        if (!GameManager.isStopAll)
        {
            // Farther than 5 units the enemy moves at maxSpeed with animation at 1.3x; closer, it
            // uses minSpeed and normal rate. The walking branch below sets timeScale back to 1
            // either way.
            if (Distance() > 5)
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
                // Facing works by mirroring localScale.x: 1 when right of the player, -1 when
                // left. When the x values are equal, the previous facing is kept.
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
                    // Outside distanceMax the enemy closes in horizontally. Inside it, timeStart
                    // builds up until it reaches lastTime, which starts at 0, so the first attack
                    // begins on the first step in range.
                    if (Distance() > distanceMax)
                    {
                        enemyManager.ske.timeScale = 1f;
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.speed * Time.deltaTime);
                    }
                    else
                    {
                        timeStart += Time.deltaTime;
                        if (timeStart >= lastTime)
                        {
                            if (!getPlayerPos)
                            {
                                // The target takes the player's x but the enemy's own y and z. It
                                // is captured once per cycle, so the projectile lands where the
                                // player stood, not where the player is when it spawns.
                                posPlayerCurr = new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z);
                                khoangCach = Vector3.Distance(this.transform.position, posPlayerCurr);
                                getPlayerPos = true;
                            }
                            // Attack sets isJumping before its first yield, so only one attack
                            // runs at a time.
                            if (!isJumping)
                            {
                                StartCoroutine(Attack());
                            }
                            else
                            {
                            }
                        }
                    }
                }
            }
        }

    }
    float Distance()
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }
    /// <summary>
    /// Plays the attack animation to its end, shakes the camera, and spawns the projectile at
    /// posPlayerCurr with this enemy's damage. It then plays the second attack animation, restores
    /// running and re-rolls the pacing.
    /// </summary>
    public IEnumerator Attack()
    {
        isJumping = true;

        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        CameraFollow.Instace.ShakeCamera();
        GameObject ga = PoolingSystem.instance.SpawnArrow(posPlayerCurr, "BulletTree");
        // The damage script is on the projectile's grandchild and its skeleton on the child, so
        // these lines depend on that prefab layout.
        ga.transform.GetChild(0).GetChild(0).GetComponent<BulletTree>().dmg = enemyManager.damage;
        ga.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        PoolingSystem.instance.RemoveObject(ga, 1.3333f, 10);
        enemyManager.ske.state.SetAnimation(0, atk2, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        isJumping = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        // Random.Range with int bounds excludes the upper bound, so the index is 0 to 2.
        // distanceMax becomes 3, 4 or 5 units and distanceMin one less, for example 4 and 3.
        float[] listRange = { 3, 4, 5 };
        distanceMax = listRange[UnityEngine.Random.Range(0, listRange.Length)];
        distanceMin = distanceMax - 1;
        enemyManager.isTransform = false;

        timeStart = 0;
        // The next attack comes after a random 1 to 2 seconds spent in range.
        lastTime = UnityEngine.Random.Range(1f, 2f);
        getPlayerPos = false;

    }

    IEnumerator Shake()
    {
        Handheld.Vibrate();
        float elapsed = 0.0f;
        float duration = 0.5f;
        float magnitude = 0.05f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
            float y = UnityEngine.Random.value * 2 - 1;

            y *= magnitude * damper; ;

            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, y, Camera.main.transform.position.z);
            yield return null;
        }
    }

    void Hit(float dmg)
    {
        // Hits are ignored once health is gone or while the hit animation is already playing.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {

            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);


            if (enemyManager.health > 0)
            {
                // Random.Range(0,100) yields 0 to 99, so values 0 to 29 give a 30 percent chance
                // of a hit reaction. Otherwise the damage lands without interrupting the current
                // action.
                if(UnityEngine.Random.Range(0,100) < 30)
                {
                    StartCoroutine(takeDamage());
                }
                    
            }
            else
            {
                // Stopping all coroutines cancels any attack in progress before the death sequence
                // starts.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    /// <summary>
    /// Behaves exactly as Hit: same damage, event and 30 percent reaction chance.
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
    IEnumerator Die()
    {

        // An attack cut off midway never clears isJumping, so it is cleared here. The collider is
        // turned off and isDie set before the death animation, so no more hits register and
        // FixedUpdate stops acting. The object then returns to the pool.
        isJumping = false;
        this.PostEvent(EventID.enemy_dead, this.gameObject);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }
    IEnumerator takeDamage()
    {
        // Shows the health display for the length of the hit animation. It clears isJumping so
        // attacks can start again, then returns to the run loop.
        enemyManager.hpDisplay.SetActive(true);

        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        isJumping = false;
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
        isJumping = false;
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }
}
