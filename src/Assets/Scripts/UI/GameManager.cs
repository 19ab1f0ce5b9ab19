/*
 * Runs one mission of the gameplay scene. Awake reads the selected mission, spawns the player and
 * the support hero, and dresses the background and UI. It also subscribes callbacks to dispatcher
 * events. The StartGame event (or the tutorial path) sets the static startgame flag, and from then
 * on Update counts down the timer and drives the waves. A wave begins when listEnemy is empty: the
 * spawnEnemy coroutine fills the list over time, and each enemy_dead callback removes an entry,
 * updates the kill counters and rolls for drops. When time runs out or every wave is cleared,
 * Update posts a result event, and its callback hands off to ResultManager. Many lookups use fixed
 * child indices in the scene hierarchy, so reordering children breaks them.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using ObServerDispatcher;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the GameManager of the current scene; the drop methods read
    /// listItemDrop through it.
    /// </summary>
    public static GameManager instance = null;
    /// <summary>
    /// Enemies spawned and not yet reported dead. Update treats an empty list as "wave cleared", so
    /// every spawned enemy must later arrive through enemy_dead or the wave never advances.
    /// </summary>
    public List<GameObject> listEnemy = new List<GameObject>();
    /// <summary>
    /// Assigned from Data.missionSelected.itemdrops in Awake. Because a List is a reference type,
    /// removing items here also changes that list.
    /// </summary>
    public List<itemdrop> listItemDrop;
    public List<itemdrop> listItemTake = new List<itemdrop>();
    public Mission mission;
    /// <summary>
    /// Index into mission.listWave. Once it reaches listWave.Count and listEnemy is empty, Update
    /// posts victory.
    /// </summary>
    public int wave = 0;
    /// <summary>
    /// Index of the next enemy to spawn inside the current wave's listEnemy. spawnEnemy advances it
    /// and Update resets it to 0 when the wave advances.
    /// </summary>
    public int countSpawn = 0;
    Vector3 posSpawn;
    /// <summary>
    /// Static, so it survives scene reloads; Awake clears it so a reloaded scene waits for
    /// StartGame before Update does anything.
    /// </summary>
    public static bool startgame = false;
    public GameObject pausepanel;
    public GameObject uiControll;
    public GameObject noAction;
    public GameObject thongBaoBoss;
    /// <summary>
    /// While true, the countdown in Update stops decrementing. It is set by showBoss, time over and
    /// game over, and cleared in Start, HoiSinh and TimeOverYes.
    /// </summary>
    public static bool isStopAll = false;
    /// <summary>
    /// Total enemies across all waves, summed once by CountSumEnemy. It is the denominator of the
    /// kill slider.
    /// </summary>
    public int enemyNumber = 0;
    /// <summary>
    /// Kills in the current wave. It is reset when a wave starts spawning and shown as
    /// enemyKill/enemyOfWave.
    /// </summary>
    public int enemyKill = 0;
    /// <summary>
    /// Kills over the whole mission; the slider shows enemySum/enemyNumber.
    /// </summary>
    public int enemySum = 0;
    public Slider sliderEnemyKiller;
    public Text timeCountDown;
    public GameObject heroSup;
    public RectTransform starPanel;
    bool isStar;
    /// <summary>
    /// Seconds left. It starts at mission.time, and TimeOverYes refills it to 30.
    /// </summary>
    public float currTime;
    public GameObject[] sinhQuai;
    public SpriteRenderer[] listBG;
    float[] listSpawnSkele = { -8, -6, -4, -2, 0, 2, 4, 6, 8, 10 };
    float timeStart, lastTime;
    public Image shadow;
    /// <summary>
    /// Static, so Start resets it to 0 for each new mission.
    /// </summary>
    public static int coinValueDrop;
    public GameObject infoBoss;
    public GameObject infoPlayer;
    public ResultManager resulManager;
    public Image[] listUiHero;
    /// <summary>
    /// Seconds accumulated while listEnemy is empty between waves. The next wave's spawn waits
    /// until it exceeds 1.
    /// </summary>
    float timeStartWave = 0;
    /// <summary>
    /// True while spawnEnemy runs. Enemies killed mid-spawn can empty listEnemy, and this flag
    /// keeps Update from starting a second spawn in that moment.
    /// </summary>
    bool isSpawning;
    public GameObject goldBtn;
    public GameObject DiamonBtn;
    public GameObject EnergyBtn;
    [SerializeField]
    private GameObject lockSkill2;
    [SerializeField]
    private GameObject lockSkill3;
    /// <summary>
    /// 1, 4 or 7 from SetDifficult, written during LoadBackground.
    /// </summary>
    public static int difficultValue;
    [SerializeField]
    private Image bloodEffect;
    public GameObject resuVideo;
    public GameObject resuDiamond;
    [SerializeField]
    private GameObject killAllEnemies;
    /// <summary>
    /// Enemy count of the wave being spawned, used as the denominator of the kill banner text.
    /// </summary>
    private int enemyOfWave;
    /// <summary>
    /// Seconds since the last combo hit; the combo display resets after 1 second.
    /// </summary>
    float timeStartCombo = 0;
    bool isComboHit = false;
    [SerializeField]
    private GameObject comboHitText;
    /// <summary>
    /// Current combo count, reset to 0 when the combo window expires.
    /// </summary>
    int hitValue;
    [SerializeField]
    private GameObject tutorialPanel;
    /// <summary>
    /// True while a banner animation (scaleNew or scaleComplete) runs. Update skips starting
    /// another "New" banner in the meantime.
    /// </summary>
    private bool missionNewComplete = false;
    /// <summary>
    /// Set once the combo reaches 20 hits; nothing in this class clears it.
    /// </summary>
    public bool isMaxCombo;
    public GameObject panelItemDrop;
    /// <summary>
    /// Local copy of the "spawnGift" PlayerPrefs counter that decides when the gift coroutine runs.
    /// </summary>
    private int spawnCount;
    /// <summary>
    /// True after the pause panel finishes sliding in, false after it finishes sliding out.
    /// </summary>
    private bool win;

    void Awake()
    {
        instance = this;

        // Must be read first: CountSumEnemy, currTime and the wave logic all read mission.
        mission = Manager.Instance.currentMission;
        startgame = false;
        CountSumEnemy();
        // Before any kill, enemySum is 0, so the slider starts empty.
        sliderEnemyKiller.value = ((float)enemySum / (float)enemyNumber);

        // Loads the hero prefab by id from Resources and places it at x = -13. Replacing the whole
        // name with "Player" also drops the "(Clone)" suffix.
        GameObject p = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Player/" + Data.missionSelected.hero.id), new Vector3(-13, 0, 0), Quaternion.identity);
        p.name = p.name.Replace(p.name, "Player");
        p.GetComponent<MainController>().Init();

        // The support hero waits far off-screen and flagged dead until HeroSupport moves it next
        // to the player and clears issDie.
        heroSup = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/HeroSup/" + Data.missionSelected.herosupportid), new Vector3(1000, 1000, 0), Quaternion.identity);
        heroSup.GetComponent<SupportHero>().issDie = true;
        // Renames the instance to the bare support id, removing "(Clone)".
        heroSup.name = heroSup.name.Replace(heroSup.name, Data.missionSelected.herosupportid);
        currTime = mission.time;
        listItemDrop = Data.missionSelected.itemdrops;
        LoadBackground();
        // The mission's map id must exist in Manager.Instance.maps; FindIndex returns -1 otherwise
        // and the indexer throws.
        shadow.transform.GetChild(0).GetComponent<Text>().text = Manager.Instance.maps[Manager.Instance.maps.FindIndex(x => x.id == Data.missionSelected.mission.map)].name + " " + Data.missionSelected.mission.missionid;
        // Child 9 of uiControll must be the support-hero button, because its Image receives the
        // support hero icon.
        uiControll.transform.GetChild(9).GetComponent<Image>().sprite = Resources.Load<Sprite>("Syvaza/iconhero/" + Data.missionSelected.herosupportid);
        Manager.Instance.RandomGift(Data.missionSelected.mission.map);

        // Each dispatcher event is routed to one callback below; only the enemy_dead and
        // load_hp_boss callbacks use the event parameter.
        this.RegisterListener(EventID.result_victory, (sender, param) => CallBack_ResultVictory());
        this.RegisterListener(EventID.result_lose, (sender, param) => CallBack_ResultLose());
        this.RegisterListener(EventID.result_timeover, (sender, param) => CallBack_ResultTimeOver());
        this.RegisterListener(EventID.Pause_Game, (sender, param) => CallBack_PauseGame());
        this.RegisterListener(EventID.Resume_Game, (sender, param) => CallBack_ResumeGame());
        this.RegisterListener(EventID.Restart_Game, (sender, param) => CallBack_RestartGame());
        this.RegisterListener(EventID.enemy_dead, (sender, param) => CallBack_EnemyDead(param));
        this.RegisterListener(EventID.enemy_showKiller, (sender, param) => ShowEnemyKilled());
        this.RegisterListener(EventID.StartGame, (sender, param) => CallBack_StartGame());
        this.RegisterListener(EventID.show_hp_boss, (sender, param) => CallBack_ShowHpBoss());
        this.RegisterListener(EventID.load_hp_boss, (sender, param) => CallBack_LoadHpBoss(param));
        this.RegisterListener(EventID.no_action, (sender, param) => CallBack_NoAction());
        this.RegisterListener(EventID.action, (sender, param) => CallBack_Action());
        this.RegisterListener(EventID.blodd_effect, (sender, param) => CallBack_BloodEffect());
        this.RegisterListener(EventID.hide_blood_eff, (sender, param) => CallBack_HideBloodEffect());
        this.RegisterListener(EventID.show_combo_hit, (sender, param) => Callback_ShowCombo());
    }

    /// <summary>
    /// Runs after every Awake, so LockSkill and the gift counter see a fully initialised scene. The
    /// resets here matter because static fields keep their values across scene loads.
    /// </summary>
    void Start()
    {
        LockSkill();
        SoundManager.Instance.PlayMusicGameplay(Data.missionSelected.mission.map);
        Debug.Log(Data.missionSelected.mission.map);
        StartCoroutine(ShadowHide());
        coinValueDrop = 0;
        timeStartWave = 0;
        isStopAll = false;
        InitPlayerPrefsGift();
        Manager.Instance.LogScreen();
    }

    /// <summary>
    /// Works as a counter in PlayerPrefs. On the very first run the key is missing, so 5 is read
    /// and 4 stored. Later runs go 4 → 3 (stored). When 3 is read, SpawnGiftVideo starts and, once
    /// the gift appears, stores 2. Then runs go 2 → 1, and 1 → 0, which wraps to 3. If the scene
    /// ends before the gift appears, 3 stays stored and the next mission tries again.
    /// </summary>
    public void InitPlayerPrefsGift()
	{
        if (PlayerPrefs.HasKey("spawnGift"))
        {
            spawnCount = PlayerPrefs.GetInt("spawnGift");
            if (spawnCount == 3)
            {
                StartCoroutine(SpawnGiftVideo());
            }
            else
            {
                spawnCount--;
                if (spawnCount == 0)
                {
                    spawnCount = 3;
                }
                PlayerPrefs.SetInt("spawnGift", spawnCount);
            }
            Debug.Log("spawnGift: " + spawnCount);
        }
        else
        {
            // The key is absent here, so GetInt always returns the default of 5.
            int _count = PlayerPrefs.GetInt("spawnGift", 5);
            _count -= 1;
            Debug.Log("spawnGift: " + _count);
            PlayerPrefs.SetInt("spawnGift", _count);
        }

    }

    /// <summary>
    /// Per frame, in this order: the countdown or the time-over check, then wave flow or victory,
    /// then combo expiry. The early returns stop the frame once a result event is posted.
    /// </summary>
    void Update()
    {
        if (startgame)
        {
            if (currTime > 0)
            {
                if (!isStopAll)
                {
                    currTime -= Time.deltaTime;
                    // Splits the whole seconds: for example, 125.7 becomes 125, which gives 2 and
                    // 5 and displays "02 : 05".
                    float mi = (int)currTime / 60;
                    float se = (int)currTime % 60;
                    timeCountDown.text = mi.ToString("00") + " : " + se.ToString("00");
                }
            }
            else
            {
                // Time over is held back while the extra bonus panel is on screen; the check
                // repeats every frame until the panel closes.
                if (!resulManager.panelExtraBonus.activeInHierarchy)
                {
                    startgame = false;
                    isStopAll = true;
                    this.PostEvent(EventID.result_timeover);
                    return;
                }
            }

            // Waiting between waves accumulates only while the field is empty and no spawn
            // coroutine runs.
            if (listEnemy.Count == 0 && wave < mission.listWave.Count && !isSpawning)
            {
                timeStartWave += Time.deltaTime;
                if (timeStartWave > 1)
                {

                    // timeStartWave is not reset when spawning starts, so after a wave is cleared
                    // the next empty frame takes the else branch at once. That branch advances the
                    // wave and resets the timer, and the following wave spawns one second later. A
                    // wave with an empty enemy list is skipped the same way.
                    if (countSpawn < mission.listWave[wave].listEnemy.Count)
                    {
                        enemyKill = 0;
                        enemyOfWave = mission.listWave[wave].listEnemy.Count;
                        killAllEnemies.transform.GetChild(0).GetComponent<Text>().text = string.Format("Kill all enemies:  <color=#6CE708FF>{0}/{1}</color>", enemyKill, enemyOfWave);
                        killAllEnemies.SetActive(true);
                        SoundManager.Instance.PlaySound(SoundManager.Instance.newKill);
                        if (!missionNewComplete)
                        {
                            StartCoroutine(scaleNew("New"));
                        }
                        SinhQuai();
                        StartCoroutine(spawnEnemy());
                    }
                    else
                    {
                        wave++;
                        countSpawn = 0;
                        timeStartWave = 0;
                        killAllEnemies.transform.GetChild(1).GetComponent<Text>().text = "Complete";
                        killAllEnemies.transform.GetChild(1).gameObject.SetActive(true);
                    }
                }
            }
            else if (listEnemy.Count == 0 && wave >= mission.listWave.Count)
            {
                killAllEnemies.SetActive(false);
                startgame = false;
                this.PostEvent(EventID.result_victory);
                return;
            }

            // Callback_ShowCombo zeroes timeStartCombo on every hit, so the combo ends one second
            // after the last hit.
            if(isComboHit)
			{
                timeStartCombo += Time.deltaTime;
                if (timeStartCombo > 1)
                {
                    isComboHit = false;
                    hitValue = 0;
                    timeStartCombo = 0;
                    comboHitText.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Slides the kill banner in and pulses the text. The panel starts at x = -180 and moves 60 per
    /// step for 5 steps (distance 20 → 100), reaching 120, where it is snapped to outPos. The text
    /// then shrinks from 1.2 by 0.05 per fixed step, is forced to exactly 1, and is hidden after 2
    /// seconds.
    /// </summary>
    IEnumerator scaleNew(string content)
	{
        missionNewComplete = true;
        var panelKillEnemies = killAllEnemies.GetComponent<RectTransform>();
        panelKillEnemies.anchoredPosition = new Vector2(-180, -175);
        yield return new WaitForFixedUpdate();
        killAllEnemies.transform.GetChild(1).GetComponent<Text>().text = content;
        killAllEnemies.transform.GetChild(1).gameObject.SetActive(true);
        Vector3 outPos = new Vector3(120, -175, 0);
        int distance = 0;
        do
		{
            panelKillEnemies.anchoredPosition += new Vector2(60f, 0f);
            distance += 20;
            yield return new WaitForFixedUpdate();
        } while (distance < 100);
        panelKillEnemies.anchoredPosition = outPos;
        float _scaleValue = 1.2f;
        do
        {
            killAllEnemies.transform.GetChild(1).transform.localScale = new Vector3(_scaleValue, _scaleValue, _scaleValue);
            yield return new WaitForFixedUpdate();
            _scaleValue -= 0.05f;
        } while (_scaleValue > 1);
        killAllEnemies.transform.GetChild(1).transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(2f);
        killAllEnemies.transform.GetChild(1).gameObject.SetActive(false);
        missionNewComplete = false;
    }

    /// <summary>
    /// Same pulse as scaleNew, but afterwards it moves the panel 300 units left (from 120 back to
    /// -180) and hides the whole banner.
    /// </summary>
    IEnumerator scaleComplete(string content)
    {
        Vector3 outPos = new Vector3(-180, -175, 0);
        missionNewComplete = true;
        killAllEnemies.transform.GetChild(1).GetComponent<Text>().text = content;
        killAllEnemies.transform.GetChild(1).gameObject.SetActive(true);
        float _scaleValue = 1.2f;
        do
        {
            killAllEnemies.transform.GetChild(1).transform.localScale = new Vector3(_scaleValue, _scaleValue, _scaleValue);
            yield return new WaitForFixedUpdate();
            _scaleValue -= 0.05f;
        } while (_scaleValue > 1);
        killAllEnemies.transform.GetChild(1).transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(2f);
        var panelKillEnemies = killAllEnemies.GetComponent<RectTransform>();
        panelKillEnemies.localPosition -= new Vector3(300, 0, 0);
        killAllEnemies.transform.GetChild(1).gameObject.SetActive(false);
        killAllEnemies.SetActive(false);
        missionNewComplete = false;
    }

    void DisplayComboHit()
	{
        comboHitText.GetComponent<Text>().text = hitValue.ToString();
    }

    /// <summary>
    /// Each hit raises the count and restarts the one-second window; the text reads, for example,
    /// "COMBO x3".
    /// </summary>
    void Callback_ShowCombo()
	{
        isComboHit = true;
        timeStartCombo = 0;
        hitValue++;
        if (hitValue >= 20)
            isMaxCombo = true;
        comboHitText.GetComponent<Text>().text = "COMBO x" + hitValue.ToString();
        StartCoroutine(scaleBanh());
    }

    /// <summary>
    /// Quick pop: the text shrinks from 1.2 to 1 in 0.05 steps with very short waits between them.
    /// </summary>
    IEnumerator scaleBanh()
    {
        comboHitText.transform.localScale = new Vector3(1, 1, 1);
        comboHitText.SetActive(true);
        comboHitText.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        yield return new WaitForSeconds(0.01f);
        comboHitText.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
        yield return new WaitForSeconds(0.01f);
        comboHitText.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        yield return new WaitForSeconds(0.01f);
        comboHitText.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
        yield return new WaitForSeconds(0.01f);
        comboHitText.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Spawns the current wave one enemy at a time, 0.5 to 1 seconds apart. The loop runs Count
    /// times but indexes by countSpawn; Update only starts this coroutine with countSpawn at 0, so
    /// the two stay in step.
    /// </summary>
    IEnumerator spawnEnemy()
    {
        isSpawning = true;
        for (int i = 0; i < mission.listWave[wave].listEnemy.Count; i++)
        {
            // The integer overload of Random.Range excludes its maximum, so posX is 1 or 2: left
            // side at x = -12, or right side at x = 15.
            int posX = Random.Range(1, 3);
            if (posX == 1)
            {
                posSpawn = new Vector3(-12, -0.324f, 0);
            }
            else
            {
                posSpawn = new Vector3(15, -0.324f, 0);
            }


            // These boss names go through SpawnBoss at the right edge of the player's range and
            // trigger the flashing boss warning.
            if (mission.listWave[wave].listEnemy[countSpawn] == "boss" || mission.listWave[wave].listEnemy[countSpawn] == "boss510" || mission.listWave[wave].listEnemy[countSpawn] == "boss110" || mission.listWave[wave].listEnemy[countSpawn] == "boss2" || mission.listWave[wave].listEnemy[countSpawn] == "boss3" || mission.listWave[wave].listEnemy[countSpawn] == "boss1TEST")
            {
                StartCoroutine(showBoss());
                GameObject enemy = PoolingSystem.instance.SpawnBoss(mission.listWave[wave].listEnemy[countSpawn], new Vector3(MainController.Instance.maxX - 1, -0.324f, 0));
                countSpawn++;
                listEnemy.Add(enemy);
            }
            else if (mission.listWave[wave].listEnemy[countSpawn] == "Mother")
            {
                StartCoroutine(showBoss());
                StartCoroutine(ShowBossMother());
                GameObject enemy = PoolingSystem.instance.SpawnBoss(mission.listWave[wave].listEnemy[countSpawn], new Vector3(MainController.Instance.maxX - 1, -0.324f, 0));
                countSpawn++;
                listEnemy.Add(enemy);
            }
            else if (mission.listWave[wave].listEnemy[countSpawn] == "nagul" || mission.listWave[wave].listEnemy[countSpawn] == "stone")
            {
                GameObject enemy = PoolingSystem.instance.SpawnEnemy(mission.listWave[wave].listEnemy[countSpawn], new Vector3(15, -0.324f, 0));
                countSpawn++;
                listEnemy.Add(enemy);
            }
            else if (mission.listWave[wave].listEnemy[countSpawn] == "nuocdoc")
            {
                // Spawns from height 5 within 3 units either side of the player's current x.
                GameObject enemy = PoolingSystem.instance.SpawnEnemy(mission.listWave[wave].listEnemy[countSpawn], new Vector3(Random.Range(MainController.Instance.transform.position.x - 3, MainController.Instance.transform.position.x + 3), 5, 0));
                countSpawn++;
                listEnemy.Add(enemy);
            }
            else
            {
                
                GameObject enemy = PoolingSystem.instance.SpawnEnemy(mission.listWave[wave].listEnemy[countSpawn], posSpawn);
                countSpawn++;
                listEnemy.Add(enemy);
            }

            yield return new WaitForSeconds(Random.Range(0.5f,1f));
        }
        // Waits one frame, then returns the spawners to idling and clears isSpawning so Update can
        // judge the wave cleared.
        yield return null;
        SinhQuaiIdling();
        isSpawning = false;
    }


    public void Restartgame()
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        this.PostEvent(EventID.Restart_Game);
    }

    /// <summary>
    /// Restarting costs the mission's energy. The energy value is parsed from the general save
    /// dictionary. Time.timeScale is restored first because the pause panel leaves it at 0, and the
    /// timescale carries over into the loaded scene.
    /// </summary>
    public void CallBack_RestartGame()
    {
        if (int.Parse(Data.GetGeneral()["energy"].ToString()) >= Data.missionSelected.mission.energy)
        {
            Data.missionSelected.itemSupports.Clear();
            Time.timeScale = 1;
            Manager.Instance.LoadingScene("gameplay");
            Data.SaveGeneral(0, 0, -Data.missionSelected.mission.energy);
        }
        else
        {
            Debug.Log("Not enough energy");
            // Shown when stored energy is below the mission cost; nothing is deducted.
            Manager.Instance.OpenPopUp("Notification", "Not enough energy\nBuy more or wait Energy recovery (1 energy per minute)");
        }
    }

    public void Home()
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        // Resets time first, since the timescale is global and would stay frozen in the Upgrade
        // scene.
        Time.timeScale = 1;
        Manager.Instance.LoadingScene("Upgrade");
    }

    public void Next()
    {
        Data.missionSelected.itemSupports.Clear();
        SoundManager.Instance.PlayAudio(Sound.button);
        Time.timeScale = 1;

        // An interstitial ad is shown unless the "noads" preference equals 1.
        if (PlayerPrefs.GetInt("noads") != 1)
        {
            AdmodController.Instance.ShowInterestitial();
        }
        Manager.Instance.LoadingScene("ChooseMission");
    }

    public void PauseGame()
    {
        SoundManager.Instance.PlayAudio(Sound.selectMis);
        this.PostEvent(EventID.Pause_Game);
    }

    /// <summary>
    /// OpenPopUp toggles the panel, and here it opens it from the closed position. The slide still
    /// animates at timeScale 0 because WaitForEndOfFrame is not scaled.
    /// </summary>
    public void CallBack_PauseGame()
    {
        // Show ads Admod
        if (PlayerPrefs.GetInt("noads") != 1)
        {
            AdmodController.Instance.ShowInterestitialNext();
        }
        OpenPopUp(pausepanel);
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        SoundManager.Instance.PlayAudio(Sound.selectMis);
        this.PostEvent(EventID.Resume_Game);
    }

    public void CallBack_ResumeGame()
    {
        // The panel sits open at y = 0 here, so OpenPopUp slides it out.
        OpenPopUp(pausepanel);
        Time.timeScale = 1;
    }
    #region coroutine
    /// <summary>
    /// Freezes the countdown through isStopAll and blinks the boss warning three times, 0.5 seconds
    /// on and 0.5 off, about 3 seconds in all.
    /// </summary>
    IEnumerator showBoss()
    {
        isStopAll = true;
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
    /// Shakes the camera and plays "chet" once on both spawner children. It waits for the first
    /// spawner's animation to finish, then hides both children.
    /// </summary>
    IEnumerator ShowBossMother()
    {
        StartCoroutine(Shake());
        sinhQuai[0].transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "chet", false);
        sinhQuai[1].transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "chet", false);
        yield return new Spine.Unity.WaitForSpineAnimationComplete(sinhQuai[0].transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0));
        sinhQuai[0].transform.GetChild(0).gameObject.SetActive(false);
        sinhQuai[1].transform.GetChild(0).gameObject.SetActive(false);
    }

    #endregion

    #region enemy kill
    /// <summary>
    /// Adds one per enemy entry to the field's starting value of 0; for example, waves of 3, 4 and
    /// 5 give enemyNumber = 12.
    /// </summary>
    void CountSumEnemy()
    {
        for (int i = 0; i < mission.listWave.Count; i++)
        {
            for (int j = 0; j < mission.listWave[i].listEnemy.Count; j++)
            {
                enemyNumber += 1;
            }
        }
    }

    public void ShowEnemyKilled()
    {
    }
    #endregion

    #region  hero support
    /// <summary>
    /// Places the support hero 2 units right of the player when the camera x is 5 or less, and 2
    /// units left otherwise. It then revives it and plays a pooled "HeroSupport" effect.
    /// </summary>
    public void HeroSupport()
    {
        if (CameraFollow.Instace.transform.position.x <= 5)
        {
            heroSup.transform.position = new Vector3(MainController.Instance.transform.position.x + 2, 0.1f, MainController.Instance.transform.position.z);
        }
        else
        {
            heroSup.transform.position = new Vector3(MainController.Instance.transform.position.x - 2, 0.1f, MainController.Instance.transform.position.z);
        }
        heroSup.GetComponent<SupportHero>().issDie = false;
        GameObject g = PoolingSystem.instance.SpawnDead(heroSup.transform.position, "HeroSupport");
        PoolingSystem.instance.RemoveObject(g, 1, 3);
        Debug.Log("hero sp is live");
    }
    #endregion

    #region star
    /// <summary>
    /// Toggles only from the two rest positions; a click while the panel is mid-slide matches
    /// neither and is ignored.
    /// </summary>
    public void BtnStar()
    {
        if (starPanel.anchoredPosition.x == -50)
        {
            StartCoroutine(openStar());
        }
        else if (starPanel.anchoredPosition.x == 150)
        {
            StartCoroutine(closeStar());
        }
    }

    /// <summary>
    /// Moves 40 per frame from -50: -10, 30, 70, 110, 150. It stops exactly on 150, so the next
    /// BtnStar check matches.
    /// </summary>
    IEnumerator openStar()
    {
        starPanel.gameObject.transform.localScale = new Vector3(1, 1, 1);
        do
        {
            yield return new WaitForEndOfFrame();
            starPanel.anchoredPosition += new Vector2(40f, 0f);
        } while (starPanel.anchoredPosition.x < 150);
        yield return null;
        isStar = true;
    }

    /// <summary>
    /// Reverses the open path, landing exactly on -50, and mirrors the panel horizontally with a -1
    /// x scale.
    /// </summary>
    IEnumerator closeStar()
    {
        do
        {
            yield return new WaitForEndOfFrame();
            starPanel.anchoredPosition -= new Vector2(40f, 0f);
        } while (starPanel.anchoredPosition.x > -50);
        starPanel.gameObject.transform.localScale = new Vector3(-1, 1, 1);
        yield return null;
        isStar = false;
    }
    #endregion

    #region pause
    /// <summary>
    /// Child 0 of the popup decides the direction: y = 600 means closed, so it opens; y = 0 means
    /// open, so it closes. Any other value means a slide is running, and the call does nothing.
    /// </summary>
    public void OpenPopUp(GameObject obj)
    {
        if (obj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y == 600)
        {
            StartCoroutine(PausOpen(obj));
        }
        else if (obj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y == 0)
        {
            StartCoroutine(PauseClose(obj));
        }
    }

    /// <summary>
    /// 120 per frame from 600 reaches 0 in exactly 5 frames, leaving the panel at the value
    /// OpenPopUp tests for.
    /// </summary>
    IEnumerator PausOpen(GameObject obj)
    {
        obj.SetActive(true);
        do
        {
            yield return new WaitForEndOfFrame();
            obj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 120f);

        } while (obj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y > 0);
        win = true;
        yield return null;
    }

    /// <summary>
    /// 60 per frame from 0 reaches 600 in 10 frames; only then is the popup deactivated.
    /// </summary>
    IEnumerator PauseClose(GameObject obj)
    {
        do
        {
            yield return new WaitForEndOfFrame();
            obj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 60);
        }
        while (obj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y < 600);
        obj.SetActive(false);
        win = false;
        yield return null;
    }

    /// <summary>
    /// Runs at half speed for 1 scaled second (about 2 real seconds), returns to normal speed, then
    /// after 3 more seconds plays the win sound and opens the victory result.
    /// </summary>
    IEnumerator SlowStageClear()
    {
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(1);
        Time.timeScale = 1;
        yield return new WaitForSeconds(3);
        SoundManager.Instance.PlaySound(SoundManager.Instance.win);
        resulManager.Victory();
    }

    /// <summary>
    /// Freezes the countdown, slows time for 2 scaled seconds, then shows the time-over result.
    /// </summary>
    IEnumerator SlowTimeOver()
    {
        isStopAll = true;
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(2);
        Time.timeScale = 1;
        SoundManager.Instance.PlaySound(SoundManager.Instance.lost);
        print("time over");
        resulManager.TimeOver();
    }

    /// <summary>
    /// Unlike victory and time over, losing opens the result at once with no slow motion.
    /// </summary>
    public void SlowGameOver()
    {
        startgame = false;
        isStopAll = true;
        SoundManager.Instance.PlaySound(SoundManager.Instance.lost);
        resulManager.GameOver();
    }
    #endregion

    #region sinh quai
    /// <summary>
    /// Switches each active spawner whose animation is "idling" to "sinh-quai" while a wave is
    /// being spawned.
    /// </summary>
    void SinhQuai()
    {
        foreach (var item in sinhQuai)
        {
            if (item.activeInHierarchy && item.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName == "idling")
            {
                item.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "sinh-quai";

            }
        }
    }

    /// <summary>
    /// Reverts spawners from "sinh-quai" to "idling", whether or not they are active.
    /// </summary>
    void SinhQuaiIdling()
    {
        foreach (var item in sinhQuai)
        {
            if (item.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName == "sinh-quai")
            {
                item.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idling";
            }
        }
    }

    /// <summary>
    /// Raises the spawners one after another. Each plays "rising" once, and the next starts only
    /// after it completes; each then loops "sinh-quai".
    /// </summary>
    public IEnumerator ShowSinhQuai()
    {
        StartCoroutine(Shake());
        foreach (var item in sinhQuai)
        {
            item.SetActive(true);
            item.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "rising", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(item.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0));
            item.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "sinh-quai", true);
        }


    }

    /// <summary>
    /// After 1 second, jitters the main camera vertically around CameraFollow's position for 0.7
    /// seconds with amplitude 0.05. The damper stays at 1 for the first 75% of the shake, then
    /// falls linearly: at 87.5%, 4 × 0.875 − 3 = 0.5, giving half strength.
    /// </summary>
    IEnumerator Shake()
    {
        yield return new WaitForSeconds(1f);
        float elapsed = 0.0f;
        float duration = 0.7f;
        float magnitude = 0.05f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float y = Random.value * 2.0f - 1.0f;
            y *= magnitude * damper;

            Camera.main.transform.position = new Vector3(CameraFollow.Instace.transform.position.x, CameraFollow.Instace.transform.position.y + y, CameraFollow.Instace.transform.position.z);

            yield return null;
        }
    }
    #endregion

    /// <summary>
    /// Random.Range(0, 100) gives 0–99, so "&lt; 1" is a 1% item chance and "&lt; 80" an 80% coin
    /// chance. The dropped item moves from listItemDrop to listItemTake, so each item drops at most
    /// once per mission.
    /// </summary>
    public void ChanceItemDrop(GameObject obj, int coinDrop)
    {

        if (Random.Range(0, 100) < 1 && instance.listItemDrop.Count > 0)
        {
            int i = Random.Range(0, instance.listItemDrop.Count);
            GameObject g = PoolingSystem.instance.SpawnArrow(obj.transform.position, "item");
            g.GetComponent<ItemDrop>().Init(instance.listItemDrop[i].type, instance.listItemDrop[i].id);
            g.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, Random.Range(100f, 300f)));
            listItemTake.Add(instance.listItemDrop[i]);
            instance.listItemDrop.RemoveAt(i);

        }

        if (Random.Range(0, 100) < 80)
        {
            // 1 to 4 coins, because the maximum is exclusive; each carries the dying enemy's gold
            // value.
            int randomCoin = Random.Range(1, 5);
            for (int i = 0; i < randomCoin; i++)
            {
                GameObject o = PoolingSystem.instance.SpawnArrow(obj.transform.position, "coin");
                o.GetComponent<CoinDrop>().coinValue = coinDrop;
                float randomSize = Random.Range(0.8f, 1f);
                o.transform.localScale = new Vector3(randomSize, randomSize, randomSize);
                o.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-40f, 40f), Random.Range(100f, 400f)));
            }
        }
    }

    /// <summary>
    /// On a 50% roll, drops every remaining item at once. The loop walks backwards so that RemoveAt
    /// never shifts entries it has not visited yet.
    /// </summary>
    public void ChanceItemDropBoss(GameObject obj)
    {
        if (Random.Range(0, 100) < 50 && instance.listItemDrop.Count > 0)
        {
            for (int i = instance.listItemDrop.Count - 1; i >= 0; i--)
            {
                GameObject g = PoolingSystem.instance.SpawnArrow(obj.transform.position, "item");
                g.GetComponent<ItemDrop>().Init(instance.listItemDrop[i].type, instance.listItemDrop[i].id);
                g.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, Random.Range(100f, 300f)));
                listItemTake.Add(instance.listItemDrop[i]);
                instance.listItemDrop.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Loads one background sprite per listBG slot from the map's folder, using the slot index as
    /// the file name. It then adds map-specific props, with a 50% random extra in some map1
    /// missions and in map2. It also fills the boss icon, the item-support slots and the skill
    /// icons, and sets the difficulty.
    /// </summary>
    void LoadBackground()
    {
        for (int b = 0; b < listBG.Length; b++)
        {
            listBG[b].sprite = Resources.Load<Sprite>("Syvaza/background/" + Data.missionSelected.mission.map + "/" + b.ToString());
        }
        if (Data.missionSelected.mission.map == "map1")
        {
            Instantiate(Resources.Load<GameObject>("Syvaza/background/map1/CoiXayGio"), new Vector3(14.08f, 0.54f, 3), Quaternion.identity);
            Instantiate(Resources.Load<GameObject>("Syvaza/background/map1/CoiXayGio"), new Vector3(-6.3f, 0.82f, 3), Quaternion.identity);
            var giomay = Instantiate(Resources.Load<GameObject>("Syvaza/background/map1/CoiXayGio"), new Vector3(2.48f, 3.54f, 8), Quaternion.identity);
            giomay.transform.localScale = new Vector3(2.2f, 2.2f, 1);

            if (Data.missionSelected.mission.missionid == "1-6" || Data.missionSelected.mission.missionid == "1-7" || Data.missionSelected.mission.missionid == "1-8" || Data.missionSelected.mission.missionid == "1-9" || Data.missionSelected.mission.missionid == "1-10")
            {
                int giatri = Random.Range(0, 10);
                if (giatri < 5)
                {
                    Instantiate(Resources.Load<GameObject>("Syvaza/background/map1/muaroi"));
                }

                print("mission hien tai " + Data.missionSelected.mission.missionid);
            }
        }
        else if (Data.missionSelected.mission.map == "map2")
        {
            int giatri = Random.Range(0, 10);
            if (giatri < 5)
            {
                Instantiate(Resources.Load<GameObject>("Syvaza/background/map2/laroi"));
            }
        }
        else if (Data.missionSelected.mission.map == "map3")
        {
            Instantiate(Resources.Load<GameObject>("Syvaza/background/map3/CoiXayNuoc"), new Vector3(7.2f, -1, 1), Quaternion.identity);

        }
        else if (Data.missionSelected.mission.map == "map4")
        {
            Instantiate(Resources.Load<GameObject>("Syvaza/background/map4/cong"), new Vector3(13f, 0.5f, 0f), Quaternion.identity);
        }

        infoBoss.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Syvaza/background/" + Data.missionSelected.mission.map + "/boss");
        // Child 4 of infoPlayer holds the item-support slots, filled in order; it needs at least
        // as many children as there are selected supports.
        Transform o = infoPlayer.transform.GetChild(4);
        int i = 0;
        foreach (var item in Data.missionSelected.itemSupports)
        {
            o.GetChild(i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/icon/itemsupport/" + item.id);
            o.GetChild(i).GetComponent<Image>().enabled = true;
            i++;
            print(item.id);
        }

        foreach (var item in listUiHero)
        {
            // Each skill icon's sprite file is named after its Image object's name, inside the
            // hero's folder.
            item.sprite = Resources.Load<Sprite>("Syvaza/iconskill/" + Data.heroidSelected + "/" + item.gameObject.name);
            Debug.Log(item.gameObject.name);
            Debug.Log("Syvaza/iconskill/" + Data.heroidSelected + item.gameObject.name);
        }
        difficultValue = SetDifficult();
        print("game dang co do kho la " + difficultValue);
    }

    /// <summary>
    /// Level 10 or more hides both skill locks; levels 5 to 9 hide only the second. Below 5, both
    /// locks keep their state from the scene.
    /// </summary>
    private void LockSkill()
    {
        var data = Data.GetDictCharater(Data.heroidSelected);
        var _hero = Data.heros.Find(x => x.id == Data.heroidSelected);
        int level = int.Parse(data["level"].ToString());
        if (level >= 10)
        {
            lockSkill2.SetActive(false);
            lockSkill3.SetActive(false);
            return;
        }
        if (level >= 5)
        {
            lockSkill2.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// Spawns a wave in a single call instead of over time. Each enemy gets a random side five
    /// units beyond MainController's minX or maxX, and bosses are placed at maxX - 1.
    /// </summary>
    void spawnListEnemy()
    {
        for (int i = 0; i < mission.listWave[wave].listEnemy.Count; i++)
        {
            int posX = Random.Range(1, 3);
            if (posX == 1)
            {
                posSpawn = new Vector3(MainController.Instance.minX - 5, -0.324f, 0);
            }
            else
            {
                posSpawn = new Vector3(MainController.Instance.maxX + 5, -0.324f, 0);
            }
            timeStart += Time.deltaTime;
            if (timeStart > lastTime)
            {
                if (mission.listWave[wave].listEnemy[countSpawn] == "boss" || mission.listWave[wave].listEnemy[countSpawn] == "boss110" || mission.listWave[wave].listEnemy[countSpawn] == "boss2" || mission.listWave[wave].listEnemy[countSpawn] == "boss4")
                {
                    StartCoroutine(showBoss());
                    GameObject enemy = PoolingSystem.instance.SpawnEnemy(mission.listWave[wave].listEnemy[countSpawn], new Vector3(MainController.Instance.maxX - 1, -0.324f, 0));
                    countSpawn++;
                    listEnemy.Add(enemy);
                }

                else
                {
                    GameObject enemy1 = PoolingSystem.instance.SpawnEnemy(mission.listWave[wave].listEnemy[countSpawn], posSpawn);
                    countSpawn++;
                    listEnemy.Add(enemy1);
                }

            }
            timeStart = 0;
            lastTime = 1;
        }
        SinhQuaiIdling();
    }

    /// <summary>
    /// Fades the opening shadow by 0.01 alpha per frame, about 100 frames from fully opaque, then
    /// deactivates it.
    /// </summary>
    IEnumerator ShadowHide()
    {
        do
        {
            Color alpha = shadow.color;
            yield return new WaitForEndOfFrame();
            alpha.a -= 0.01f;
            shadow.color = alpha;
        } while (shadow.color.a > 0);
        shadow.gameObject.SetActive(false);
        yield return null;
    }

    #region callback
    public void CallBack_ResultVictory()
    {
        StartCoroutine(SlowStageClear());
    }
    public void CallBack_ResultLose()
    {
        SlowGameOver();
    }

    public void CallBack_ResultTimeOver()
    {
        StartCoroutine(SlowTimeOver());
    }

    /// <summary>
    /// Identifies enemy types by GameObject name, so pooled objects must carry their type name. The
    /// listed bosses skip the normal drop roll, "nuocdoc" drops nothing, and everything else rolls
    /// ChanceItemDrop with its gold value.
    /// </summary>
    public void CallBack_EnemyDead(object param)
    {
        GameObject enemyDead = (GameObject)param;
        if (enemyDead.name != "boss110" && enemyDead.name != "boss2" && enemyDead.name != "Mother" && enemyDead.name != "boss3")
        {
            if(enemyDead.name == "nuocdoc")
            {
            }
            else
                ChanceItemDrop(enemyDead, enemyDead.GetComponent<EnemyManager>().gold);
        }

        // Updates both kill counters and the slider; for example, 3 of 12 total kills gives a
        // slider value of 0.25.
        listEnemy.Remove(enemyDead);
        enemyKill += 1;
        enemySum += 1;
        killAllEnemies.transform.GetChild(0).GetComponent<Text>().text = string.Format("Kill all enemies:  <color=#6CE708FF>{0}/{1}</color>", enemyKill, enemyOfWave);
        sliderEnemyKiller.value = ((float)enemySum / (float)enemyNumber);
    }

    /// <summary>
    /// Mission "1-1" has a tutorial gate. With no saved key, the default of 1 shows the tutorial,
    /// and startgame stays false. A saved 1 hides the tutorial and starts the game. A saved 0 is
    /// bumped to 1 without starting. Every other mission starts immediately.
    /// </summary>
    public void CallBack_StartGame()
    {
        uiControll.SetActive(true);
        if (Data.missionSelected.mission.missionid == "1-1")
        {
            if (PlayerPrefs.HasKey("firstmap11"))
            {
                int firstBool = PlayerPrefs.GetInt("firstmap11");
                if (firstBool == 0)
                {
                    firstBool = 1;
                }
                else
                {
                    tutorialPanel.SetActive(false);
                    startgame = true;
                }
                PlayerPrefs.SetInt("firstmap11", firstBool);
            }
            else
            {
                int firstBool = PlayerPrefs.GetInt("firstmap11", 1);

                if (firstBool == 1)
                {
                    tutorialPanel.SetActive(true);
                    PlayerPrefs.SetInt("firstmap11", firstBool);
                }
            }

        }
        else
        {
            startgame = true;
        }


        // map4 and map5 show the spawner roots with their animated children hidden. Other maps run
        // the rising animation.
        if (Data.missionSelected.mission.map != "map4")
        {
            if (Data.missionSelected.mission.map == "map5")
            {
                sinhQuai[0].transform.GetChild(0).gameObject.SetActive(false);
                sinhQuai[1].transform.GetChild(0).gameObject.SetActive(false);
                sinhQuai[0].SetActive(true);
                sinhQuai[1].SetActive(true);
            }
            else
            {
                StartCoroutine(ShowSinhQuai());
            }
        }
        else
        {
            sinhQuai[0].transform.GetChild(0).gameObject.SetActive(false);
            sinhQuai[1].transform.GetChild(0).gameObject.SetActive(false);
            sinhQuai[0].SetActive(true);
            sinhQuai[1].SetActive(true);
        }
    }
    #endregion

    #region res video
    /// <summary>
    /// Closes the result panels and revives the player with a pooled effect. It then opens the
    /// pause panel from its closed position and freezes time, so play continues through Resume.
    /// </summary>
    public void HoiSinh()
    {
        resulManager.panelResurrection.SetActive(false);
        resulManager.panelExtraBonus.SetActive(false);
        MainController.Instance.HoiSinh();
        GameObject g = PoolingSystem.instance.SpawnDead(MainController.Instance.transform.position, "EffectHoiSinh");
        PoolingSystem.instance.RemoveObject(g, 2, 2);
        OpenPopUp(pausepanel);
        Time.timeScale = 0;
        isStopAll = false;
    }



    #endregion

    #region allBoss
    /// <summary>
    /// Empties the boss HP bar and slides the panel down 1.875 per frame until y reaches -75 (40
    /// frames from y = 0). It then fills the bar by 0.1 per frame to about full.
    /// </summary>
    IEnumerator AnimationInfoBoss()
    {
        infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = 0;
        do
        {
            yield return new WaitForEndOfFrame();
            infoBoss.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 1.875f);
        } while (infoBoss.GetComponent<RectTransform>().anchoredPosition.y > -75);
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
    /// The event parameter must be a boxed float; unboxing any other type throws
    /// InvalidCastException.
    /// </summary>
    public void CallBack_LoadHpBoss(object param)
    {
        infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = (float)param;
    }

    public void CallBack_NoAction()
    {
        noAction.SetActive(true);
    }

    public void CallBack_Action()
    {
        noAction.SetActive(false);
    }

    public void CallBack_BloodEffect()
    {
        StartCoroutine(BloodEffAni());
    }

    public void CallBack_HideBloodEffect()
    {
        bloodEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the red overlay at full alpha and fades it by 0.01 per fixed step, about 100 physics
    /// steps, before hiding it.
    /// </summary>
    IEnumerator BloodEffAni()
    {
        Color alpha = bloodEffect.color;
        alpha.a = 1;
        bloodEffect.color = alpha;
        bloodEffect.gameObject.SetActive(true);

        do
        {
            yield return new WaitForFixedUpdate();
            alpha.a -= 0.01f;
            bloodEffect.color = alpha;
        } while (bloodEffect.color.a > 0);
        bloodEffect.gameObject.SetActive(false);
    }

    #endregion
    /// <summary>
    /// Costs 5 diamonds for 30 more seconds. Posting Pause_Game opens the pause panel and sets
    /// timeScale to 0, so the player resumes from there.
    /// </summary>
    public void TimeOverYes()
    {
        if (int.Parse(Data.GetGeneral()["diamond"].ToString()) >= 5)
        {
            Data.SaveGeneral(0, -5, 0);
            resulManager.panelTimeOver.SetActive(false);
            this.PostEvent(EventID.Pause_Game);
            currTime = 30;
            isStopAll = false;
            startgame = true;
        }
        else
        {
            Manager.Instance.OpenPopUp("Notification", "Not enough diamond");
        }
    }

    /// <summary>
    /// Unknown difficulty strings fall back to 1, the same as "normal".
    /// </summary>
    int SetDifficult()
    {
        switch (Data.missionSelected.mission.difficult)
        {
            case "normal":
                return 1;
            case "hard":
                return 4;
            case "legend":
                return 7;
        }
        return 1;
    }

    public void ShowItemDrop1Second(Sprite itemSpr, string _name)
    {
        StartCoroutine(show1Second(itemSpr, _name));
    }

    /// <summary>
    /// Shows the dropped item's sprite at native size with its name for 2 scaled seconds.
    /// </summary>
    IEnumerator show1Second(Sprite itemSpr, string _name)
    {
        panelItemDrop.transform.GetChild(0).GetComponent<Image>().sprite = itemSpr;
        panelItemDrop.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        panelItemDrop.transform.GetChild(1).GetComponent<Text>().text = _name;
        panelItemDrop.SetActive(true);
        yield return new WaitForSeconds(2f);
        panelItemDrop.SetActive(false);
    }

    /// <summary>
    /// Waits a random time between mission.time − 60 and mission.time − 2 seconds (for example,
    /// 120–178 s for a 180 s mission). It then spawns the gift at (15, 2) and stores the
    /// decremented counter.
    /// </summary>
    IEnumerator SpawnGiftVideo()
    {
        var _time = Random.Range(mission.time - 60f, mission.time - 2f);
        yield return new WaitForSeconds(_time);
        GameObject gift = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/BatGift"), new Vector3(15, 2, 0), new Quaternion(0, 0, 0, 0));
        yield return null;
        spawnCount -= 1;
        PlayerPrefs.SetInt("spawnGift", spawnCount);
    }

    public void InitGift()
	{
        Manager.Instance.RandomGift(Data.missionSelected.mission.map);
	}

    /// <summary>
    /// Toggles the pause panel from its closed position and freezes time.
    /// </summary>
    public void PauseFinishVideo()
    {
        OpenPopUp(pausepanel);
        Time.timeScale = 0;
    }


}
