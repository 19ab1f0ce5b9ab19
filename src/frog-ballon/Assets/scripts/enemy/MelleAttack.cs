/*
 * Drives a melee enemy: each frame it faces the player and walks toward the player's x position,
 * and once close enough it plays an attack animation after a random pause. Incoming hits lower
 * health through the shared EnemyManager, flash the mesh white and sometimes play a hurt
 * animation. At zero health it plays the death animation and hands the object back to the pool.
 * The coroutines coordinate through EnemyManager flags: isTransform pauses movement while an
 * attack or hurt animation plays, and isDie stops facing and movement for good.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;
using ObServerDispatcher;

public class MelleAttack : MonoBehaviour
{
    public EnemyManager enemyManager;

    /// <summary>
    /// Seconds spent in range since the last attack finished; Update compares it with lastTime.
    /// </summary>
    private float timeStart;
    /// <summary>
    /// Pause before the next attack. It starts at 0, so the first attack in range begins at once;
    /// after that, Attack redraws it between 0 and 1 second.
    /// </summary>
    private float lastTime;
    MaterialPropertyBlock block;
    MeshRenderer meshRenderer;

    // Use this for initialization
    void Awake()
    {
        block = new MaterialPropertyBlock();
        // Assumes the first child holds the MeshRenderer that the flash writes to through the
        // property block.
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        meshRenderer.SetPropertyBlock(block);
    }

    /// <summary>
    /// Tints the mesh white at 0.7 fill alpha for 0.1 seconds, then sets the alpha back to 0.
    /// </summary>
    IEnumerator FlashRoutine()
    {
        int fillAlpha = Shader.PropertyToID("_FillAlpha");
        int fillColor = Shader.PropertyToID("_FillColor");

        block.SetFloat(fillAlpha, 0.7f);
        block.SetColor(fillColor, Color.white);
        meshRenderer.SetPropertyBlock(block);

        yield return new WaitForSeconds(0.10f);

        block.SetFloat(fillAlpha, 0f);
        meshRenderer.SetPropertyBlock(block);
        yield return null;
    }

    void Hit(float dmg)
    {
        // Hits that land while the BiTanCong animation plays are ignored, so that animation works
        // as a short window in which no damage is taken.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            if (enemyManager.ske.AnimationName!=enemyManager.BiTanCong)
            {
                enemyManager.CaculatorDamage(dmg);
                this.PostEvent(EventID.show_combo_hit);
            }
            if (enemyManager.health > 0)
            {
                // Random.Range with ints excludes 100, so 20 of the 100 values pass: a 20 percent
                // chance to play the hurt reaction.
                if (Random.Range(0, 100) < 20)
                {
                    StartCoroutine(takeDamage());
                }
            }
            else
            {
                // Stopping every coroutine first keeps a running hurt or attack routine from
                // switching back to the run animation after death starts.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }

    void HitForce(float dmg)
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
                if (Random.Range(0, 100) < 20)
                {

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

    IEnumerator Die()
    {
        // A flash cut short by StopAllCoroutines would leave the fill alpha raised, so it is
        // cleared here.
        block.SetFloat(Shader.PropertyToID("_FillAlpha"), 0);
        meshRenderer.SetPropertyBlock(block);
        enemyManager.hpDisplay.SetActive(false);
        this.PostEvent(EventID.enemy_dead, gameObject);
        // With the collider off, the enemy no longer takes part in collisions while the death
        // animation plays.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);

        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));

        // The object goes back to the pool only after the death animation completes.
        PoolingSystem.instance.RemoveEnemy(gameObject, gameObject.name);
    }

    IEnumerator takeDamage()
    {
        StartCoroutine(FlashRoutine());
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
        StartCoroutine(FlashRoutine());
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);

        // Knockback pushes the enemy away from the player: 5 end-of-frame steps of 0.05 move it
        // 0.25 units in x. At equal x it moves left.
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

    void Update()
    {
        if (!GameManager.isStopAll)
        {
            // Distance is measured in 3D, including y. Farther than 5 units, the enemy uses
            // maxSpeed and plays its skeleton 1.3 times faster.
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
                // Scale x is 1 when the enemy is right of the player and -1 when it is left. At
                // equal x the previous facing stays.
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
                    if (Distance() > enemyManager.distance)
                    {
                        // Only x changes; y and z stay, so the enemy walks along its own line
                        // toward the player.
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.speed * Time.deltaTime);
                    }
                    else
                    {
                        timeStart += Time.deltaTime;
                        // Example: with lastTime 0.4, about 0.4 seconds in range pass before
                        // Attack starts. Attack sets isTransform at once, which keeps this branch
                        // from starting it again until it ends.
                        if (timeStart >= lastTime)
                        {
                            StartCoroutine(Attack());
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

    IEnumerator Attack()
    {
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);

        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
        // Resetting the timer here, after the animation, means each random pause is counted from
        // the end of an attack.
        timeStart = 0;
        lastTime = Random.Range(0f, 1);
    }
}
