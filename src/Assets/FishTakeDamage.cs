/*
 * Lets a fish enemy deal contact damage to the player and take hits by SendMessage through Hit or
 * HitForce. Both handlers work the same way. A hit is ignored while health is at or below zero or
 * while the BiTanCong animation is current. An accepted hit may crit, shows pooled damage text and
 * blood, and lowers the shared EnemyManager health. It then rescales the health bar and either
 * flashes the bar or hands death to the Fish component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObServerDispatcher;
using UnityEngine;

public class FishTakeDamage : MonoBehaviour
{
    [SerializeField] Fish fishManager;
    public EnemyManager enemyManager;
    public int dmg = 149;
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            // The damage sent to the player is read from the shared EnemyManager on each contact.
            collider.SendMessage("Hit", enemyManager.damage);
        }
    }

    void Hit(float dmg)
    {
        // Dead fish, and fish already playing their hit-reaction animation, take no further
        // damage.
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            float Dmg = dmg;
            // The integer Range returns 0 to 99, so values 0 to 9 give a 10% crit chance. For
            // example, 100 damage becomes 180.
            if (UnityEngine.Random.Range(0, 100) < 10)
            {
                Dmg *= 1.8f;

                // The indicator text truncates the float, so 33 × 1.8 = 59.4 shows as "59".
                GameObject damIndicator1 = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)Dmg).ToString(), "critDam");
                PoolingSystem.instance.RemoveObject(damIndicator1, 0.5f, 30);
            }
            else
            {
                GameObject damIndicator = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)Dmg).ToString(), "hpEnemy");
                PoolingSystem.instance.RemoveObject(damIndicator, 0.5f, 30);
            }

            // Health is not clamped, so a large hit can leave it below zero.
            enemyManager.health -= Dmg;

            GameObject damEffect = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(damEffect, 0.5f, 30);

            // Only the x scale of the bar's first child changes, to the remaining fraction; for
            // example, 60 of 200 health gives 0.3.
            enemyManager.hpDisplay.transform.GetChild(0).transform.transform.localScale =
            new Vector2(enemyManager.health / enemyManager.healthMax, enemyManager.hpDisplay.transform.GetChild(0).transform.localScale.y);

            if (enemyManager.health > 0)
            {
                StartCoroutine(takeDamage());
            }
            else
            {
                // Pending bar-hiding coroutines are stopped before the Fish component handles the
                // death.
                StopAllCoroutines();
                fishManager.FishDead();
            }
            // The combo event is posted on every accepted hit, including the killing one.
            this.PostEvent(EventID.show_combo_hit);
        }
    }

    /// <summary>
    /// Same logic as Hit, under the message name used for forceful hits.
    /// </summary>
    void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
        {
            float Dmg = dmg;
            if (UnityEngine.Random.Range(0, 100) < 10)
            {
                Dmg *= 1.8f;
                GameObject damIndicator1 = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)Dmg).ToString(), "critDam");
                PoolingSystem.instance.RemoveObject(damIndicator1, 0.5f, 30);
            }
            else
            {
                GameObject damIndicator = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)Dmg).ToString(), "hpEnemy");
                PoolingSystem.instance.RemoveObject(damIndicator, 0.5f, 30);
            }
            enemyManager.health -= Dmg;

            GameObject damEffect = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(damEffect, 0.5f, 30);

            enemyManager.hpDisplay.transform.GetChild(0).transform.transform.localScale =
                new Vector2(enemyManager.health / enemyManager.healthMax, enemyManager.hpDisplay.transform.GetChild(0).transform.localScale.y);

            if (enemyManager.health > 0)
            {
                StartCoroutine(takeDamage());
            }
            else
            {
                StopAllCoroutines();
                fishManager.FishDead();
            }
            this.PostEvent(EventID.show_combo_hit);
        }
    }

    IEnumerator Die()
    {
        this.PostEvent(EventID.enemy_dead, enemyManager.gameObject);
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
        yield return new WaitForSeconds(1f);
        PoolingSystem.instance.RemoveEnemy(enemyManager.gameObject, enemyManager.gameObject.name);
    }

    IEnumerator takeDamage()
    {
        enemyManager.hpDisplay.SetActive(true);
        yield return new WaitForSeconds(.5f);
        enemyManager.hpDisplay.SetActive(false);
    }
}
