/*
 * Drives a ranged enemy that keeps the player inside a distance band. Farther than distanceMax it
 * walks closer, nearer than distanceMin it backs off quickly, and in between it plays its attack
 * animation and, when isShoot is set, fires a pooled arrow toward the player. Damage handling
 * matches the melee scripts, with a larger knockback. Update does nothing while isTransform or
 * isDie is set on the shared EnemyManager, so an attack or hurt coroutine owns the enemy until it
 * clears isTransform, and death ends Update's work for good.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;
using ObServerDispatcher;

public class RangeAttack : MonoBehaviour
{
    public EnemyManager enemyManager;
    /// <summary>
    /// Upper edge of the band; also how far past the player the enemy retreats to.
    /// </summary>
    public float distanceMax;
    /// <summary>
    /// Below this distance the enemy retreats.
    /// </summary>
    public float distanceMin;
    /// <summary>
    /// Arrows spawn here, and their aim is measured from this point.
    /// </summary>
    public Transform posShoot;
    /// <summary>
    /// Size of the single force applied to each arrow.
    /// </summary>
    public float forceShoot;
    /// <summary>
    /// When false, the attack animation still plays but no arrow spawns.
    /// </summary>
    public bool isShoot;
    /// <summary>
    /// Passed along with the spawn position to PoolingSystem.SpawnArrow.
    /// </summary>
    public string name;
    MaterialPropertyBlock block;
    MeshRenderer meshRenderer;

    void Awake()
    {
        block = new MaterialPropertyBlock();
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        meshRenderer.SetPropertyBlock(block);
    }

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
        // There is no second check here; the outer test already excludes the BiTanCong animation.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                if (Random.Range(0, 100) < 20)
                {

                    StartCoroutine(takeDamage());

                }
            }
            else
            {
                // Stopping all coroutines first halts any hurt or attack routine, so none restores
                // the run animation or fires an arrow after death starts.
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
        // Clears any flash that StopAllCoroutines cut short.
        int fillAlpha = Shader.PropertyToID("_FillAlpha");
        block.SetFloat(fillAlpha, 0f);
        meshRenderer.SetPropertyBlock(block);
        enemyManager.hpDisplay.SetActive(false);
        this.PostEvent(EventID.enemy_dead, gameObject);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);

        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));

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

        // Knockback here is 5 steps of 0.1, which moves the enemy 0.5 units in x, twice the melee
        // push. At equal x it moves left.
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            for (int i = 0; i < 5; i++)
            {
                gameObject.transform.position += new Vector3(0.1f, 0, 0);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                gameObject.transform.position -= new Vector3(0.1f, 0, 0);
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
            // Skipping Update during isTransform keeps Attack from being restarted every frame
            // while its animation plays.
            if (!enemyManager.isDie && !enemyManager.isTransform)
            {

                Vector3 scaler = transform.localScale;
                if (transform.position.x > MainController.Instance.transform.position.x)
                {
                    scaler.x = 1;
                }
                else if (transform.position.x < MainController.Instance.transform.position.x)
                {
                    scaler.x = -1;
                }
                transform.localScale = scaler;

                // Distance includes y, while both moves change only x.
                if (Distance() > distanceMax)
                {

                    // Walks in at minSpeed with the normal facing and playback speed.
                    enemyManager.ske.skeleton.flipX = false;
                    enemyManager.ske.timeScale = 1f;
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.minSpeed * Time.deltaTime);
                }
                else if (Distance() < distanceMin)
                {
                    enemyManager.ske.timeScale = 1.8f;
                    enemyManager.ske.skeleton.flipX = true;
                    // The retreat target sits distanceMax beyond the player on the enemy's side.
                    // Example: player at x 0, enemy at x 3, distanceMin 4, distanceMax 6: scale.x
                    // is 1, so the target is x 6, and the enemy moves right at maxSpeed with the
                    // skeleton flipped and played 1.8 times faster.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x + distanceMax * transform.localScale.x, transform.position.y, transform.position.z), enemyManager.maxSpeed * Time.deltaTime);
                }
                else
                {
                    // Within the band, a new attack begins as soon as the previous one ends, with
                    // no pause in between.
                    StartCoroutine(Attack());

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
        // Restores the speed and facing that a retreat may have changed before the attack plays.
        enemyManager.ske.timeScale = 1f;
        enemyManager.ske.skeleton.flipX = false;
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);

        // The arrow leaves only when the attack animation completes, aimed at where the player is
        // at that moment.
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        if (isShoot)
        {
            GameObject go = PoolingSystem.instance.SpawnArrow(posShoot.position, name);
            go.GetComponent<Arrow>().dmg = enemyManager.damage;
            // The arrow's x scale is set to -1 whichever way it is aimed.
            go.transform.localScale = new Vector3(-1, 1, 1);
            Vector3 offset = MainController.Instance.transform.position - posShoot.position;
            Vector3 direction = offset.normalized;
            // AddForce with the default mode applies direction times forceShoot as a force, so the
            // launch speed also depends on the arrow's mass.
            go.GetComponent<Rigidbody2D>().AddForce(direction * forceShoot);
        }
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        // isTransform is cleared last, so Update decides again on the next frame with the run
        // animation already set.
        enemyManager.isTransform = false;
    }
}
