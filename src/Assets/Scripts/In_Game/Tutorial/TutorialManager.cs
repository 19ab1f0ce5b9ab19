/*
 * Runs a tutorial stage. On Awake it reads the current mission, spawns the hero and subscribes its
 * handlers to game events. Once a StartGame event sets GameManager.startgame, Update works through
 * the mission's waves in order. Each wave is spawned one enemy per second by a coroutine, and the
 * next wave begins only after enemy_dead events have removed every spawned object from listEnemy.
 * When no waves remain and listEnemy is empty, Update clears startgame and posts result_victory,
 * which its own handler receives. The other handlers drive UI reactions to events, such as a boss
 * warning blink, a boss HP bar, a blood overlay, a no-action cover and a stage-clear popup slide,
 * mostly through per-frame coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObServerDispatcher;

public class TutorialManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static TutorialManager instance = null;

    public Mission mission;
    /// <summary>
    /// Index into mission.listWave of the wave being played; Update stops spawning once it reaches
    /// listWave.Count.
    /// </summary>
    public int wave;
    /// <summary>
    /// Index of the next enemy name to spawn in the current wave; spawnEnemy advances it and Update
    /// resets it to 0 when moving to the next wave.
    /// </summary>
    public int countSpawn;
    Vector3 posSpawn;
    /// <summary>
    /// True while spawnEnemy runs, so Update does not start a second copy during the one-second
    /// gaps, when listEnemy may be empty because early spawns already died.
    /// </summary>
    bool isSpawning;

    public GameObject pausepanel;
    public GameObject uiControll;

    public GameObject noAction;

    public static bool isStopAll;

    [SerializeField] private GameObject thongBaoBoss;
    public GameObject StageClearPopup;

    public float currTime;

    /// <summary>
    /// Live enemies of the current wave; Update treats an empty list as the signal to spawn more or
    /// to advance.
    /// </summary>
    public List<GameObject> listEnemy = new List<GameObject>();

    public GameObject[] sinhQuai;

    public SpriteRenderer[] listBG;

    public Image shadow;

    public GameObject infoBoss;

    public GameObject infoPlayer;

    [SerializeField] private Image bloodEffect;


    private void Awake()
    {
        instance = this;

        // Every later step reads mission, so Manager.Instance.currentMission must be set before
        // this scene awakes.
        mission = Manager.Instance.currentMission;

        // Keeps Update idle until the StartGame event arrives.
        GameManager.startgame = false;

        GameManager.difficultValue = 1;


        InstanceHero();



        currTime = mission.time;
        // Registering in Awake means events posted from any object's Start are already received.
        this.RegisterListener(EventID.enemy_dead, (sender, param) => CallBack_EnemyDead(param));
        this.RegisterListener(EventID.StartGame, (sender, param) => CallBack_StartGame());
        this.RegisterListener(EventID.show_hp_boss, (sender, param) => CallBack_ShowHpBoss());
        this.RegisterListener(EventID.load_hp_boss, (sender, param) => CallBack_LoadHpBoss(param));
        this.RegisterListener(EventID.no_action, (sender, param) => CallBack_NoAction());
        this.RegisterListener(EventID.action, (sender, param) => CallBack_Action());
        this.RegisterListener(EventID.blodd_effect, (sender, param) => CallBack_BloodEffect());
        this.RegisterListener(EventID.hide_blood_eff, (sender, param) => CallBack_HideBloodEffect());
        this.RegisterListener(EventID.result_victory, (sender, param) => CallBack_ResultVictory());
        this.RegisterListener(EventID.result_lose, (sender, param) => CallBack_ResultLose());


    }

    void Start()
    {

        SoundManager.Instance.PlayMusicGameplaySurvival((Manager.Instance.currentMap));

        StartCoroutine(ShadowHide());

        GameManager.isStopAll = false;


    }


    void Update()
    {
        if (GameManager.startgame)
        {

            // Spawn branch runs only when the field is clear, waves remain and no spawn coroutine
            // is running.
            if (listEnemy.Count == 0 && wave < mission.listWave.Count && !isSpawning)
            {
                // If the wave has names left, the coroutine starts; otherwise the wave is done.
                // Example: a wave of 3 names spawns all three, countSpawn reaches 3, and once they
                // die the else branch adds 1 to wave and sets countSpawn to 0.
                if (countSpawn < mission.listWave[wave].listEnemy.Count)
                {

                    StartCoroutine(spawnEnemy());
                }
                else
                {

                    wave++;
                    countSpawn = 0;
                }

            }
            else if (listEnemy.Count == 0 && wave >= mission.listWave.Count && !StageClearPopup.activeInHierarchy)
            {
                GameManager.startgame = false;
                this.PostEvent(EventID.result_victory);

                
            }


        }
    }

    IEnumerator spawnEnemy()
    {
        isSpawning = true;

        // Loops once per name in the wave but indexes by countSpawn, which is 0 whenever Update
        // lets this start.
        for (int i = 0; i < mission.listWave[wave].listEnemy.Count; i++)
        {

            // Integer Random.Range excludes its upper bound, so x is 1 or 2, giving an even chance
            // of the left spawn point at x -12 or the right one at x 15.
            int x = Random.Range(1, 3);


            if (x == 1)
            {
                posSpawn = new Vector3(-12, -0.324f, 0);
            }
            else
            {
                posSpawn = new Vector3(15f, -0.324f, 0);
            }



            // Boss names trigger the warning blink and spawn through SpawnBoss at
            // MainController.Instance.maxX - 1 instead of a random side.
            if (mission.listWave[wave].listEnemy[countSpawn] == "boss" || mission.listWave[wave].listEnemy[countSpawn] == "boss110" || mission.listWave[wave].listEnemy[countSpawn] == "boss2" || mission.listWave[wave].listEnemy[countSpawn] == "boss3" || mission.listWave[wave].listEnemy[countSpawn] == "boss1TEST")
            {
                StartCoroutine(showBoss());

                var newObj = PoolingSystem.instance.SpawnBoss(mission.listWave[wave].listEnemy[countSpawn], new Vector3(MainController.Instance.maxX - 1, -0.324f, 0));
                countSpawn++;
                listEnemy.Add(newObj);

            }
            else if (mission.listWave[wave].listEnemy[countSpawn] == "Mother")
            {
                StartCoroutine(showBoss());

                var newObj = PoolingSystem.instance.SpawnBoss(mission.listWave[wave].listEnemy[countSpawn], new Vector3(MainController.Instance.maxX - 1, -0.324f, 0));
                countSpawn++;
                listEnemy.Add(newObj);
            }
            else if (mission.listWave[wave].listEnemy[countSpawn] == "nagul" || mission.listWave[wave].listEnemy[countSpawn] == "stone")
            {

                var newObj = PoolingSystem.instance.SpawnEnemy(mission.listWave[wave].listEnemy[countSpawn], new Vector3(15, -0.324f, 0));
                countSpawn++;
                listEnemy.Add(newObj);

            }



            else
            {


                var newObj = PoolingSystem.instance.SpawnEnemy(mission.listWave[wave].listEnemy[countSpawn], posSpawn);
                countSpawn++;
                listEnemy.Add(newObj);
            }


            // One-second gap between consecutive spawns of the same wave.
            yield return new WaitForSeconds(1);
        }


        yield return null;
        // Cleared only after the whole wave is out, so Update can act again once listEnemy
        // empties.
        isSpawning = false;
    }

    /// <summary>
    /// Blinks the boss warning three times over three seconds, 0.5s on and 0.5s off, after setting
    /// GameManager.isStopAll.
    /// </summary>
    IEnumerator showBoss()
    {
        GameManager.isStopAll = true;

        thongBaoBoss.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        thongBaoBoss.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        thongBaoBoss.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        thongBaoBoss.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        thongBaoBoss.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        thongBaoBoss.SetActive(false);

        StopCoroutine(showBoss());
    }


    /// <summary>
    /// Slides the popup's first child down 60 units per frame until its y is 0 or below; from 600
    /// that takes 10 frames.
    /// </summary>
    IEnumerator StageClearOpen()
    {
        StageClearPopup.SetActive(true);
        Vector2 endValue;
        do
        {
            yield return new WaitForEndOfFrame();
            StageClearPopup.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 60);
            endValue = StageClearPopup.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition;
        } while (endValue.y > 0);


        yield return null;
    }

    /// <summary>
    /// Reverse slide: up 60 per frame until y reaches 600, then hides the popup, leaving it at the
    /// position Victory checks for.
    /// </summary>
    IEnumerator StageClearClose()
    {

        Vector2 endValue;
        do
        {
            yield return new WaitForEndOfFrame();
            StageClearPopup.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 60);
            endValue = StageClearPopup.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition;
        } while (endValue.y < 600);

        StageClearPopup.SetActive(false);

        yield return null;
    }


    public void Victory()
    {
        // Opens only when the panel sits exactly at y 600, so a call made during a slide is
        // ignored.
        if (StageClearPopup.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y == 600)
        {
            StartCoroutine(StageClearOpen());
        }
    }

    /// <summary>
    /// Clearing startgame stops the wave loop in Update; controls are hidden and the loss sound
    /// plays.
    /// </summary>
    public void SlowGameOver()
    {
        uiControll.SetActive(false);
        GameManager.startgame = false;
        GameManager.isStopAll = true;
        SoundManager.Instance.PlaySound(SoundManager.Instance.lost);

    }




    /// <summary>
    /// Lowers the shadow's alpha by 0.01 per frame, about 100 frames from fully opaque, then
    /// deactivates it.
    /// </summary>
    IEnumerator ShadowHide()
    {

        Color col;

        do
        {
            Color colItem = shadow.color;
            yield return new WaitForEndOfFrame();
            colItem.a -= 0.01f;
            shadow.color = colItem;
            col = shadow.color;
        } while (col.a > 0);



        shadow.gameObject.SetActive(false);


        yield return null;
    }

    #region CallBack
    public void CallBack_ResultLose()
    {
        SlowGameOver();
    }


    public void CallBack_EnemyDead(object param)
    {
        // This removal is what lets Update advance; a param not in the list changes nothing, and a
        // non-GameObject param throws on the cast.
        listEnemy.Remove((GameObject)param);
    }

    public void InstanceHero()
    {

        // Loads the hero prefab from Resources and places it at x -13, just left of the -12 left
        // spawn point.
        var tmp = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Player/jord"), new Vector3(-13, 0, 0), Quaternion.identity);
        // Replacing the full name leaves exactly "Player", without Unity's "(Clone)" suffix.
        tmp.name = tmp.name.Replace(tmp.name, "Player");

        tmp.GetComponent<MainController>().Init();



    }




    /// <summary>
    /// Enables controls and every sinhQuai object and sets startgame, which starts the wave loop in
    /// Update.
    /// </summary>
    public void CallBack_StartGame()
    {
        uiControll.SetActive(true);

        GameManager.startgame = true;

        foreach(var a in sinhQuai)
        {
            a.SetActive(true);
        }

    }

    public void CallBack_ResultVictory()
    {
        StartCoroutine( ShowStageClear());

    }

   

   

    /// <summary>
    /// Halves the time scale for a slow-motion finish; WaitForSeconds uses scaled time, so the 2
    /// seconds last about 4 real seconds before normal speed returns.
    /// </summary>
    IEnumerator ShowStageClear()
    {
        uiControll.SetActive(false);
        MainController.Instance.StopMoving();
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(2);
        Time.timeScale = 1;

    }



    #region Infoo
    /// <summary>
    /// Empties the HP fill, slides the boss panel down 1.875 per frame until y is -75 or below (40
    /// frames from y 0), then refills it by 0.1 per frame, about 10 frames.
    /// </summary>
    IEnumerator AnimationInfoBoss()
    {
        infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = 0;

       Vector2 endValue;
        do
        {
            yield return new WaitForEndOfFrame();
            infoBoss.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 1.875f);
            endValue = infoBoss.GetComponent<RectTransform>().anchoredPosition;
        } while (endValue.y > -75);


        do
        {
            yield return new WaitForEndOfFrame();
            infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount += 0.1f;
        } while (infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount < 1);


        yield return null;
    }
    public void CallBack_ShowHpBoss()
    {
        StartCoroutine(AnimationInfoBoss());
    }

   

    /// <summary>
    /// param must be a boxed float fill amount from 0 to 1; a boxed int or double makes the
    /// unboxing cast throw.
    /// </summary>
    public void CallBack_LoadHpBoss(object param)
    {
        infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = (float)param;
    }
    #endregion

    #endregion



    /// <summary>
    /// The no_action and action events switch the noAction cover on and off.
    /// </summary>
    public void CallBack_NoAction()
    {
        noAction.SetActive(true);
    }

    public void CallBack_Action()
    {
        noAction.SetActive(false);
    }

    #region Blood_Effect

    public void CallBack_BloodEffect()
    {
        StartCoroutine(BloodEffAni());
    }

    public void CallBack_HideBloodEffect()
    {
        bloodEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarts the overlay at full alpha and fades it by 0.01 per physics step, about 100 steps
    /// (two seconds at a 0.02s fixed step), then hides it.
    /// </summary>
    IEnumerator BloodEffAni()
    {

        Color col = bloodEffect.color;
        col.a = 1;

        bloodEffect.color = col;

        bloodEffect.gameObject.SetActive(true);

        do
        {
            yield return new WaitForFixedUpdate();

            col.a -= 0.01f;

            bloodEffect.color = col;

            col = bloodEffect.color;
        }
        while (col.a > 0);

        bloodEffect.gameObject.SetActive(false);
    }
    #endregion
}
