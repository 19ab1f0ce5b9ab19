/*
 * Drives a ranged enemy that keeps a band of distance from the player. Update turns it toward the
 * player, moves in when too far and backs off when too near. While inside the band it counts up to
 * a random delay, then starts Attack, which fires one pooled bullet. Damage comes in through Hit
 * or HitForce, which share health and animation state on EnemyManager. That manager's isTransform
 * flag blocks movement while an attack, stagger or knockback animation plays, and isDie stops
 * Update entirely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using ObServerDispatcher;

public class BatAttack : MonoBehaviour {

    public EnemyManager enemyManager;
    public Transform posShoot;
    /// <summary>
    /// timeStart counts seconds spent inside the band, and Attack starts once it reaches lastTime.
    /// lastTime begins at 0, so the first attack fires as soon as the band is entered.
    /// </summary>
    private float timeStart = 0;
    private float lastTime;

    /// <summary>
    /// The band limits are rerolled after each attack: distanceMax becomes a value between 3 and 4,
    /// and distanceMin sits one unit below it (for example 3.4 and 2.4).
    /// </summary>
    private float distanceMax = 4f;
    private float distanceMin = 3.5f;
    [SpineAnimation]
    public string sauTanCong;

    private void Hit(float dmg)
    {
        // Hits are ignored after death and while the BiTanCong stagger animation is current, so a
        // staggered bat takes no damage until it recovers.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                // The integer Random.Range excludes 100, so the values 0 to 99 give a 30 in 100
                // chance to stagger.
                if (Random.Range(0, 100) < 30)
                {
                    StartCoroutine(takeDamage());
                }
            }
            else
            {
                // Stops any running attack or stagger so it cannot reset isTransform or the
                // animation during the death sequence.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }

    private void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                if (Random.Range(0, 100) < 30)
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
        this.PostEvent(EventID.enemy_dead, this.gameObject);
        // Turning off the collider blocks further hits during the one second before the object
        // goes back to the pool.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSeconds(1f);

        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }
    IEnumerator takeDamage()
    {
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
        // Knockback pushes the bat away from the player by 0.1 units on each of 5 frames, 0.5
        // units in total, while the stagger animation plays.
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

    void Update ()
    {
        if (GameManager.isStopAll == false && !enemyManager.isDie)
        {
            Vector3 flip = this.transform.localScale;
            // Scale x is 1 when the bat is right of the player and -1 when left; at equal x the
            // previous facing is kept. The retreat below uses this sign to pick the side.
            if (this.transform.position.x > MainController.Instance.transform.position.x)
            {
                flip.x = 1;
            }
            else if (this.transform.position.x < MainController.Instance.transform.position.x)
            {
                flip.x = -1;
            }
            this.transform.localScale = flip;
            if (enemyManager.isTransform == false)
            {
                if (Distance() > distanceMax)
                {
                    enemyManager.ske.skeleton.flipX = false;
                    enemyManager.ske.timeScale = 1;
                    this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(MainController.Instance.transform.position.x, this.transform.position.y, this.transform.position.z), enemyManager.minSpeed * Time.deltaTime);
                }
                else if (Distance() < distanceMin)
                {
                    // Retreating plays the run animation 1.8 times faster and mirrored so the bat
                    // faces away. The target is distanceMax past the player on the bat's own side:
                    // player x 10 with scale 1 gives x 14.
                    enemyManager.ske.timeScale = 1.8f;
                    enemyManager.ske.skeleton.flipX = true;
                    this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(MainController.Instance.transform.position.x + distanceMax * this.transform.localScale.x, this.transform.position.y, this.transform.position.z), enemyManager.maxSpeed * Time.deltaTime);
                }
                else
                {
                    timeStart += Time.deltaTime;
                    if (timeStart >= lastTime)
                    {
                        StartCoroutine(Attack());
                    }
                }
            }

    }
}
     float Distance()
    {
        return Vector3.Distance(this.transform.position, MainController.Instance.transform.position);
    }

    IEnumerator Attack()
    {
                enemyManager.ske.timeScale = 1;
                enemyManager.ske.skeleton.flipX = false;
                // Setting isTransform first keeps Update from starting a second Attack on later
                // frames while this one runs.
                enemyManager.isTransform = true;
                enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
                yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
                GameObject arrow = PoolingSystem.instance.SpawnArrow(posShoot.position, "BulletBat");
                arrow.GetComponent<BulletBat>().dmg = enemyManager.damage;
                arrow.transform.localScale = new Vector3(-1, 1, 1);
                Vector3 offset = MainController.Instance.transform.position - posShoot.position; //Vector lệch giữa hit target và tên
                Vector3 direction = offset.normalized;
                // direction has unit length, so every bullet gets the same force of 150 whatever
                // the distance.
                arrow.GetComponent<Rigidbody2D>().AddForce(direction * 150f);
                enemyManager.ske.state.SetAnimation(0, sauTanCong, false);
                yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
                enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
                // Ends the cycle with a rerolled band and a new delay of 1 to 3 seconds before the
                // next shot.
                distanceMax = Random.Range(3f, 4f);
                distanceMin = distanceMax - 1f;
                enemyManager.isTransform = false;
                timeStart = 0f;
                lastTime = Random.Range(1f, 3f);
    }
}
