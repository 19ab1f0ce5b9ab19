/*
 * Runs a boss enemy from its intro to its death. Init copies difficulty-scaled stats from the
 * Manager enemy entry whose id equals the object name, then starts a camera intro that holds the
 * boss still. After that, FixedUpdate uses horizontal distance to the player to choose between
 * chasing, a melee attack after a random delay, or a timed jump attack. Hit and HitForce subtract
 * health, report the health ratio through events and flash the mesh white; at zero they stop every
 * coroutine and run Die, which returns the object to the pool. The isTransform, isJump and isMove
 * flags shared by the coroutines pause movement while an animation or jump runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class Boss1Manager : MonoBehaviour
{

    public bool isMove;
    public bool isDie;
    /// <summary>
    /// While this is true, FixedUpdate skips all movement and attack choices. Each attack, stagger
    /// and jump coroutine sets it when it starts and clears it when done.
    /// </summary>
    public bool isTransform;
    public float speed;
    public float maxSpeed;
    public float minSpeed;
    public float distance;
    [Header("ANIMATIONS")]
    [SpineAnimation]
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

    public float health;
    public float healthMax;
    public int damage;
    public int def;
    public SkeletonAnimation ske;
    private bool takedamage = true;
    public float distanceMax;
    public float distanceMin;
    public float minAttack;
    public Transform posShoot;
    /// <summary>
    /// This facing is applied to localScale at the start of each FixedUpdate and updated later in
    /// the same step, so a turn shows one step late.
    /// </summary>
    private Vector3 flip;
    public string nameBoss = "Lich King";
    public float forceShoot;
    public bool isShoot;
    public bool isMoveInfoBoss = false;
    /// <summary>
    /// Melee timer: timeStart adds up while the player is within minAttack, and MinAttack starts
    /// when it reaches lastTime, which begins at 0.
    /// </summary>
    private float timeStart = 0;
    private float lastTime;
    /// <summary>
    /// Jump timer: it counts only while the player is between distanceMin and distanceMax. After
    /// each jump its limit becomes 1 second.
    /// </summary>
    private float timeStartJumpAttack = 0;
    private float lastTimeJumAttack;
    private float timeshotStart = 0;
    private float lastShot;
    public float jumPower = 10f;
    private float rota;
    private Quaternion flippedRotation = Quaternion.Euler(0f, 180f, 0f);

    private MaterialPropertyBlock block;
    private MeshRenderer meshRenderer;

    /// <summary>
    /// A property block lets the flash set fill values on this renderer alone, without editing the
    /// shared material. The first child must carry the MeshRenderer.
    /// </summary>
    private void Awake()
    {
        block = new MaterialPropertyBlock();
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        meshRenderer.SetPropertyBlock(block);
    }
    /// <summary>
    /// Paints white fill at 0.7 alpha for 0.1 seconds, then clears the alpha. It needs the shader
    /// to expose _FillAlpha and _FillColor.
    /// </summary>
    IEnumerator FlashRoutine()
    {
        int FillAlpha = Shader.PropertyToID("_FillAlpha");
        int FillColor = Shader.PropertyToID("_FillColor");
        block.SetFloat(FillAlpha, 0.7f);
        block.SetColor(FillColor, Color.white);
        meshRenderer.SetPropertyBlock(block);
        yield return new WaitForSeconds(0.1f);
        block.SetFloat(FillAlpha, 0);
        meshRenderer.SetPropertyBlock(block);
        yield return null;
    }

    public void Init()
    {
        StartCoroutine(cameraMoveBoss());

        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        // Stats come only from an entry whose id matches the object name. With no match, the
        // earlier values stay; with several matches, the last one wins.
        foreach (Enemy enemy in Manager.Instance.enemys)
        {
            if (enemy.id == this.gameObject.name)
            {
                health = enemy.hp * GameManager.difficultValue;
                healthMax = enemy.hp * GameManager.difficultValue;
                maxSpeed = enemy.maxspeed;
                minSpeed = enemy.minspeed;
                distance = enemy.distance;
                damage = enemy.damage * GameManager.difficultValue;
                def = enemy.def * GameManager.difficultValue;
                isDie = false;
                this.PostEvent(EventID.load_hp_boss, health / healthMax);
                isTransform = false;
                ske.state.SetAnimation(0, run, true);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
        flip = this.transform.localScale;
    }

    void FixedUpdate()
    {

        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the speeds below are per
        // second.
        if (GameManager.isStopAll == false && isDie == false)
        {
            this.transform.localScale = flip;

            if (isTransform == false)
            {
                if (isMove)
                {
                    if (this.transform.position.x > MainController.Instance.transform.position.x)
                    {
                        flip.x = 1;
                    }
                    else if (this.transform.position.x < MainController.Instance.transform.position.x)
                    {
                        flip.x = -1;
                    }
                    // There are three bands. Beyond distanceMax the boss runs in. Below
                    // distanceMin it attacks if within minAttack and otherwise keeps running in.
                    // In between, it walks in while the jump timer counts.
                    if (Distance() > distanceMax)
                    {
                        ske.AnimationName = run;
                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(MainController.Instance.transform.position.x, this.transform.position.y, this.transform.position.z), speed * Time.deltaTime);
                    }
                    else if (Distance() < distanceMin)
                    {
                        if (Distance() < minAttack)
                        {
                            timeStart += Time.deltaTime;
                            if (timeStart >= lastTime)
                            {
                                StartCoroutine(MinAttack());
                            }
                            else
                            {
                                ske.AnimationName = idle;
                            }

                        }
                        else
                        {
                            ske.AnimationName = run;
                            this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(MainController.Instance.transform.position.x, this.transform.position.y, this.transform.position.z), speed * Time.deltaTime);
                        }

                    }
                    else if (isJump == false)
                    {

                        timeStartJumpAttack += Time.deltaTime;
                        if (timeStartJumpAttack >= lastTimeJumAttack)
                        {
                            StartCoroutine(JumpAttackCoroutine());

                        }
                        else
                        {
                            if (this.transform.position.x > MainController.Instance.transform.position.x)
                            {
                                this.transform.position -= Vector3.right * speed * Time.deltaTime;

                            }
                            else
                            {
                                this.transform.position += Vector3.right * speed * Time.deltaTime;
                            }
                        }
                    }
                }

            }

        }

    }

    float Distance()
    {
        // Only the x gap counts, because the target copies this object's own y and z; a jump
        // therefore does not change the chosen band.
        return Vector3.Distance(this.transform.position, new Vector3(MainController.Instance.transform.position.x, this.transform.position.y, this.transform.position.z));
    }

    IEnumerator MinAttack()
    {
        ske.gameObject.transform.localRotation = Quaternion.identity;
        isTransform = true;
        // The integer Random.Range excludes its upper bound, so each of the two melee animations
        // has an even chance.
        string[] listMelleAttack = new string[] { attack1, attack2 };
        ske.AnimationName = listMelleAttack[UnityEngine.Random.Range(0, listMelleAttack.Length)];
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.AnimationName = idle;
        isTransform = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        timeStart = 0f;
        lastTime = Random.Range(0f, 1f);
    }

    void Hit(float dmg)
    {
        if (health > 0)
        {
            health -= dmg;
            // The floating number shows the damage cut to an int, so 12.7 shows as 12. The number
            // popup goes back to the pool after 0.5 seconds and the blood after 1 second.
            GameObject hp = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hp, 0.5f, 30);
            GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(blood, 1f, 30);
            this.PostEvent(EventID.load_hp_boss, health / healthMax);
            Debug.Log("BitanCong");
            this.PostEvent(EventID.show_combo_hit);

            StartCoroutine(FlashRoutine());
            if (health <= 0)
            {
                // Cancels any jump, attack or flash in progress so none of them can re-enable the
                // collider or reset flags after death.
                StopAllCoroutines();
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                isDie = true;
                StartCoroutine(Die());
            }

        }
    }

    private void HitForce(float dmg)
    {
        if (health > 0)
        {
            health -= dmg;
            GameObject hp = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hp, 0.5f, 30);
            GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(blood, 1f, 30);
            this.PostEvent(EventID.load_hp_boss, health / healthMax);
            Debug.Log("BitanCong");
            this.PostEvent(EventID.show_combo_hit);
            StartCoroutine(FlashRoutine());
            if (health <= 0)
            {
                StopAllCoroutines();
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                isDie = true;
                StartCoroutine(Die());
            }

        }
    }

    IEnumerator Die()
    {
        // Clears any fill left by a flash that StopAllCoroutines cut short.
        block.SetFloat(Shader.PropertyToID("_FillAlpha"), 0);
        meshRenderer.SetPropertyBlock(block);
        // In the scene named "gameplay", the boss leaves the GameManager list and rolls an item
        // drop. In any other scene it only leaves the SurvivalManager list.
        if (SceneManager.GetActiveScene().name == "gameplay")
        {
            GameManager.instance.listEnemy.Remove(this.gameObject);
            GameManager.instance.ChanceItemDropBoss(this.gameObject);
        }
        else
        {
            SurvivalManager.instance.listEnemy.Remove(this.gameObject);
        }
        ske.state.SetAnimation(0, dead, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(this.gameObject, this.gameObject.name);
    }

    IEnumerator takeDamage()
    {
        StartCoroutine(FlashRoutine());
        // The collider stays off during the stagger animation, so the boss cannot be hit again
        // until it ends.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        isTransform = true;
        ske.state.SetAnimation(0, BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, run, true);
        isTransform = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;


    }

    /// <summary>
    /// The intro takes about 7 seconds. Actions are blocked and the camera speeds up. After 2
    /// seconds the boss stops, its health bar appears and the camera targets it. After 2 more
    /// seconds the camera returns to the player. After 3 more, the camera slows, isStopAll is
    /// cleared and actions resume.
    /// </summary>
    IEnumerator cameraMoveBoss()
    {
        this.PostEvent(EventID.no_action);
        CameraFollow.Instace.speed = 4;
        yield return new WaitForSeconds(2);
        isMove = false;
        this.PostEvent(EventID.show_hp_boss);
        CameraFollow.Instace.isBoss = true;
        CameraFollow.Instace.boss = this.gameObject;
        ske.AnimationName = idle;
        yield return new WaitForSeconds(2);
        CameraFollow.Instace.boss = MainController.Instance.gameObject;
        yield return new WaitForSeconds(3);
        CameraFollow.Instace.speed = 1;
        isMove = true;
        GameManager.isStopAll = false;
        this.PostEvent(EventID.action);
        isMove = true;
    }

    IEnumerator JumpAttackCoroutine()
    {
        // rota is the facing sign. With scale x 1 (boss right of the player), the jump moves
        // toward negative x, which is toward the player.
        if (this.transform.localScale.x > 0)
        {
            rota = 1;
        }
        else
        {
            rota = -1;
        }
        isMove = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        isJump = true;
        ske.gameObject.transform.localRotation = Quaternion.identity;
        isTransform = true;
        ske.AnimationName = jumpAttack;
        Vector3 pos = this.transform.position;
        float jumpTime = 1f;
        float hafl = jumpTime * 0.5f;
        // Each half lasts 0.5 seconds, with speed falling from jumPower × 0.5 to 0. With jumPower
        // 10, each half covers about 1.25 units along x and 0.625 in y (up, then down), about 2.5
        // units forward in all.
        for (float t = 0; t < hafl; t += Time.deltaTime)
        {
            var d = jumPower * (hafl - t);
            transform.Translate((d * Time.deltaTime) * new Vector3(-1f * rota, 0.5f, 0));
            yield return null;
        }
        for (float t = 0; t < hafl; t += Time.deltaTime)
        {
            var d = jumPower * (hafl - t);
            transform.Translate((d * Time.deltaTime) * new Vector3(-1f * rota, -0.5f, 0));
            yield return null;
        }
        // Frame steps keep the descent from exactly matching the rise, so y is snapped back to the
        // starting height.
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
        ske.AnimationName = idle;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        timeStartJumpAttack = 0f;
        lastTimeJumAttack = 1f;
        isJump = false;
        isTransform = false;
        isMove = true;
    }

    IEnumerator Shoot()
    {
        ske.gameObject.transform.localRotation = Quaternion.identity;
        isTransform = true;
        ske.state.SetAnimation(0, attack3, false);
        // Fires three bullets one second apart, each aimed at where the player is at that moment
        // and returned to the pool after 1.3 seconds.
        for (int i = 0; i < 3; i++)
        {
            GameObject arrow = PoolingSystem.instance.SpawnArrow(posShoot.position, "BulletBat");
            arrow.GetComponent<BulletBat>().dmg = damage;
            arrow.transform.localScale = new Vector3(-1, 1, 1);
            Vector3 offset = MainController.Instance.transform.position - posShoot.position; //Vector lệch giữa hit target và tên
            Vector3 direction = offset.normalized;
            float power = offset.magnitude;
            // Force grows with distance: 5 units away with forceShoot 20 gives a force of 100.
            arrow.GetComponent<Rigidbody2D>().AddForce(direction * power * forceShoot);
            PoolingSystem.instance.RemoveObject(arrow, 1.3f, 30);
            yield return new WaitForSeconds(1);
        }
        ske.state.SetAnimation(0, idle, true);
        isTransform = false;
    }

    /// <summary>
    /// Returns -1 when the boss is right of the player and 1 otherwise, including at equal x.
    /// </summary>
    public float CaculatorPosition()
    {
        if (this.transform.position.x > MainController.Instance.transform.position.x)
        {
            return -1;
        }
        return 1;
    }
}
