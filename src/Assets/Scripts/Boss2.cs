/*
 * Runs the second boss: a camera intro, then a loop that walks toward the player, waits a random
 * cooldown and picks one attack coroutine based on remaining health. Update owns the timing state
 * (timeStart, lastTime, rota). Each attack coroutine uses isJumping as a busy flag and resets the
 * cooldown when it finishes. Hit and HitForce lower health, update the boss health bar through
 * events and flash the mesh. At zero health, Die kills the spawned bees, removes the boss from the
 * active scene's manager and returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using ObServerDispatcher;
public class Boss2 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened Boss2 is the one BeeSon.Die reaches to update
    /// listBeeSon.
    /// </summary>
    public static Boss2 instance;
    public Spine.Unity.SkeletonAnimation ske;
    [Spine.Unity.SpineAnimation]
    public string attack1;
    [Spine.Unity.SpineAnimation]
    public string attack2;
    [Spine.Unity.SpineAnimation]
    public string run;
    [Spine.Unity.SpineAnimation]
    public string dead;
    [Spine.Unity.SpineAnimation]
    public string attack31;
    [Spine.Unity.SpineAnimation]
    public string attack32;
    [Spine.Unity.SpineAnimation]
    public string bitancong;
    public string nameBoss = "ONG";
    /// <summary>
    /// Distance to the player, captured once per attack cycle when getPlayerPos is first latched.
    /// </summary>
    public float khoangCach;
    /// <summary>
    /// Beyond this distance the boss walks toward the player. Within it, the attack cooldown runs.
    /// </summary>
    public float distanceMax;
    public float jumPower;
    public float speed;
    public bool isAtk = false;
    public bool isDie;
    public bool isMove;
    /// <summary>
    /// Busy flag for every attack coroutine. While it is true, Update starts no new attack.
    /// </summary>
    public bool isJumping;
    /// <summary>
    /// Seconds spent in range since the last attack. An attack starts when this reaches lastTime.
    /// lastTime starts at 0, so the first attack fires on the first frame in range, and each attack
    /// rerolls it to 1–2 s.
    /// </summary>
    float timeStart = 0f;
    float lastTime;
    int countAtk = 0;
    public float minAtk;

    float[] listX = new float[] { -12f, 15f };
    /// <summary>
    /// Spawn heights for the falling bullets of Shoot3.
    /// </summary>
    float[] listY = new float[] { 0f, 2f, 4f, 6f };

    /// <summary>
    /// Latch so the player's position and distance are captured only once per attack cycle. Each
    /// attack clears it.
    /// </summary>
    bool getPlayerPos;
    Vector3 posPlayerCurr;
    /// <summary>
    /// Direction toward the player: -1 when the boss is to the player's right, 1 otherwise. It is
    /// set just before an attack and reused by the cooldown drift.
    /// </summary>
    float rota;
    public int damage;
    public int def;
    public GameObject infoBoss;
    public float health;
    public float healthMax;
    public float maxSpeed;
    public float minSpeed;

    [SerializeField]
    Transform posShoot;
    [SerializeField]
    Vector3[] listRain;
    public List<GameObject> listBeeSon = new List<GameObject>();

    /// <summary>
    /// Per-renderer shader overrides, so the hit flash changes only this boss's mesh and not the
    /// shared material.
    /// </summary>
    MaterialPropertyBlock block;
    MeshRenderer meshRenderer;
    private void Awake()
    {
        instance = this;
        block = new MaterialPropertyBlock();
        // Takes the mesh renderer from the first child. The block is applied once here so later
        // SetPropertyBlock calls only change the flash values.
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        meshRenderer.SetPropertyBlock(block);
    }
    /// <summary>
    /// Flashes white by setting _FillAlpha to 0.7 for 0.1 s and then back to 0.
    /// </summary>
    IEnumerator FlashRoutine()
    {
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

    private void Start()
    {
        infoBoss = GameObject.Find("InfoBoss");
        Init();
        StartCoroutine(cameraMoveBoss());
    }

    /// <summary>
    /// Intro of about 8 s. The camera pans to the boss for 3 s and back to the player for 3 s. Only
    /// after that do isMove and GameManager.isStopAll let the fight start. The no_action and action
    /// events bracket the intro.
    /// </summary>
    IEnumerator cameraMoveBoss ()
    {
        this.PostEvent(EventID.no_action);
        CameraFollow.Instace.speed = 2f;
        yield return new WaitForSeconds(2f);
        isMove = false;
        this.PostEvent(EventID.show_hp_boss);
        GameManager.isStopAll = true;
        CameraFollow.Instace.isBoss = true;
        CameraFollow.Instace.boss = gameObject;
        ske.state.SetAnimation(0, run, true);
        yield return new WaitForSeconds(3f);
        CameraFollow.Instace.boss = MainController.Instance.gameObject;
        CameraFollow.Instace.offset = 1f;

        yield return new WaitForSeconds(3f);
        CameraFollow.Instace.speed = 1f;
        isMove = true;
        GameManager.isStopAll = false;
        this.PostEvent(EventID.action);
        isMove = true;
    }

    /// <summary>
    /// Slides the InfoBoss panel down 1.875 units a frame until its y is at or below -75; from y 0
    /// that takes 40 frames. It then fills the bar child in steps of 0.1, which takes about ten
    /// frames.
    /// </summary>
    IEnumerator AnimationInfoBoss ()
    {
        infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = 0;
        do
        {
            yield return new WaitForEndOfFrame();
            infoBoss.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 1.875f);
        }
        while (infoBoss.GetComponent<RectTransform>().anchoredPosition.y > -75f);
        do
        {
            yield return new WaitForEndOfFrame();
            infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount += 0.1f;
        }
        while (infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount < 1f);
        yield return null;
    }
    void Update()
    {
        if (!GameManager.isStopAll && !isDie && isMove)
        {           
            // Out of range, the boss walks along x only, keeping its own height, and faces the
            // player.
            if (Distance() > distanceMax)
            {
                ske.timeScale = 1f;
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
                if (transform.position.x > MainController.Instance.transform.position.x)
                {
                    ske.skeleton.FlipX = false;
                }
                else
                {
                    ske.skeleton.FlipX = true;
                }


            }
            else
            {
                timeStart += Time.deltaTime;
                if (timeStart >= lastTime)
                {
                    if (!getPlayerPos)
                    {
                        posPlayerCurr = MainController.Instance.transform.position;
                        khoangCach = Vector3.Distance(transform.position, posPlayerCurr);
                        getPlayerPos = true;
                    }
                    // isJumping stays true for the whole of a running attack, so no second attack
                    // starts on top of it. StartCoroutine runs a coroutine up to its first yield
                    // at once, so the flag is already set when Update returns.
                    if (!isJumping)
                    {
                        if (transform.position.x > MainController.Instance.transform.position.x)
                        {
                            rota = -1;
                        }
                        else
                        {
                            rota = 1;
                        }
                        // Above 75% health the three attacks are equally likely. Only the chosen
                        // iterator is started; the others are created but never run.
                        if (health / healthMax > 0.75f)
                        {
                            IEnumerator[] coroutines = new IEnumerator[]
                            {
                            OngChich(),
                            SpawnBeeSon(),
                            Shoot1(),                         
                            };
                            int index = Random.Range(0, coroutines.Length);
                            // OngChich plays at a fifth of normal animation speed, while every
                            // other choice restores speed 1. OngChich sets it back to 1 when it
                            // ends.
                            if(index == 0)
                            {
                                ske.timeScale = 0.2f;
                                StartCoroutine(coroutines[0]);
                            }
                            else
                            {
                                ske.timeScale = 1f;
                                StartCoroutine(coroutines[index]);
                            }                                                     
                        }
                        else if (health / healthMax > 0.4f)
                        {
                            // Between 40% and 75% health, duplicate entries weight the pick: Shoot
                            // is 3 in 7, CaoCao 2 in 7, and OngChich and SpawnBeeSon 1 in 7 each.
                            IEnumerator[] coroutines = new IEnumerator[]
                            {
                            OngChich(),
                            CaoCao(),
                            SpawnBeeSon(),
                            Shoot(),
                            CaoCao(),
                            Shoot(),
                            Shoot(),
                            };
                            int index = Random.Range(0, coroutines.Length);
                            if (index == 0)
                            {
                                ske.timeScale = 0.2f;
                                StartCoroutine(coroutines[0]);
                            }
                            else
                            {
                                ske.timeScale = 1f;
                                StartCoroutine(coroutines[index]);
                            }
                        }
                        else
                        {
                            // At 40% health or below, CaoCao and Shoot3 are 2 in 6 each, and
                            // OngChich and SpawnBeeSon are 1 in 6 each.
                            IEnumerator[] coroutines = new IEnumerator[]
                            {
                            OngChich(),
                            SpawnBeeSon(),
                            CaoCao(),
                            Shoot3(),
                            Shoot3(),
                            CaoCao(),
                            };
                            int index = Random.Range(0, coroutines.Length);
                            if (index == 0)
                            {
                                ske.timeScale = 0.2f;
                                StartCoroutine(coroutines[0]);
                            }
                            else
                            {
                                ske.timeScale = 1f;
                                StartCoroutine(coroutines[index]);
                            }
                        }

                    }
                }
                else
                {
                    // During the cooldown the boss drifts at half speed toward a point 5 units
                    // from the player on its own side. For example, a boss to the player's right
                    // has rota -1, which gives a goal of player x + 5.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x + rota * -5, transform.position.y, transform.position.z), speed / 2 * Time.deltaTime);
                }

            }
                }
    }

    #region jump attact
    /// <summary>
    /// Swoop attack lasting about 1.8 s. For 0.6 s it moves down and toward the player with
    /// shrinking speed, then for 1.2 s it moves up and onward with growing speed. Finally it snaps
    /// back to its starting height, so the arc leaves no vertical drift. The attack animation plays
    /// on track 1 over the run on track 0 and is cleared at the end.
    /// </summary>
    public IEnumerator OngChich()
    {
        isJumping = true;
        ske.state.SetAnimation(1, attack1, false);
        Vector3 pos = transform.position;
        float jumpTime = 1.2f;
        float hafl = jumpTime * 0.5f;
        for (float t = 0; t < hafl; t += Time.deltaTime)
        {
            float d = jumPower * (hafl - t);
            transform.Translate(d * Time.deltaTime * new Vector3(rota * 3, -1, 0));
            yield return new WaitForFixedUpdate();
        }

        for (float t = 0; t < jumpTime; t += Time.deltaTime)
        {
            float d = jumPower * t;
            transform.Translate(d * Time.deltaTime * new Vector3(rota * 3, 1, 0));
            yield return new WaitForFixedUpdate();
        }
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);       
        isJumping = false;
        ske.state.SetAnimation(0, run, true);
        ske.state.ClearTrack(1);

        // Shared ending of every attack: restart the cooldown with a random 1–2 s wait and release
        // the position latch.
        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
        getPlayerPos = false;
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else
        {
            ske.skeleton.FlipX = true;
        }
        ske.timeScale = 1f;
    }

    /// <summary>
    /// Ground-slam dash: a quick dip over about 0.25 s, then a 1.5 s slide toward the player at 3
    /// units a second (about 4.5 units). It ends with the same rising arc as OngChich and a snap
    /// back to the starting height.
    /// </summary>
    public IEnumerator CaoCao()
    {
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else
        {
            ske.skeleton.FlipX = true;
        }
        isJumping = true;
        Vector3 pos = transform.position;
        float jumpTime = 1.2f;
        float hafl = jumpTime * 0.5f;
        for (float t = 0; t < 1; t += Time.deltaTime * 4)
        {
            float d = jumPower * (1 - t);
            transform.Translate(d * Time.deltaTime * 4 * Vector3.down);
            yield return new WaitForFixedUpdate();
        }
        ske.state.SetAnimation(1, attack2, true);
        for (float t = 0; t < 1.5f; t += Time.deltaTime)
        {
            transform.Translate(Time.deltaTime * new Vector3(rota * 3, 0, 0));
            yield return null;
        }
        for (float t = 0; t < jumpTime; t += Time.deltaTime)
        {
            float d = jumPower * t;
            transform.Translate(d * Time.deltaTime * new Vector3(rota * 3, 1, 0));
            yield return new WaitForFixedUpdate();
        }
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
        isJumping = false;
        ske.state.SetAnimation(0, run, true);
        ske.state.ClearTrack(1);

        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
        getPlayerPos = false;
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else
        {
            ske.skeleton.FlipX = true;
        }
        ske.timeScale = 1f;
    }

    /// <summary>
    /// Summons bees only when none from the last batch remain. It spawns 3 or 4 bees, since the int
    /// Random.Range excludes 5. Each bee gets the same random offset on x and y, so they appear on
    /// a diagonal through the boss. While bees are still alive, it only resets the cooldown and
    /// never yields.
    /// </summary>
    public IEnumerator SpawnBeeSon()
    {
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else
        {
            ske.skeleton.FlipX = true;
        }
        isJumping = true;
        
        if (listBeeSon.Count == 0)
        {
            int beeValue = Random.Range(3, 5);
            for (int i = 0; i < beeValue; i++)
            {
                yield return new WaitForFixedUpdate();
                float x = Random.Range(-4f, 4f);
                GameObject ga = PoolingSystem.instance.SpawnDead(new Vector3(transform.position.x + x, transform.position.y + x, transform.position.z), "HeroSupport");
                // The HeroSupport effect at the spawn point is returned to the pool after 1 s.
                PoolingSystem.instance.RemoveObject(ga, 1f, 3);
                GameObject ongCon = PoolingSystem.instance.SpawnBeeSon("beeson", new Vector3(transform.position.x + x, transform.position.y + x, transform.position.z));
                // Tracked so Die can kill the bees along with the boss. BeeSon.Die removes each
                // entry again.
                listBeeSon.Add(ongCon);               
            }
        }
        isJumping = false;
        getPlayerPos = false;

        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
    }

    public IEnumerator Shoot1()
    {
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else
        {
            ske.skeleton.FlipX = true;
        }
        isJumping = true;
        ske.state.SetAnimation(0, attack31, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        GameObject ga = PoolingSystem.instance.SpawnArrow(posShoot.position, "BulletBoss2");
        // Integer division halves the damage and truncates it, so 7 gives 3.
        ga.GetComponent<BulletBoss2>().dmg = damage / 2;
        // Pushes the bullet horizontally toward the player using rota.
        ga.GetComponent<Rigidbody2D>().AddForce(new Vector2(200 * rota, 0));
        ske.state.SetAnimation(0, attack32, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, run, true);
        isJumping = false;
        getPlayerPos = false;

        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
    }

    public IEnumerator Shoot()
    {
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else
        {
            ske.skeleton.FlipX = true;
        }
        isJumping = true;
        ske.state.SetAnimation(0, attack31, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        // Fires a fan of three bullets with the same horizontal push and upward forces of 0, 100
        // and 200.
        float bulletNumber = 0f;
        for (int k = 0; k < 3; k++)
        {
            GameObject ga = PoolingSystem.instance.SpawnArrow(posShoot.position, "BulletBoss2");
            ga.GetComponent<BulletBoss2>().dmg = damage / 2;
            ga.GetComponent<Rigidbody2D>().AddForce(new Vector2(200 * rota, bulletNumber));
            bulletNumber += 100;
        }
        yield return new WaitForSeconds(0.5f);
        ske.state.SetAnimation(0, attack32, false);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.state.SetAnimation(0, run, true);
        isJumping = false;
        getPlayerPos = false;

        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
    }

    public IEnumerator Shoot3()
    {
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else
        {
            ske.skeleton.FlipX = true;
        }
        isJumping = true;
        // After the bitancong animation completes, 3 to 5 bullets fall from x 15 at a random
        // height, one per second.
        ske.state.SetAnimation(0, bitancong, true);
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        int soOng = Random.Range(3, 6);
        for (int i = 0; i < soOng; i++)
        {
            Vector3 startShoot = new Vector3(15, listY[Random.Range(0, listY.Length)]);
            GameObject ga = PoolingSystem.instance.SpawnArrow(startShoot, "BulletBoss2Rain");
            ga.GetComponent<BulletBoss2>().dmg = damage / 2;
            // Each bullet is aimed at the player's position at its own spawn time. A player at
            // (0,0,0) and a start of (15,4) give a direction of about (-0.97, -0.26), pushed with
            // force 300.
            Vector3 offset = MainController.Instance.transform.position - startShoot;
            Vector3 direction = offset.normalized;
            ga.GetComponent<Rigidbody2D>().AddForce(direction * 300);
            yield return new WaitForSeconds(1f);
        }
        ske.state.SetAnimation(0, run, true);
        isJumping = false;
        getPlayerPos = false;

        timeStart = 0;
        lastTime = Random.Range(1f, 2f);
    }
    #endregion
    float Distance()
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }
    void Hit(float dmg)
    {
        // Hits after death are ignored. Hit and HitForce run the same steps.
        if (health > 0)
        {
            health -= dmg;
            // Shows the damage as a popup truncated to an int, plus a blood effect. Both return to
            // the pool after a delay.
            GameObject hp = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hp, 0.5f, 30);

            GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(blood, 1f, 30);
            // Sends the remaining health fraction to the health bar; it stays between 0 and 1
            // while the boss is alive.
            this.PostEvent(EventID.load_hp_boss, health / healthMax);

            Debug.Log("BitanCong");

            this.PostEvent(EventID.show_combo_hit);

            if (health <= 0)
            {
                isDie = true;
                // Stopping all coroutines cancels any running attack and flash before Die starts.
                StopAllCoroutines();
                StartCoroutine(Die());
            }
            else
            {
                StartCoroutine(FlashRoutine());
            }
        }
    }

    /// <summary>
    /// Same steps as Hit.
    /// </summary>
    void HitForce(float dmg)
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

            if (health <= 0)
            {
                isDie = true;
                StopAllCoroutines();
                StartCoroutine(Die());
            }
            else
            {
                StartCoroutine(FlashRoutine());
            }
        }
    }

    IEnumerator Die ()
    {
        // Clears any flash that StopAllCoroutines may have cut off while the mesh was white.
        block.SetFloat(Shader.PropertyToID("_FillAlpha"), 0);
        meshRenderer.SetPropertyBlock(block);
        // Iterates over a copy because ChetTheoBoss runs BeeSon.Die up to its first yield, which
        // removes the bee from listBeeSon. Without the copy, the list would change during
        // enumeration.
        foreach (GameObject ga in new List<GameObject>(listBeeSon))
        {
            if (ga.activeInHierarchy)
            {
                ga.GetComponent<BeeSon>().ChetTheoBoss();
            }
        }
        ske.state.SetAnimation(0, dead, false);
        // Only the gameplay scene uses GameManager's enemy list and the boss item drop. Any other
        // scene is handled by SurvivalManager.
        if (SceneManager.GetActiveScene().name == "gameplay")
        {
            GameManager.instance.listEnemy.Remove(gameObject);
            GameManager.instance.ChanceItemDropBoss(gameObject);
        }
		else
		{
            SurvivalManager.instance.listEnemy.Remove(gameObject);
        }
        // The dead animation gets 3 s before the object returns to the pool.
        yield return new WaitForSeconds(3f);
        PoolingSystem.instance.RemoveEnemy(gameObject, gameObject.name);
    }

    public void Init ()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        // Stats come from the Enemy entry whose id equals this object's name, scaled by
        // GameManager.difficultValue; for example, hp 1000 at difficulty 2 gives 2000. With no
        // match the previous values stay, and with several matches the last one wins.
        foreach (Enemy enemy in Manager.Instance.enemys)
        {
            if (enemy.id == gameObject.name)
            {
                health = enemy.hp * GameManager.difficultValue;
                healthMax = enemy.hp * GameManager.difficultValue;
                maxSpeed = enemy.maxspeed;
                minSpeed = enemy.minspeed;
                damage = enemy.damage * GameManager.difficultValue;
                def = enemy.def * GameManager.difficultValue;
                isDie = false;
                
                this.PostEvent(EventID.load_hp_boss, health / healthMax);
                // Needs infoBoss to be assigned first, which Start does before calling Init.
                infoBoss.transform.GetChild(2).GetComponent<Text>().text = nameBoss;
                ske.state.SetAnimation(0, run, true);
            }
        }
    }
    /// <summary>
    /// Uses the same sign convention as rota: -1 when the boss is to the player's right, 1
    /// otherwise.
    /// </summary>
    public float CaculatorPosition()
    {
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            return -1;
        }
        else { return 1; }
    }
}
