/*
 * Holds an enemy's stats and Spine animation names. Stats come from the Manager.Instance.enemys
 * entry whose id matches this GameObject's name, with hp, gold, damage and def multiplied by
 * GameManager.difficultValue. HitEnemy passes damage to CaculatorDamage, which lowers health,
 * spawns pooled damage text and blood, and rescales the health bar. Init resets a pooled enemy to
 * a running, hittable state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;
using Spine.Unity;
using UnityEngine.UI;

public class EnemyManager : MonoBehaviour
{

    public bool isMove;
    public bool isDie;
    public bool isTransform;
    public float speed;
    public float maxSpeed;
    public float minSpeed;
    public int gold;
    public GameObject hpDisplay;
    public float distance;
    [SpineAnimation]
    public string attack;
    [SpineAnimation]
    public string run;
    [SpineAnimation]
    public string BiTanCong;
    [SpineAnimation]
    public string dead;
    [SpineAnimation]
    public string spawnAni;

    public float health;
    public float healthMax;
    public Image hp;
    public int damage;
    public int def;
    public SkeletonAnimation ske;
    private bool takedamage = true;
    public float viTri;

    public void Init()
    {
        SetInfo();
    }
    /// <summary>
    /// Every entry whose id matches is applied in turn, so with duplicate ids the last one wins;
    /// with no match nothing is reset.
    /// </summary>
    private void SetInfo()
    {
        foreach (Enemy enemy in Manager.Instance.enemys)
        {
            if (enemy.id == this.gameObject.name)
            {
                health = enemy.hp * GameManager.difficultValue;
                healthMax = enemy.hp * GameManager.difficultValue;
                maxSpeed = enemy.maxspeed;
                minSpeed = enemy.minspeed;
                distance = enemy.distance;
                gold = enemy.gold * GameManager.difficultValue;
                damage = enemy.damage * GameManager.difficultValue;
                def = enemy.def * GameManager.difficultValue;
                isDie = false;
                // Scales hpDisplay's first child on x by the health fraction, which is 1 here
                // because health and healthMax were just set to the same value.
                hpDisplay.transform.GetChild(0).transform.localScale = new Vector2(health / healthMax, hpDisplay.transform.GetChild(0).transform.localScale.y);
                isTransform = false;
                ske.state.SetAnimation(0, run, true);
                this.gameObject.transform.localScale = new Vector3(1, 1, 1);
                hpDisplay.SetActive(false);
                this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    public void CaculatorDamage(float _dmg)
    {
        float dmgZ = _dmg;

        // Random.Range on ints excludes 100, so rolls 0 to 7 give an 8-in-100 crit chance; for
        // example, 50 damage becomes 90.
        if (Random.Range(0, 100) < 8)
        {
            dmgZ *= 1.8f;
            GameObject cricl = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmgZ).ToString(), "critDam");
            PoolingSystem.instance.RemoveObject(cricl, 0.5f, 30);

        }
        else
        {
            GameObject hp = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmgZ).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hp, 0.5f, 30);
        }
        health -= dmgZ;
        GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
        PoolingSystem.instance.RemoveObject(blood, 0.5f, 30);
        // Health is not clamped, so it can fall below zero; HitEnemy checks health > 0 after this
        // call.
        hpDisplay.transform.GetChild(0).transform.localScale = new Vector2(health / healthMax, hpDisplay.transform.GetChild(0).transform.localScale.y);
    }

    /// <summary>
    /// Returns -1 when this enemy is right of MainController on x, otherwise 1, giving a sign that
    /// points toward it.
    /// </summary>
    public float CaculatorPosition()
    {
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            return -1f;
        }
        return 1;
    }

    /// <summary>
    /// Plays the spawn animation once and waits for that track entry to finish before SetInfo
    /// starts the run loop.
    /// </summary>
    IEnumerator SpawnInit()
    {
        ske.state.SetAnimation(0, spawnAni, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        SetInfo();
    }

}
