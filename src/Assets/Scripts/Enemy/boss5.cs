/*
 * Runs a boss that plays a scripted intro and then paces sideways between x = -12 and x = 12,
 * turning round at each end. Init loads its stats from the Manager.Instance.enemys entry whose id
 * matches the GameObject's name, scaled by GameManager.difficultValue. It then starts
 * cameraMoveBoss, which keeps isMove false until the intro ends. FixedUpdate moves the boss only
 * when isMove is true, isTransform is false and neither GameManager.isStopAll nor isDie is set.
 * Hit and HitForce run the same damage path. A killing hit hands off to Die, which takes the boss
 * off the enemy list and returns it to the pool after the dead animation.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using ObServerDispatcher;

public class boss5 : MonoBehaviour
{
    public bool isMove;
    public bool isDie;
    public bool isTransform;
    public float speed;
    public float maxSpeed;
    public float minSpeed;
    public float distance;
    [Header("ANIMATIONS")] [SpineAnimation] public string attack1;
    [SpineAnimation] public string attack2;
    [SpineAnimation] public string run;
    [SpineAnimation] public string idle;
    [SpineAnimation] public string BiTanCong;
    [SpineAnimation] public string dead;
    [SpineAnimation] public string jumpAttack;
    public bool isJump;
    public float health;
    public float healthMax;
    public int damage;
    public int def;
    public SkeletonAnimation ske;
    public float distanceMax;
    public float distanceMin;
    public float minAttack;
    public Transform posShoot;
    /// <summary>
    /// Copied from localScale in Start and written back on every FixedUpdate step; its x is
    /// replaced by roteBos whenever a patrol end is reached.
    /// </summary>
    private Vector3 flip;
    public float forceShoot;
    public bool isShoot;
    public bool isMoveInfoBoss;
    private float timeStart;
    private float lastTime;
    private float timeStartJumpAttack;
    private float lastTimeJumAttack;
    private float timeshotStart;
    private float lastShot;
    private float rota;
    public string nameBoss = "Lich King";
    public float jumPower = 10f;
    private bool takedamage = true;
    private MaterialPropertyBlock block;
    private MeshRenderer meshRenderer;
    private Quaternion flippedRotation = Quaternion.Euler(0,180,0);

    /// <summary>
    /// Patrol target x, negated on each arrival, so the boss shuttles -12 → 12 → -12; roteBos is
    /// negated at the same moment and becomes the facing sign in flip.x.
    /// </summary>
    private float posRota = -12;
    private float roteBos = 1;
    /// <summary>
    /// Caches the renderer of the first child and the shared property block that FlashRoutine and
    /// Die write to; both need these set before they run.
    /// </summary>
    private void Awake()
    {
        block = new MaterialPropertyBlock();
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        meshRenderer.SetPropertyBlock(block);
    }
    /// <summary>
    /// Turns the white fill overlay to 0.7 alpha for 0.1 s, then back to 0. A property block
    /// changes only this renderer's values without touching the shared material.
    /// </summary>
    IEnumerator FlashRoutine()
    {
        int FillAlpha = Shader.PropertyToID("_FillAlpha");
        int FillColor = Shader.PropertyToID("_FillColor");

        block.SetFloat(FillAlpha, 0.7f);
        block.SetColor(FillColor, Color.white);
        meshRenderer.SetPropertyBlock(block);


        yield return new WaitForSeconds(0.1f);

        block.SetFloat(FillAlpha, 0f);
        meshRenderer.SetPropertyBlock(block);

        yield return null;
    }
    /// <summary>
    /// Stats are set only if an entry's id equals the GameObject name; with no match they keep
    /// their inspector values and no run animation is set. Example: hp 1000 and difficultValue 2
    /// give health and healthMax 2000.
    /// </summary>
    public void Init()
    {
        StartCoroutine(cameraMoveBoss());


        gameObject.GetComponent<BoxCollider2D>().enabled = true;
     




        foreach (Enemy item in Manager.Instance.enemys)
        {
            if (item.id == gameObject.name)
            {
                health = item.hp * GameManager.difficultValue;
                healthMax = item.hp * GameManager.difficultValue;
                maxSpeed = item.maxspeed;
                minSpeed = item.minspeed;
                distance = item.distance;
                damage = item.damage * GameManager.difficultValue;
                def = item.def * GameManager.difficultValue;
                isDie = false;
                // Health equals healthMax here, so the boss bar is sent a full ratio of 1.
                this.PostEvent(EventID.load_hp_boss, health / healthMax);
                isTransform = false;
                ske.state.SetAnimation(0, run, true);
            }
        }
    }
    void Start()
    {
        Init();
       
        flip = transform.localScale;
    }
    private void FixedUpdate()
    {
        if (!GameManager.isStopAll&&!isDie)
        {
            transform.localScale = flip;
            if (!isTransform && isMove)
            {
                // Exact equality works because Vector3.MoveTowards returns the target itself once
                // it is within one step.
                if (transform.position != new Vector3(posRota, transform.position.y, transform.position.z))
                {
                    // Time.deltaTime inside FixedUpdate is the fixed step; with maxSpeed 3 and a
                    // 0.02 s step the boss moves 0.06 units per step.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(posRota, transform.position.y, transform.position.z), maxSpeed * Time.deltaTime);
                }
                else
                {
                    posRota = -posRota;
                    roteBos = -roteBos;
                    flip.x = roteBos;
                }
            }
        }
    }



    /// <summary>
    /// Horizontal distance only, because the player's y and z are replaced by the boss's own.
    /// </summary>
    private float Distance()
    {
        return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
    }
   



    /// <summary>
    /// Picks attack1 or attack2 at random and holds isTransform during it. Afterwards it resets
    /// timeStart and rolls lastTime in 0–1 s.
    /// </summary>
    IEnumerator MinAttack()
    {
        ske.gameObject.transform.localRotation = Quaternion.identity;
        isTransform = true;
        string[] listMelleAttack = { attack1, attack2};
        ske.AnimationName = listMelleAttack[Random.Range(0, listMelleAttack.Length)];
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.AnimationName = idle;
        isTransform = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        timeStart = 0;
        lastTime = Random.Range(0.0f, 1f);
    }
    /// <summary>
    /// The health &gt; 0 guard ignores hits after death. The popup shows the damage truncated, so
    /// 12.7 shows "12". Health can go below zero, and a negative ratio is then posted to the bar.
    /// </summary>
    void Hit(float dmg)
    {
        
            if (health > 0)
            {
                health -= dmg;
            GameObject hp =  PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hp, 0.5f, 30);
             GameObject bld = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(bld, 1, 30);

            this.PostEvent(EventID.load_hp_boss, health / healthMax);
                Debug.Log("BitanCong");
                this.PostEvent(EventID.show_combo_hit);
                StartCoroutine(FlashRoutine());
                if (health <= 0)
                {
                    // Stopping every coroutine also halts the flash just started and any intro or
                    // jump routine; this is why Die resets the fill alpha itself.
                    StopAllCoroutines();
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    isDie = true;
                    StartCoroutine(Die());
                }
            
        }
    }
    /// <summary>
    /// Same path as Hit, including the death handling.
    /// </summary>
    void HitForce(float dmg)
    {
        
            if (health > 0)
            {
                health -= dmg;
            GameObject hp = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hp, 0.5f, 30);
            GameObject bld = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(bld, 1, 30);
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
    /// <summary>
    /// In the "gameplay" scene the boss leaves GameManager's list and gets an item-drop roll; in
    /// any other scene it only leaves SurvivalManager's list.
    /// </summary>
    IEnumerator Die()
    {
        block.SetFloat(Shader.PropertyToID("_FillAlpha"), 0);
        meshRenderer.SetPropertyBlock(block);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "gameplay")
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
        // The object is returned to the pool only after the dead animation completes.
        PoolingSystem.instance.RemoveEnemy(this.gameObject, gameObject.name);
    }
    /// <summary>
    /// The collider stays off and isTransform pauses patrol until the BiTanCong animation finishes;
    /// then run resumes and the boss can be hit again.
    /// </summary>
    IEnumerator takeDamage()
    {
        StartCoroutine(FlashRoutine());
        gameObject.GetComponent<BoxCollider2D>().enabled = false;

        isTransform = true;
        ske.state.SetAnimation(0, BiTanCong,false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, run, true);
        isTransform = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
    /// <summary>
    /// Intro timeline: the camera speed is raised to 4, then a 2 s wait. Next the HP bar is shown
    /// and the camera follows the boss through attack1, attack2 and 1 s of idle. The camera then
    /// returns to the player, and after 3 s more the speed drops to 1 and global play and patrol
    /// resume.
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
        ske.AnimationName = attack1;
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.AnimationName = attack2;
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.AnimationName = idle;
        yield return new WaitForSeconds(1);
        CameraFollow.Instace.boss = MainController.Instance.gameObject;
        yield return new WaitForSeconds(3);
        CameraFollow.Instace.speed = 1;
        isMove = true;
        // Clears the global pause flag that also gates FixedUpdate here.
        GameManager.isStopAll = false;
        this.PostEvent(EventID.action);
        isMove = true;
    }
    /// <summary>
    /// rota is the sign of localScale.x, and the jump travels along -rota. The jump has two
    /// half-second phases whose speed falls linearly from jumPower·0.5 to 0. With jumPower 10 each
    /// phase covers about 1.25 units in x and 0.625 in y, so about 2.5 units in x overall.
    /// </summary>
    IEnumerator JumpAttackCoroutine()
    {
        if (transform.localScale.x > 0)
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
        Vector3 pos = transform.position;
        const float jumpTime = 1.0f;
        const float hafl = jumpTime * 0.5f;
        for (float t = 0; t < hafl; t += Time.deltaTime)
        {
            var d = jumPower * (hafl - t);
            transform.Translate((d * Time.deltaTime) * new Vector3(-1 * rota, 0.5f, 0));
            yield return null;
        }
        for (float t = 0; t < hafl; t += Time.deltaTime)
        {
            var d = jumPower * (hafl - t);
            transform.Translate((d * Time.deltaTime) * new Vector3(-1 * rota, -0.5f, 0));
            yield return null;
        }
        // Frame-step rounding leaves the rise and fall unequal, so y is snapped back to the
        // take-off height.
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
        ske.AnimationName = idle;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        timeStartJumpAttack = 0;
        lastTimeJumAttack = 1;
        isJump = false;
        isTransform = false;
        isMove = true;
    }
    /// <summary>
    /// Returns -1 when the boss is right of the player, and 1 otherwise, including when both x
    /// values are equal.
    /// </summary>
    public float CaculatorPosition()
    {
        if (this.transform.position.x > MainController.Instance.transform.position.x)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}
