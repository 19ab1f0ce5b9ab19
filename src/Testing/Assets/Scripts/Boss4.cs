/*
 * Drives a Spine-animated boss that plays a scripted camera intro, then chases the player and
 * attacks at random intervals. Update walks the boss toward the player's x. Once within
 * distanceMax it counts timeStart up to lastTime and starts one of four attack coroutines. Each
 * attack sets isJumping at its first step and, when it finishes, resets timeStart, lastTime,
 * getPlayerPos and the facing. Hit and HitForce subtract health and report the ratio through
 * events. At zero they cancel the running attack and start Die, which clears held bullets and
 * returns the boss to the pool after its dead animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Boss4 : MonoBehaviour
{
    public SkeletonAnimation ske;
    [SpineAnimation]
    public string attack1;
    [SpineAnimation]
    public string attack2;
    [SpineAnimation]
    public string run, dead;
    [SpineAnimation]
    public string attack3, attack4;
    public float khoangCach; public float distanceMax;
    public float jumPower;
    public float speed;
    public bool isAtk, isDie, isMove;
    /// <summary>
    /// Set by every attack coroutine for its whole run. While it is true, Update starts no new
    /// attack and the far-range chase does not move the boss.
    /// </summary>
    public bool isJumping;
    /// <summary>
    /// timeStart accumulates frame time at close range, and an attack starts once it reaches
    /// lastTime. Each attack resets timeStart to 0 and draws lastTime between 1 and 2 seconds.
    /// </summary>
    private float timeStart, lastTime;
    private int countAtk;
    /// <summary>
    /// Bullets that Attack1 holds in place before launch; Die removes any left here when the boss
    /// is killed mid-attack.
    /// </summary>
    private List<GameObject> listBullet = new List<GameObject>();
    public float minAtk;
    private bool getPlayerPos;
    private Vector3 posPlayerCurr;
    /// <summary>
    /// Horizontal sign toward the player, taken just before an attack starts: -1 when the boss is
    /// right of the player, 1 otherwise. Used by Attack2 and Attack3.
    /// </summary>
    private float rota;
    public int damage = 0;
    public int def = 0;
    /// <summary>
    /// Paired by index, these give the five Attack1 bullet offsets: (-2,0), (-1.5,-1.5), (0,-2),
    /// (1.5,-1.5), (2,0), an arc dipping below the boss.
    /// </summary>
    private float[] listX = { -2, -1.5f, 0, 1.5f, 2 };
    private float[] listY = { 0f, -1.5f, -2f, -1.5f, 0f };
    public GameObject posShoot;
    public GameObject infoBoss;
    public float health, healthMax;
    public float maxSpeed;
    public float minSpeed;
    public string nameBoss = "ONG";

    // Start is called before the first frame update
    private void Start()
    {
        // infoBoss must be found before Init, which writes nameBoss into its third child.
        infoBoss = GameObject.Find("InfoBoss");
        Init();
        StartCoroutine(cameraMoveBoss());
    }
    /// <summary>
    /// Intro of about eight seconds. After 2 s it halts the boss and sets GameManager.isStopAll,
    /// which freezes Update, and points the camera at the boss for 3 s. It then hands the camera
    /// back to the player for 3 s and finally restores movement and camera speed.
    /// </summary>
    IEnumerator cameraMoveBoss()
    {
        this.PostEvent(EventID.no_action);
        CameraFollow.Instace.speed = 2;
        yield return new WaitForSeconds(2);
        isMove = false;
        this.PostEvent(EventID.show_hp_boss);
        GameManager.isStopAll = true;
        CameraFollow.Instace.isBoss = true;
        CameraFollow.Instace.boss = gameObject;
        ske.state.SetAnimation(0, run, true);
        yield return new WaitForSeconds(3f);
        CameraFollow.Instace.boss = MainController.Instance.gameObject;
        CameraFollow.Instace.offset = 1;
        yield return new WaitForSeconds(3);
        CameraFollow.Instace.speed = 1f;
        isMove = true;
        GameManager.isStopAll = false;
        this.PostEvent(EventID.action);
       
        isMove =true;
    }
    /// <summary>
    /// Slides the panel down 1.875 per frame until its anchored y is at or below -75 (40 frames
    /// from y 0), then fills the bar 0.1 per frame, about 10 frames.
    /// </summary>
    IEnumerator AnimationInfoBoss()
    {
        infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = 0;
        do
        {
            yield return new WaitForEndOfFrame();
            infoBoss.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 1.875f);
        }
        while (infoBoss.GetComponent<RectTransform>().anchoredPosition.y > -75);
        do
        {
            yield return new WaitForEndOfFrame();
            infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount += 0.1f;
        } while (infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount < 1);
        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.isStopAll && !isDie && isMove)
        {
            // Distance is the full 3D gap, so height differences count. Outside distanceMax the
            // boss closes in at double speed.
            if (Distance() > distanceMax)
            {
                ske.timeScale = 1;
                if(!isJumping)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), speed * 2 * Time.deltaTime);
                }
                if (transform.position.x > MainController.Instance.transform.position.x)
                {
                    ske.skeleton.FlipX = false;
                }
                else ske.skeleton.FlipX = true;

                
            }
            else
            {
                timeStart += Time.deltaTime;
                // An attack is started only when none is running. Each attack sets isJumping
                // before its first yield, so later frames here start nothing until that attack
                // resets timeStart.
                if (timeStart >= lastTime)
                {
                    if (!getPlayerPos)
                    {
                        posPlayerCurr = MainController.Instance.transform.position;
                        khoangCach = Vector3.Distance(transform.position, posPlayerCurr);
                        getPlayerPos = true;
                    }
                    if (!isJumping)
                    {
                        if (transform.position.x > MainController.Instance.transform.position.x)
                        {
                            rota = -1;
                        }
                        else rota = 1;
                        // Each attack appears twice, so Random.Range over slots 0 to 7 picks each
                        // with chance 1/4. Building the array runs no attack body; only the one
                        // passed to StartCoroutine executes.
                        IEnumerator[] list = { Attack1(), Attack2(), Attack3(), Attack4(),Attack1(), Attack2(), Attack3(), Attack4() };
                        StartCoroutine(list[Random.Range(0, list.Length)]);
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
                }
            }
        }
    }
    float Distance()
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }
    /// <summary>
    /// Fan attack: plays looping attack3 and, each time the current entry reports completion,
    /// spawns a kinematic bullet that hangs at the next offset. After 1 s each bullet turns dynamic
    /// and is pushed with force 80 times its vector to the player. Normalizing and then multiplying
    /// by the magnitude cancel out, so a bullet 4 units away gets force 320.
    /// </summary>
    public IEnumerator Attack1()
    {

        isJumping = true;
        ske.state.SetAnimation(0, attack3, true);
        for(int i =0; i< 5;i++)
        {
            yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
            GameObject ga = PoolingSystem.instance.SpawnArrow(new Vector3(transform.position.x + listX[i], transform.position.y + listY[i], transform.position.z), "BulletBoss4");
            ga.GetComponent<Rigidbody2D>().isKinematic = true;
            ga.GetComponent<BulletBat>().dmg = damage;
            ga.transform.localScale = new Vector3(-1, 1, 1);
            listBullet.Add(ga);
        }
        yield return new WaitForSeconds(1f);
        foreach (GameObject ga in listBullet)
        {
            ga.GetComponent<Rigidbody2D>().isKinematic = false;
            Vector3 dirHeart = MainController.Instance.transform.position - ga.transform.position;
            Vector3 forceHeart = dirHeart.normalized;
            float powerHeart = dirHeart.magnitude;
            ga.GetComponent<Rigidbody2D>().AddForce(forceHeart * powerHeart * 80);
            PoolingSystem.instance.RemoveObject(ga,3,30);
        }
        listBullet.Clear();
        isJumping = false;
        ske.state.SetAnimation(0, run, true);
        timeStart = 0;
        lastTime = Random.Range(1, 2f);
        getPlayerPos = false;
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else ske.skeleton.FlipX = true;
        ske.timeScale = 1f;
    }
    /// <summary>
    /// Leap over 1.2 s. For the first 0.6 s the boss translates along (rota*3, -1) with a step
    /// shrinking linearly to zero. For the next 1.2 s it moves along (rota*3, 1) with a step
    /// growing with t. Setting y back to pos.y at the end cancels the net rise the two phases
    /// leave.
    /// </summary>
    public IEnumerator Attack2()
    {

        isJumping = true;
        ske.state.SetAnimation(0, attack1, false);
        Vector3 pos = transform.position;
        float jumpTime = 1.2f;
        float hafl = jumpTime * 0.5f;

        for (float t = 0; t < hafl;)
        {
            float d = jumPower * ((hafl - t));
            transform.Translate(d * Time.deltaTime * new Vector3(rota * 3, -1, 0));
            yield return null;
            t += Time.deltaTime;
        }
        for (float t = 0; t < jumpTime;)
        {
            float d = jumPower * (t);
            transform.Translate(d * Time.deltaTime * new Vector3(rota * 3, 1f, 0));
            yield return null;
            t += Time.deltaTime;
        }
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
        isJumping = false;

        ske.state.SetAnimation(0, run, true);
        timeStart = 0;
        lastTime = Random.Range(1, 2f);
        getPlayerPos = false;
        if (transform.position.x > MainController.Instance.transform.position.x)
        {
            ske.skeleton.FlipX = false;
        }
        else ske.skeleton.FlipX = true;
    }
    /// <summary>
    /// Volley: five times, plays attack2, waits 0.8 s, then fires from posShoot with force
    /// (rota*(70*i+100), 150). The horizontal push grows from 100 at i = 0 to 380 at i = 4, and
    /// each shot waits for the animation before the next.
    /// </summary>
    public IEnumerator Attack3()
    {
        isJumping = true;
        for(int i=0 ; i<5;i++)
        {
            ske.state.SetAnimation(0, attack2, false);
            yield return new WaitForSeconds(0.8f);

            GameObject ga = PoolingSystem.instance.SpawnArrow(posShoot.transform.position, "BulletBoss4");
            ga.GetComponent<BulletBat>().dmg = damage;
            ga.transform.localScale = new Vector3(-1, 1, 1);
            ga.GetComponent<Rigidbody2D>().AddForce(new Vector2(100 * i *rota*0.7f+100*rota, 150));
            print(ga.GetComponent<Rigidbody2D>().velocity);
            PoolingSystem.instance.RemoveObject(ga, 3,30);
            yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));

        }
        
            isJumping = false;

            ske.state.SetAnimation(0, run, true);
            timeStart = 0;
            lastTime = Random.Range(1, 2f);
            getPlayerPos = false;
            if (transform.position.x > MainController.Instance.transform.position.x)
            {
                ske.skeleton.FlipX = false;
            }
            else ske.skeleton.FlipX = true;
        ske.timeScale = 1f;
    }

    /// <summary>
    /// Plays attack4 once, with no projectiles or movement, then runs the same reset as the other
    /// attacks.
    /// </summary>
    public IEnumerator Attack4()
    {

        isJumping = true;
        ske.state.SetAnimation(0, attack4, false);
       
            yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
            
                isJumping = false;

                ske.state.SetAnimation(0, run, true);
                timeStart = 0;
                lastTime = Random.Range(1, 2f);
                getPlayerPos = false;
            if (transform.position.x > MainController.Instance.transform.position.x)
            {
                ske.skeleton.FlipX = false;
            }
            else ske.skeleton.FlipX = true;
        ske.timeScale = 1f;
    }

    /// <summary>
    /// Acts only while health is above zero, so hits after death are ignored. The event carries
    /// health/healthMax, e.g. 250 of 1000 sends 0.25. Stopping coroutines at zero leaves any held
    /// Attack1 bullets in listBullet for Die.
    /// </summary>
    void Hit(float dmg)
    {
        if (health > 0)
        {
            health -= dmg;
            GameObject hpeff = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hpeff, 0.5f, 30);
            GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(blood, 1,30);
            this.PostEvent(EventID.load_hp_boss, health / healthMax);
            Debug.Log("BitanCong");
            this.PostEvent(EventID.show_combo_hit);
            if (health <= 0)
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    /// <summary>
    /// Same handling as Hit, reached under its own message name.
    /// </summary>
    void HitForce(float dmg)
    {
        if (health > 0)
        {
            health -= dmg;
            GameObject hpeff = PoolingSystem.instance.SpawnHP(gameObject.transform.position, ((int)dmg).ToString(), "hpEnemy");
            PoolingSystem.instance.RemoveObject(hpeff, 0.5f, 30);
            GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
            PoolingSystem.instance.RemoveObject(blood, 1,30);
            this.PostEvent(EventID.load_hp_boss, health / healthMax);
            Debug.Log("BitanCong");
            this.PostEvent(EventID.show_combo_hit);
            if (health <= 0)
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    /// <summary>
    /// Disabling the collider and setting isDie stop further hits and freeze Update. The scene name
    /// picks which manager's list the boss leaves, and only the gameplay scene rolls an item drop.
    /// </summary>
    IEnumerator Die()
    {
        foreach(GameObject ga in listBullet)
        {
            PoolingSystem.instance.RemoveObject(ga, ga.name);
        }
        listBullet.Clear();
        ske.state.SetAnimation(0, dead, false);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        isDie = true;
        if(SceneManager.GetActiveScene().name == "gameplay")
        {
            GameManager.instance.listEnemy.Remove(gameObject);
            GameManager.instance.ChanceItemDropBoss(gameObject);

        }
        else
        {
            SurvivalManager.instance.listEnemy.Remove(gameObject);
        }
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(gameObject, gameObject.name);
    }

    /// <summary>
    /// Takes stats from the enemys entry whose id equals this object's name, scaling hp, damage and
    /// def by difficultValue but copying the speeds unscaled. A later match overwrites an earlier
    /// one, and with no match the inspector values stay.
    /// </summary>
    public void Init()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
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
                infoBoss.transform.GetChild(2).GetComponent<Text>().text = nameBoss;
                ske.state.SetAnimation(0, run, true);
            }
        }
    }

    
}
