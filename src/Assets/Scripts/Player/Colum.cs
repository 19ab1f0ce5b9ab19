/*
 * Moves an enemy along the x axis toward the player character, backs off when too close and
 * attacks while its distance lies between distanceMin and distanceMax. Hit and HitForce apply
 * damage through enemyManager, flash the mesh white, play the hurt animation and start Die once
 * health falls to zero or below. Die hides the health bar, posts enemy_dead, disables the
 * collider, plays the death animation and then returns the object to PoolingSystem.
 * enemyManager.isTransform works as a lock: it is true while a hurt or attack animation plays, and
 * Update neither moves nor starts an attack until it is cleared.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObServerDispatcher;
using Spine;

public class Colum : MonoBehaviour
{
    public EnemyManager enemyManager;
    public float distanceMax;
    public float distanceMin;
    public Transform posShoot;
    public bool isShoot;

    /// <summary>
    /// One block is reused by the flash and by Die; applying it in Awake starts the child renderer
    /// from that block.
    /// </summary>
    private MaterialPropertyBlock block;
    private MeshRenderer meshRenderer;
    private void Awake()
    {
        block = new MaterialPropertyBlock();
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        meshRenderer.SetPropertyBlock(block);
    }

    IEnumerator FlashRoutine()
    {
        // Sets a white fill at 0.7 alpha for 0.1 seconds, then sets only the alpha back to 0.
        int fillAlpha = Shader.PropertyToID("_FillAlpha");
        int fillColor = Shader.PropertyToID("_FillColor");
        block.SetFloat(fillAlpha, 0.7f);
        block.SetColor(fillColor, Color.white);
        meshRenderer.SetPropertyBlock(block);
        yield return new WaitForSeconds(0.1f);
        block.SetFloat(fillAlpha, 0);
        meshRenderer.SetPropertyBlock(block);
        yield return null;
    }
    void Hit(float dmg)
    {
        // Hits are ignored after death and while the hurt animation is playing, so that animation
        // cannot be restarted mid-play.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {

            StartCoroutine(takeDamage());
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health <= 0)
            {
                // This stops the takeDamage and flash just started, so takeDamage cannot switch
                // the enemy back to the run loop after the death animation begins.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {

            StartCoroutine(takeDamageForce());
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health <= 0)
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    IEnumerator Die()
    {
        int fillAlpha = Shader.PropertyToID("_FillAlpha");
        block.SetFloat(fillAlpha, 0);
        meshRenderer.SetPropertyBlock(block);
        enemyManager.hpDisplay.SetActive(false);
        this.PostEvent(EventID.enemy_dead, this.gameObject);
        // With the collider off, no further hits can reach this object.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        // The object goes back to the pool only after the death animation completes.
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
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
        //Neu enemy o ben phai player
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            // Pushes the enemy 0.5 units away from the player, 0.1 per frame over five frames.
            for (int i = 0; i < 5; i++)
            {
                this.gameObject.transform.position += new Vector3(0.1f, 0, 0);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                this.gameObject.transform.position -= new Vector3(0.1f, 0, 0);
                yield return new WaitForEndOfFrame();
            }
        }

        // The wait starts after the push, so the hurt animation may already be partly played.
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    }
    // Update is called once per frame
    void Update()
    {
        if (!GameManager.isStopAll && !enemyManager.isDie)
        {
            Vector3 flip = transform.localScale;
            // A scale of 1 faces right of the player and -1 faces left; at equal x the previous
            // scale is kept.
            if (transform.position.x > MainController.Instance.transform.position.x)
            {
                flip.x = 1;
            }
            else if (transform.position.x < MainController.Instance.transform.position.x)
            {
                flip.x = -1;
            }
            transform.localScale = flip;

            if (!enemyManager.isTransform)
            {
                // Distance is measured in 3D, but movement only changes x.
                if (Distance() > distanceMax)
                {
                    enemyManager.ske.skeleton.flipX = false;
                    enemyManager.ske.timeScale = 1;
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.minSpeed * Time.deltaTime);
                }
                else if (Distance() < distanceMin)
                {
                    enemyManager.ske.timeScale = 1.8f;
                    enemyManager.ske.skeleton.flipX = true;
                    // Retreats to the point distanceMax away on the enemy's own side. For example,
                    // with the player at x=0, distanceMax 3 and the enemy at x=1 with scale 1, the
                    // target is x=3.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x + distanceMax * transform.localScale.x, transform.position.y, transform.position.z), enemyManager.maxSpeed * Time.deltaTime);
                }
                else
                {
                    // Attack sets isTransform before its first yield, so the next frame does not
                    // start a second attack.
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
        enemyManager.ske.timeScale = 1;
        enemyManager.ske.skeleton.flipX = false;
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = false;
    }
}
