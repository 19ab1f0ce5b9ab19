/*
 * Drives a boss enemy that chases the player horizontally and picks an attack by distance: a
 * random melee swing when very close, a jumping attack at mid range. Start finds the InfoBoss UI,
 * loads stats through Init, then runs an intro coroutine that freezes play through
 * GameManager.isStopAll, points the camera at the boss and slides the health bar into view before
 * enabling movement. FixedUpdate steers each physics step, and the attack coroutines hold
 * isTransform for their whole run so FixedUpdate neither steers nor starts another attack until
 * they end. Hit lowers health, updates the bar and starts the death coroutine at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;
using Random = UnityEngine.Random;
public class BossMovement : MonoBehaviour
{
    public bool isMove;
    public bool isDie;
    /// <summary>
    /// True while an attack, jump or hit reaction plays; FixedUpdate skips all steering and attack
    /// checks while it is set.
    /// </summary>
    public bool isTransform;
    public float speed;
    public float maxSpeed;
    public float minSpeed;
    public float distance;
    [SpineAnimation, Header("ANIMATIONS")]
    public string attack1;
    [SpineAnimation]
    public string attack2;
    [SpineAnimation]
    public string attack3;
    [SpineAnimation]
    public string run;
    [SpineAnimation]
    public string idle;
    [SpineAnimation]
    public string BiTanCong;
    [SpineAnimation]
    public string dead;
    [SpineAnimation]
    public string jumpAttack;
    public bool isJump;
    public float health, healthMax;
    public GameObject infoBoss;
    public float jumPower = 10f;
    public int damage;
    public SkeletonAnimation ske;
    /// <summary>
    /// Distance bands read by FixedUpdate: beyond distanceMax the boss walks, below both
    /// distanceMin and minAttack it melees, and from distanceMin to distanceMax it jump-attacks;
    /// below distanceMin but not below minAttack it stands still.
    /// </summary>
    public float distanceMax, distanceMin, minAttack;
    public string nameBoss = "Lich King";
    bool takedamage = true;
    Quaternion flippedRotation = Quaternion.Euler(0, 180f, 0);
    public Transform posShoot;
    Vector3 flip;
    public float forceShoot;
    public bool isShoot, isMoveInfoBoss;
    /// <summary>
    /// Attack timers: each start field accumulates time until it reaches its last field. Both last
    /// fields start at 0, so the first attack in each band fires at once, and they are set to 1
    /// second afterwards.
    /// </summary>
    private float timeStart, lastTime, timeStartJumpAttack, lastTimeJumAttack;

    public void Init()
    {
        this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        // Takes stats from every entry whose id equals this object's name; with no match the stats
        // keep their Inspector values.
        foreach (var i in Manager.Instance.enemys)
        {
            if (i.id == name)
            {
                health = i.hp;
                healthMax = i.hp;
                maxSpeed = i.maxspeed;
                minSpeed = i.minspeed;
                distance = i.distance;
                damage = i.damage;
                isDie = false;
                // A full bar at spawn, since health equals healthMax here.
                infoBoss.transform.GetChild(0).GetComponent<Image>().fillAmount = health / healthMax;
                infoBoss.transform.GetChild(1).GetComponent<Text>().text = nameBoss;
                isTransform = false;
                ske.state.SetAnimation(0, run, true);
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Must come before Init, which writes to this object's children.
        infoBoss = GameObject.Find("InfoBoss");
        Init();
        // Captured after Init so y and z scale are kept and only x is rewritten each step.
        flip = this.transform.localScale;
        StartCoroutine(cameraMoveBoss());
    }
    private void FixedUpdate()
    {
        if (!GameManager.isStopAll && !isDie)
        {
            // Scale x is 1 when the boss is right of the player and -1 when left; at equal x the
            // previous facing stays.
            if (transform.position.x > MainController.Instance.transform.position.x)
            {
                flip.x = 1;
            }
            else if (transform.position.x < MainController.Instance.transform.position.x)
            {
                flip.x = -1;
            }
            transform.localScale = flip;

            if (!isTransform && isMove)
            {

                // Distance here is full 3D, so a height difference also counts toward the bands.
                if (Distance() > distanceMax)
                {
                    ske.timeScale = 1;

                    // Only x moves toward the player; y and z are held.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
                }
                else if (Distance() < distanceMin)
                {
                    if (Distance() < minAttack)
                    {
                        timeStart += Time.deltaTime;
                        // MinAttack sets isTransform before its first yield, so this branch is not
                        // entered again until the swing ends and resets timeStart.
                        if (timeStart >= lastTime)
                        {
                            StartCoroutine(MinAttack());
                            lastTime = 1;
                        }
                    }
                    

                }
                else
                {
                    if (!isJump)
                    {
                        timeStartJumpAttack += Time.deltaTime;
                        if (timeStartJumpAttack >= lastTimeJumAttack)
                        {
                            ske.timeScale = 1;
                            StartCoroutine(JumpAttackCoroutine());
                            lastTimeJumAttack = 1;
                        }
                    }
                    
                }
            }
        }
        
    }

    private float Distance()
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }
    IEnumerator MinAttack()
    {
        ske.gameObject.transform.localRotation = Quaternion.identity;
        isTransform = true;
        // Random.Range with ints excludes the upper bound, so the index is 0 or 1.
        string[] listMelleAttack = { attack1, attack2 };
        ske.state.SetAnimation(0, listMelleAttack[Random.Range(0, listMelleAttack.Length)], false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, idle, true);
        isTransform = false;
        timeStart = 0;
    }
    void Hit(float dmg)
    {
        // Hits arriving after health reaches zero are ignored.
        if (health > 0)
        {
            health -= dmg;
            GameObject damIndicator = PoolingSystem.instance.SpawnHP(gameObject.transform.position, dmg.ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(damIndicator, 0.5f, 30);

            GameObject damEffect = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(damEffect, 1f, 30);
            // For example 250 health of 1000 gives a fill of 0.25.
            infoBoss.transform.GetChild(0).GetComponent<Image>().fillAmount = health / healthMax;
            Debug.Log("BitanCong");
            if (health <= 0)
            {
                this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                isDie = true;
                ske.state.SetAnimation(0, dead, false);
                StartCoroutine(Die());
            }
        }
    }

    IEnumerator Die()
    {
        // Leaves the enemy list at once, but returns to the pool only after 1 second so the dead
        // animation can play.
        GameManager.instance.listEnemy.Remove(gameObject);
        yield return new WaitForSeconds(1);
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }

    /// <summary>
    /// Plays the hit reaction while isTransform blocks steering, then resumes the run loop.
    /// </summary>
    IEnumerator takeDamage()
    {
        isTransform = true;
        ske.state.SetAnimation(0, BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, run, true);
        isTransform = false;
    }
    IEnumerator cameraMoveBoss()
    {
        yield return new WaitForSeconds(2f);
        isMove = false;
        
        MoveInfoBoss();
       
        // isStopAll also halts this object's FixedUpdate, so the boss stands still for the whole
        // intro.
        GameManager.isStopAll = true;
        CameraFollow.Instace.isBoss = true;
        CameraFollow.Instace.boss = this.gameObject;
        ske.state.SetAnimation(0, attack1, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, attack2, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, idle, true);
        yield return new WaitForSeconds(3);
        ske.state.SetAnimation(0, run, true);
        CameraFollow.Instace.isBoss = false;
        isMove = true;
        GameManager.isStopAll = false;
    }
    private void MoveInfoBoss()
    {
        // Moves down 0.9375 per call and reschedules itself until y reaches -75; from y 0 that
        // takes 80 calls.
        infoBoss.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0f, 0.9375f);
        if (infoBoss.GetComponent<RectTransform>().anchoredPosition.y > -75f)
        {
            Invoke("MoveInfoBoss", Time.deltaTime);
        }
    }
    IEnumerator JumpAttackCoroutine()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        isJump = true;
        ske.gameObject.transform.localRotation = Quaternion.identity;
        isTransform = true;
        ske.state.SetAnimation(0, jumpAttack, false);
        Vector3 pos = this.transform.position;
        float jumpTime = 1.4f;
        // Each phase runs t from 0 to 0.7 in steps of twice deltaTime, so it lasts about 0.35
        // seconds.
        float hafl = jumpTime / 2;
        for (float t = 0; t < hafl; t += Time.deltaTime * 2)
        {
            // Rising speed falls linearly to zero at the apex; horizontal drift is a tenth of the
            // vertical step and points toward the player, since scale x is 1 when the player is to
            // the left.
            float d = jumPower * (hafl - t);
            this.transform.Translate(d * Time.deltaTime * 2 * new Vector3(-0.1f * this.transform.localScale.x, 1, 0));
            yield return null;
        }
        // The fall speeds up linearly with an equal horizontal step, and the animation is played
        // faster to match.
        ske.timeScale = 1.8f;
        for (float t = 0; t < hafl; t += Time.deltaTime * 2)
        {
            float d = jumPower * t;

            this.transform.Translate(d * Time.deltaTime * 2 * new Vector3(-1 * this.transform.localScale.x, -1, 0));
            yield return null;
        }
        ske.timeScale = 1;
        // Frame-step sums up and down differ slightly, so the starting height is restored exactly.
        this.transform.position = new Vector3(this.transform.position.x, pos.y, this.transform.position.z);
        ske.state.SetAnimation(0, idle, true);
        isTransform = false;
        isJump = false;
        // Resetting the timer makes the next jump wait 1 second in the mid band.
        timeStartJumpAttack = 0;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
