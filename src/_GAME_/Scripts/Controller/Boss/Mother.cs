/*
 * Drives a boss enemy. Start loads its stats from the Manager enemy list, scaled by difficulty,
 * and runs an intro camera sequence. FixedUpdate then alternates between two phases: it waits
 * while the player is close, then slides horizontally to where the player stood. The flags isMove,
 * isJumping and getPlayerPos hand control between FixedUpdate and the AttackStart and AttackEnd
 * coroutines. Hit and HitForce lower health and post HP events, and at zero health they start Die,
 * which unregisters the boss and returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using ObServerDispatcher;

public class Mother : MonoBehaviour
{
    public string nameBoss=string.Empty;
    // animation
    [SpineAnimation]
    public string rising;
    [SpineAnimation]
    public string duoidat;
    [SpineAnimation]
    public string idling;
    [SpineAnimation]
    public string chet ;
    [SpineAnimation]
    public string sinhquai;

    /// <summary>
    /// Time the player has spent inside distanceMin since the last attack; it is compared against
    /// lastTime. lastTime starts at 0, so the first tick in range can attack at once.
    /// </summary>
    float timeStart=0;
    float lastTime = 0;
    int countAtk = 0;
    public float distanceMax;
    public float distanceMin;
    public float distance = 1f;
    public float minAttack;
    private Quaternion flippedRotation = Quaternion.Euler(0, 180, 0);
    int countJump = 0;

    /// <summary>
    /// Set once per slide so that posPlayerCurr and khoangCach are snapshotted only on the first
    /// moving tick.
    /// </summary>
    bool getPlayerPos = false;
    Vector3 posPlayerCurr;
    float khoangCach;
    /// <summary>
    /// True while an attack or jump coroutine is running, so FixedUpdate does not start a second
    /// one on the next tick.
    /// </summary>
    public bool isJumping;
    public float jumPower = 10f;
    /// <summary>
    /// Copy of localScale taken after Init; only its x is rewritten, to 1 or -1, for facing.
    /// </summary>
    Vector3 flip;

    /// <summary>
    /// Counts completed slides; every third one fires a volley.
    /// </summary>
    int countShoot;

    /// <summary>
    /// Spawn point for blood effects and boss bullets.
    /// </summary>
    [SerializeField]
    GameObject posHp;
    public bool isMove;

    // parameter
    public float health;
    public float healthMax;
    public float maxSpeed;
    public float minSpeed;
    public int damage;
    public int def;

    public bool isDie;
    public bool isTransform;

    // force
    [SerializeField]
    float forceXmin;
    [SerializeField]
    float forceXmax;
    [SerializeField]
    float forceYmin;
    [SerializeField]
    float forceYmax;

    private void Start()
    {
        Init();
        flip = this.transform.localScale;
    }

    public SkeletonAnimation ske;
    /// <summary>
    /// Matches Enemy.id against gameObject.name. If nothing matches, the inspector values stay. If
    /// several entries match, the last one wins. The HP event posts 1 here because health equals
    /// healthMax.
    /// </summary>
    public void Init()
    {
        StartCoroutine(cameraMoveBoss());
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        foreach (Enemy e in Manager.Instance.enemys)
        {
            if (e.id == gameObject.name)
            {
                health = e.hp * GameManager.difficultValue;
                healthMax = e.hp * GameManager.difficultValue;
                maxSpeed = e.maxspeed;
                minSpeed = e.minspeed;
                distance = e.distance;
                damage = e.damage* GameManager.difficultValue;
                def = e.def * GameManager.difficultValue;
                isDie = false;
                this.PostEvent(EventID.load_hp_boss, health / healthMax);
                isTransform = false;
                ske.AnimationName = duoidat;
            }
        }
    }

    private void FixedUpdate()
    {
        // All behaviour pauses while play is globally stopped, after death, or while isTransform
        // is set.
        if (!GameManager.isStopAll && !isDie && !isTransform)
        {
            if (isMove)
            {
                // Faces the player: scale x is 1 when the boss is to the right and -1 when it is
                // to the left. Equal x keeps the previous facing.
                if (this.transform.position.x > MainController.Instance.transform.position.x)
                {
                    flip.x = 1;
                }
                else if (this.transform.position.x < MainController.Instance.transform.position.x)
                {
                    flip.x = -1;
                }
                this.transform.localScale = flip;

                if (!getPlayerPos)
                {
                    posPlayerCurr = MainController.Instance.transform.position;
                    // khoangCach is used as a speed in units per second, so each slide lasts about
                    // one second whatever the gap. For example, a gap of 6 units moves at 6
                    // units/s. The target stays fixed even if the player moves.
                    khoangCach = Vector3.Distance(transform.position, posPlayerCurr);
                    getPlayerPos = true;
                }
                // Only x differs between the two vectors, so this waits until the boss reaches the
                // player's snapshot x.
                if (transform.position != new Vector3(posPlayerCurr.x, transform.position.y, transform.position.z))
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(posPlayerCurr.x, transform.position.y, transform.position.z), khoangCach * Time.deltaTime);
                }
                else
                {
                    Debug.Log("attack");
                    // isMove stays true until AttackEnd finishes, so isJumping is what stops this
                    // branch from restarting the coroutine on every tick.
                    if (!isJumping)
                    {
                        StartCoroutine(AttackEnd());
                    }
                }
            }
            else if (Distance() < distanceMin)
            {
                timeStart += Time.deltaTime;
                if (timeStart >= lastTime && !isJumping)
                {
                    StartCoroutine(AttackStart());
                }
            }
        }
    }

    float Distance()
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }

    /// <summary>
    /// Disables the collider for the whole `chet` animation so the boss cannot be hit. It then arms
    /// the next wait at a random 1–2 s and sets isMove, which starts the slide.
    /// </summary>
    public IEnumerator AttackStart()
    {
        this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        isJumping = true;
        ske.state.SetAnimation(0, chet, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, duoidat, false);
        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
        isJumping = false;
        isMove = true;
        this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Runs on arrival after a slide. On every third arrival it fires ten bullets 0.3 s apart,
    /// about 3 s in total, and holds isJumping for that time.
    /// </summary>
    public IEnumerator AttackEnd()
    {
        isJumping = true;
        ske.state.SetAnimation(0, rising, false);

        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, sinhquai, true);

        countShoot++;
        if (countShoot == 3)
        {
            countShoot = 0;
            for (int i = 0; i < 10; i++)
            {
                GameObject ga = PoolingSystem.instance.SpawnArrow(posHp.transform.position, "BulletBoss4");
                ga.GetComponent<BulletBat>().dmg = damage;
                ga.transform.localScale = new Vector3(-1, 1, 1);

                Vector3 offset = MainController.Instance.transform.position - posHp.transform.position;
                Vector3 direction = offset.normalized;
                float power = offset.magnitude;

                // The x force is -flip.x times a random magnitude. With flip.x = 1 (boss right of
                // the player) the push is to the left.
                ga.GetComponent<Rigidbody2D>().AddForce(new Vector2((-1 * Random.Range(forceXmin, forceXmax) * flip.x), Random.Range(forceYmin, forceYmax)));
                ga.GetComponent<Rigidbody2D>().velocity = new Vector2(ga.GetComponent<Rigidbody2D>().velocity.x, -1);


                PoolingSystem.instance.RemoveObject(ga, 3, 30);
                yield return new WaitForSeconds(0.3f);
            }
        }
        
        // Clearing both flags sends FixedUpdate back to the proximity wait and forces a fresh
        // snapshot on the next slide.
        isMove = false;
        
        getPlayerPos = false;
        isJumping = false;
    }



    /// <summary>
    /// With jumpTime 1.2, hafl is 0.6. The first loop moves down at jumPower*(hafl-t), which is 6
    /// units/s at t = 0 with the default 10, and slows to zero. The second loop advances t twice as
    /// fast and moves up with a doubled step.
    /// </summary>
    public IEnumerator JumpRoutine()
    {
        isJumping = true;
        ske.state.SetAnimation(0, duoidat, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, rising, false);

        Vector3 pos = transform.position;
        float jumpTime = 1.2f;
        float hafl = jumpTime * 0.5f;

        for (float t = 0; t < hafl; t += Time.deltaTime)
        {
            float d = jumPower * (hafl - t);
            transform.Translate(d * Time.deltaTime * Vector3.down);
            yield return null;
        }
        for (float t = 0; t < hafl; t += Time.deltaTime * 2)
        {
            float d = jumPower * t;
            transform.Translate(d * Time.deltaTime * 2 * Vector3.up);
            yield return null;
        }
        // Snaps y back to the starting height to cancel any drift between the two loops, which
        // depend on frame times.
        transform.position = new Vector3(transform.position.x,pos.y, transform.position.z);
        isJumping = false;
        ske.state.SetAnimation(0, sinhquai, true);

        isTransform = false;
        
        timeStart = 0;
        // A shorter random wait than after AttackStart, 0.5–2 s, before the next proximity attack.
        lastTime = Random.Range(0.5f, 2f);

        getPlayerPos = false;
       
    }

    #region reaction

    /// <summary>
    /// Vibrates the device, then jitters the camera y around 0 for 0.5 s.
    /// </summary>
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
            // damper stays at 1 for the first 75% of the shake, then falls linearly to 0. At
            // elapsed 0.4 the fraction is 0.8, so damper = 1 - (3.2 - 3) = 0.8.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float y = Random.value * 2.0f - 1.0f;
            y *= magnitude * damper;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, y, Camera.main.transform.position.z);

            yield return null;
        }
    }


    /// <summary>
    /// Ignored once health is at or below zero, so extra hits after death do nothing. The popup
    /// shows the damage truncated to an integer.
    /// </summary>
    void Hit(float dmg)
    {
        if (health > 0)
        {
            health -= dmg;
            GameObject hp = PoolingSystem.instance.SpawnHP(this.gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hp, 0.5f, 30);
            GameObject ga=PoolingSystem.instance.SpawnBlood( posHp.transform.position );
            PoolingSystem.instance.RemoveObject(ga, 1f, 30);

            this.PostEvent(EventID.load_hp_boss, health / healthMax);
            Debug.Log("BitanCong");
            this.PostEvent(EventID.show_combo_hit);
            if (health <= 0)
            {
                this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                isDie = true;
                ske.state.SetAnimation(0, chet, false);
                // Stopping all coroutines cancels any running attack or the intro before Die
                // starts, so no later step can re-enable the collider.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        } 
    }
    /// <summary>
    /// Performs the same steps as Hit.
    /// </summary>
    void HitForce(float dmg)
    {
        if (health > 0)
        {
            health -= dmg;
            GameObject hp = PoolingSystem.instance.SpawnHP(this.gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hp, 0.5f, 30);
            GameObject ga = PoolingSystem.instance.SpawnBlood(posHp.transform.position);
            PoolingSystem.instance.RemoveObject(ga, 1f, 30);

            this.PostEvent(EventID.load_hp_boss, health / healthMax);
            Debug.Log("BitanCong");
            
           this.PostEvent(EventID.show_combo_hit);
            if (health <= 0)
            {
                this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                isDie = true;
                ske.state.SetAnimation(0, chet, false);
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
       
    }

    IEnumerator Die()
    {
        // In the "gameplay" scene the boss is removed from GameManager's list and may drop an
        // item; in any other scene it is removed from SurvivalManager's list.
        if(SceneManager.GetActiveScene().name == "gameplay")
        {
            GameManager.instance.listEnemy.Remove(gameObject);
            GameManager.instance.ChanceItemDropBoss(gameObject);
        }
        else
        {
            SurvivalManager.instance.listEnemy.Remove(gameObject);
        }

        // The one-second wait lets the `chet` animation play before the object goes back to the
        // pool under its name.
        yield return new WaitForSeconds(1);
        PoolingSystem.instance.RemoveEnemy(this.gameObject, gameObject.name);
    }

    #endregion
    /// <summary>
    /// Intro sequence. It posts no_action, focuses the camera on the boss, and plays `rising`, then
    /// `sinhquai` for 3 s, then `duoidat` for 3 s. It then refocuses the player and, after 1 s,
    /// restores camera speed and clears isStopAll. Setting isMove at the end makes the first action
    /// a slide rather than AttackStart.
    /// </summary>
    IEnumerator cameraMoveBoss()
    {
        this.PostEvent(EventID.no_action);
        CameraFollow.Instace.speed = 2;
        yield return new WaitForSeconds(2f);
        isMove = false;
        this.PostEvent(EventID.show_hp_boss);
        CameraFollow.Instace.isBoss = true;
        CameraFollow.Instace.boss = gameObject;
        CameraFollow.Instace.offset = 1;
        ske.AnimationName = rising;
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.AnimationName = sinhquai;
        yield return new WaitForSeconds(3);
        ske.AnimationName = duoidat;
        yield return new WaitForSeconds(3);
        CameraFollow.Instace.boss = MainController.Instance.gameObject;
        yield return new WaitForSeconds(1);
        CameraFollow.Instace.speed = 1;
        GameManager.isStopAll = false;
        this.PostEvent(EventID.action);
        isMove = true;
    }

    /// <summary>
    /// Slides the info panel down 1.875 units per frame until its y is at or below -75 (40 frames
    /// if it starts at 0). It then fills child 1's image by 0.1 per frame up to 1, which takes
    /// about ten frames.
    /// </summary>
    IEnumerator AnimationInfoBoss()
    {
        GameManager.instance.infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = 0;
        do
        {
            yield return new WaitForEndOfFrame();
            GameManager.instance.infoBoss.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 1.875f);
        } while (GameManager.instance.infoBoss.GetComponent<RectTransform>().anchoredPosition.y > -75);
        do
        {
            yield return new WaitForEndOfFrame();
            GameManager.instance.infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount += 0.1f;
        } while (GameManager.instance.infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount<1);
        yield return null;
    }
}
