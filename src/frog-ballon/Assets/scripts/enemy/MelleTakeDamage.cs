/*
 * Handles only damage for a melee enemy, with no movement or attack of its own. Hits lower health
 * through EnemyManager, flash the mesh and sometimes play a hurt animation; at zero health the
 * enemy dies and is returned to the pool. It matches the damage handling in MelleAttack, except
 * that its death waits a fixed second instead of the animation's end and leaves the fill alpha as
 * it is.
 */
using System.Collections;
using UnityEngine;
using ObServerDispatcher;

public class MelleTakeDamage : MonoBehaviour
{
    public EnemyManager enemyManager;

    MaterialPropertyBlock block;
    MeshRenderer meshRenderer;

    // Use this for initialization
    void Awake()
    {
        block = new MaterialPropertyBlock();
        // The first child must carry the MeshRenderer that the flash writes to.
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
        // While the BiTanCong animation plays, further hits do nothing.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            if (enemyManager.ske.AnimationName != enemyManager.BiTanCong)
            {
                enemyManager.CaculatorDamage(dmg);
                this.PostEvent(EventID.show_combo_hit);
            }
            if (enemyManager.health > 0)
            {
                // 20 of the 100 integer values pass, so about one hit in five plays the hurt
                // reaction.
                if (Random.Range(0, 100) < 20)
                {
                    StartCoroutine(takeDamage());
                }
            }
            else
            {
                // Stopping the hurt coroutines first keeps them from restoring the run animation
                // over the death animation.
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
        enemyManager.hpDisplay.SetActive(false);
        this.PostEvent(EventID.enemy_dead, gameObject);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);

        // A fixed one-second wait, not the end of the animation, decides when the object goes back
        // to the pool.
        yield return new WaitForSeconds(1f);

        PoolingSystem.instance.RemoveEnemy(gameObject, gameObject.name);
    }

    IEnumerator takeDamage()
    {
        StartCoroutine(FlashRoutine());
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);

        yield return new Spine.Unity.WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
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

        // Knockback is 5 steps of 0.05, which moves the enemy 0.25 units in x away from the
        // player. Equal x counts as the left side.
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
        // isTransform stays true until the hurt animation ends; then the run loop resumes.
        yield return new Spine.Unity.WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }
}
