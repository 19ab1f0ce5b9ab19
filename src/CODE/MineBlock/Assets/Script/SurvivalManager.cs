/*
 * Runs one survival-mode match in a Unity scene: Awake loads the selected mission, spawns the
 * player hero, fills in the background and HUD, and subscribes callbacks to dispatcher events.
 * Once the StartGame event sets GameManager.startgame, Update spawns each wave's enemies from the
 * mission list and waits for enemy_dead callbacks to empty listEnemy. It then moves to the next
 * wave, and after the last one it posts result_victory. Other events drive the pause panel, boss
 * HP bar, combo counter, blood overlay and the result screens, all animated by coroutines that
 * step a value each frame toward fixed end points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using ObServerDispatcher;


/// <summary>
/// SurvivalManager kiểm soát toàn bộ Gameplay
/// </summary>
public class SurvivalManager : MonoBehaviour
{
    // load đội hình vào bản đồ
    public static bool startgame;

    // Khởi tạo singleton instance
    public static SurvivalManager instance = null;

    // load nhiệm vụ được select
    public Mission mission;

    // số lượng wave hiện tại
    public int wave;

    // số lượng enemy đã được sinh ra
    public int countSpawn;

    // lưu vị trí spawn 
    private Vector3 posSpawn;

    // đang sinh quái của wave hiện tại
    private bool isSpawning;

    // panel tạm dừng game
    public GameObject pausepanel;

    // Lưu trữ ui của hero có thể tương tác
    public GameObject uiControll;

    // UI hiệu ứng mục tiêu k khả dụng
    public GameObject noAction;

    // kiểm soát case đặc biệt
    public static bool isStopAll;

    // panel thông báo Boss
    [SerializeField]
    private GameObject thongBaoBoss;

    // thuộc tính của hero hỗ trợ
    public GameObject heroSup;

    // kiểm soát đóng mở star panel
    bool isStar;

    // lưu trữ star panel dùng để play animation
    public RectTransform starPanel;

    // Panel của popup Stageclear
    public GameObject StageClearPopup;

    //thời gian đếm ngược của level hiện tại
    public float currTime;

    // sinh quái dựa vào wave
    public GameObject[] sinhQuai;

    // reset lại position của background trong game
    public SpriteRenderer[] listBG;

    // Start time
    private float timeStart;

    // last time kiểm soát thời gian Update countdown
    private float lastTime;

    // shadow ngủ map 
    public Image shadow;

    /// <summary>
    /// Reset to zero in Start; inside ChanceItemDrop a parameter with the same name hides this
    /// field, so coin values there come from the caller.
    /// </summary>
    public static int coinValueDrop;

    /// <summary>
    /// Boss HUD: child 0 holds the boss portrait image and child 1 the HP bar image whose
    /// fillAmount shows remaining health.
    /// </summary>
    public GameObject infoBoss;

    /// <summary>
    /// Player HUD; its child at index 4 holds the item support slots that LoadBackground fills in
    /// order.
    /// </summary>
    public GameObject infoPlayer;

    /// <summary>
    /// Shows the game-over screen through InitGameOver and the stage-clear screen through
    /// InitStageClear.
    /// </summary>
    public ResultSurvival resultSurvival;

    // Hiệu ứng khi bị hit
    [SerializeField]
    private Image bloodEffect;

    private int enemyOfWave;

    /// <summary>
    /// Enemies spawned and still alive; Update treats an empty list as the current wave being
    /// cleared, and CallBack_EnemyDead removes entries.
    /// </summary>
    public List<GameObject> listEnemy = new List<GameObject>();
    /// <summary>
    /// Seconds since the last combo hit; the combo resets once this passes one second.
    /// </summary>
    private float timeStartCombo;
    /// <summary>
    /// True while a combo is running; Update advances its timer only while it is set.
    /// </summary>
    private bool isComboHit;
    [SerializeField]
    private GameObject comboHitText;
    /// <summary>
    /// Hits counted in the current combo, shown as "COMBO x" followed by this number.
    /// </summary>
    private int hitValue;
    /// <summary>
    /// Skill icon images; each one's sprite is chosen by its own GameObject name under the selected
    /// hero's folder.
    /// </summary>
    public Image[] listUiHero;
    /// <summary>
    /// Set true when an open animation finishes and false when a close animation finishes.
    /// </summary>
    private bool win;

    /// <summary>
    /// /// đăng ký event và lister
    /// /// </summary>
    void Awake()
    {
        // Set first so that other objects created below, such as the hero, can reach this manager
        // through the static instance.
        instance = this;

        // Read before InstanceHero and before currTime, which both depend on the mission being
        // chosen.
        mission = Manager.Instance.currentMission;

        // The match stays stopped until the StartGame event arrives; Update does nothing until
        // then.
        GameManager.startgame = false;
        GameManager.difficultValue = 1;
        InstanceHero();
        currTime = mission.time;
        LoadBackground();
        // Each lambda drops the sender and passes only the payload to callbacks that use it, such
        // as enemy_dead and load_hp_boss.
        this.RegisterListener(EventID.result_victory, (sender, param) => CallBack_ResultVictory());
        this.RegisterListener(EventID.result_lose, (sender, param) => CallBack_ResultLose());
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
    /// Start là method đầu tiên được call khi bắt đầu script.
    /// </summary>
    void Start()
    {
        SoundManager.Instance.PlayMusicGameplaySurvival(Manager.Instance.currentMap);
        // Fades out the full-screen shadow over roughly a hundred frames while the scene starts.
        StartCoroutine(ShadowHide());
        // Clears the static coin total so a value left from an earlier match does not carry into
        // this one.
        coinValueDrop = 0;
        GameManager.isStopAll = false;
        Manager.Instance.LogScreen();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    private void Update()
    {
        if(GameManager.startgame)
        {
            // A new wave step starts only when no enemy is alive, waves remain and no spawn
            // coroutine is running; the isSpawning check stops a second coroutine from starting
            // while listEnemy is still empty in the frame the first one begins.
            if(listEnemy.Count == 0 && wave < mission.listWave.Count && !isSpawning)
            {
                // For a wave of 3 enemies, countSpawn goes from 0 to 3 during spawnEnemy; once all
                // 3 die this test fails, so the wave index advances and the counter resets, and
                // the next frame spawns the following wave.
                if(countSpawn < mission.listWave[wave].listEnemy.Count)
                {
                    StartCoroutine(spawnEnemy());
                }
                else
                {
                    wave++;
                    countSpawn = 0;
                }
            }
            else
            {
                // During spawning listEnemy is not empty, so this branch can be reached then, but
                // victory needs every wave passed and no enemy left alive.
                if(listEnemy.Count == 0 && wave >= mission.listWave.Count)
                {
                    if(StageClearPopup.activeInHierarchy == false)
                    {
                         // Cleared before posting so that Update stops and result_victory is
                         // posted only once.
                         GameManager.startgame = false;
                        ObServerDispatcher.ObDispatcherExtension.PostEvent(this,EventID.result_victory);
                        
                    }
                }
            }

            // The combo ends when a full second passes without another show_combo_hit event.
            if(isComboHit)
            {
                timeStartCombo += Time.deltaTime;
                if(timeStartCombo > 1f)
                {
                    isComboHit = false;
                    hitValue = 0;
                    timeStartCombo = 0;
                    comboHitText.SetActive(false);
                }
            }
        }
        
    }

    void DisplayComboHit()
    {
        comboHitText.GetComponent<Text>().text = hitValue.ToString();
    }

    void Callback_ShowCombo()
    {
        // Each hit restarts the one-second window, so three hits less than a second apart display
        // "COMBO x3".
        isComboHit = true;
        timeStartCombo = 0;
        hitValue ++;
        comboHitText.GetComponent<Text>().text = "COMBO x"+hitValue.ToString();
        StartCoroutine(scaleBanh());
    }

    /// <summary>
    /// Makes the combo text pop: it jumps to 1.2 times size, then shrinks by 0.05 after each short
    /// wait until it is back at normal size.
    /// </summary>
    IEnumerator scaleBanh ()
    {
        comboHitText.transform.localScale = new Vector3 (1, 1, 1);
        comboHitText.SetActive(true);
        comboHitText.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        yield return new WaitForSeconds(0.01f);
        comboHitText.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
        yield return new WaitForSeconds(0.01f);
        comboHitText.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        yield return new WaitForSeconds(0.01f);
        comboHitText.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
        yield return new WaitForSeconds(0.01f);
        comboHitText.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Spawns every enemy of the current wave one per second while isSpawning holds Update back;
    /// the loop counts with i but reads the name at countSpawn, which matches because Update resets
    /// countSpawn to 0 before each wave.
    /// </summary>
    IEnumerator spawnEnemy()
    {
        isSpawning = true;
        for(int i = 0; i < mission.listWave[wave].listEnemy.Count; i++)
        {
            // spawn enemy
            int x = UnityEngine.Random.Range(1, 3);
            if(x == 1)
            {
                posSpawn = new Vector3(-12f, -0.324f, 0f);
            }
            else
            {
                posSpawn = new Vector3(15f, -0.324f, 0f);
            }
            // Kiểm tra hiển thị thông báo boss
            if(mission.listWave[wave].listEnemy[countSpawn] == "boss" || mission.listWave[wave].listEnemy[countSpawn] == "boss110" 
            || mission.listWave[wave].listEnemy[countSpawn] == "boss2" || mission.listWave[wave].listEnemy[countSpawn] == "boss3" 
            || mission.listWave[wave].listEnemy[countSpawn] == "boss1TEST")
            {
                StartCoroutine(showBoss());
                GameObject enemy = PoolingSystem.instance.SpawnBoss(
                mission.listWave[wave].listEnemy[countSpawn], new Vector3(MainController.Instance.maxX - 1f, -0.324f, 0f));
                countSpawn++;
                listEnemy.Add(enemy);
            }
            else if(mission.listWave[wave].listEnemy[countSpawn] == "Mother")
            {
                StartCoroutine(showBoss());
                GameObject mother = PoolingSystem.instance.SpawnBoss(
                mission.listWave[wave].listEnemy[countSpawn], new Vector3(MainController.Instance.maxX - 1f, -0.324f, 0f));
                countSpawn++;
                listEnemy.Add(mother);
            }
            else if(mission.listWave[wave].listEnemy[countSpawn] == "nagul" || mission.listWave[wave].listEnemy[countSpawn] == "stone")
            {
                GameObject enemy = PoolingSystem.instance.SpawnEnemy(
                mission.listWave[wave].listEnemy[countSpawn], new Vector3(15f, -0.324f, 0f));
                countSpawn++;
                listEnemy.Add(enemy);
            }
            else
            {
                GameObject enemy = PoolingSystem.instance.SpawnEnemy(
                mission.listWave[wave].listEnemy[countSpawn], posSpawn);
                countSpawn++;
                listEnemy.Add(enemy);
            }
            // Scaled time, so a slowed or paused timeScale also delays the next spawn.
            yield return new WaitForSeconds(1f);
        }
         yield return null;
        // Released only after the whole wave has spawned, so Update can start judging whether the
        // wave is cleared.
        isSpawning = false;
    }

    /// <summary>
    /// Sets GameManager.isStopAll and blinks the boss warning panel on and off three times, 0.5
    /// seconds per step, so about three seconds in all.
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
    /// Nút RestartGame trên Paused
    /// </summary>
    public void Restartgame()
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        ObServerDispatcher.ObDispatcherExtension.PostEvent(this,EventID.Restart_Game);
    }

    /// <summary>
    /// Restart lại Gameplay gồm load lại Hero
    /// </summary>
    public void CallBack_RestartGame()
    {
        // Restarting needs at least 10 energy in the saved general data; otherwise a notification
        // popup opens and the scene is not reloaded.
        if(int.Parse(Data.GetGeneral()["energy"].ToString()) >= 10)
        {
            // Restart can come from the pause panel, which sets timeScale to 0, and timeScale is
            // global, so it must be reset before loading or the new scene would start frozen.
            Time.timeScale = 1;
            Manager.Instance.LoadingScene("survival");
            Data.SaveGeneral(0,0,-10);
        }
        else
        {
            Debug.Log("Not enough energy");
            Manager.Instance.OpenPopUp("Notification", "Not enough energy\nBuy more or wait Energy recovery\n(1 energy per minute)");
        }
        
    }

    /// <summary>
    /// Nút về Home từ Paused ra button home
    /// </summary>
    public void Home()
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        // Reset because the pause panel leaves timeScale at 0 and that value carries over into the
        // next scene.
        Time.timeScale = 1;
        Manager.Instance.LoadingScene("Upgrade");
    }

    /// <summary>
    /// Nút để quay trở lại list mission khi nhiệm vụ kết thúc
    /// </summary>
    public void Next()
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        Time.timeScale = 1;
        Manager.Instance.LoadingScene("ChooseMission");
    }

    /// <summary>
    /// Nút tạm dừng game
    /// </summary>
    public void PauseGame()
    {
        SoundManager.Instance.PlayAudio(Sound.selectMis);
        ObServerDispatcher.ObDispatcherExtension.PostEvent(this,EventID.Pause_Game);
    }

    /// <summary>
    /// Nút tạm dừng game Call back
    /// </summary>
    public void CallBack_PauseGame()
    {
        // The popup animation waits on WaitForEndOfFrame, which timeScale does not affect, so the
        // panel still slides in after time is frozen here.
        OpenPopUp(pausepanel);
        Time.timeScale = 0;
        
    }

    /// <summary>
    /// Nút tiếp tục Game
    /// </summary>
    public void ResumeGame()
    {
        SoundManager.Instance.PlayAudio(Sound.selectMis);
        ObServerDispatcher.ObDispatcherExtension.PostEvent(this,EventID.Resume_Game);
    }

    /// <summary>
    /// Nút tiếp tục Game call back
    /// </summary>
    public void CallBack_ResumeGame()
    {
        // OpenPopUp works as a toggle: with the pause panel fully shown at y 0, this call slides
        // it away.
        OpenPopUp(pausepanel);
        Time.timeScale = 1;
        
        
    }

    /// <summary>
    /// Hiển thị tổng kill Enemy
    /// </summary>
    public void ShowEnemyKilled()
    {
    }

    /// <summary>
    /// vị trí gọi Support
    /// </summary>
    public void HeroSupport()
    {
        if(!heroSup.activeInHierarchy)
        {
            // Places the support hero 2 units to the right of the player when the camera is at x 5
            // or less, and 2 units to the left otherwise.
            if(CameraFollow.Instace.transform.position.x <= 5)
            {
                heroSup.transform.position = new Vector3(MainController.Instance.transform.position.x + 2, 0.1f, MainController.Instance.transform.position.z);
            }   
            else
            {
                heroSup.transform.position = new Vector3(MainController.Instance.transform.position.x - 2, 0.1f, MainController.Instance.transform.position.z);
            }

            // Plays a pooled appear effect at the support hero's spot; it is passed back to the
            // pool with RemoveObject.
            GameObject heroSupportEff = PoolingSystem.instance.SpawnDead(heroSup.transform.position, "HeroSupport");
            PoolingSystem.instance.RemoveObject(heroSupportEff, 1, 3);
            // Calls while the support hero is already active do nothing, so only one can be on
            // screen.
            heroSup.SetActive(true);


        }
        
    }

    /// <summary>
    /// hiển thị panel star
    /// </summary>
    public void BtnStar()
    {
        // The panel rests at x -50 when closed and 150 when open; presses during the slide match
        // neither value and are ignored.
        if(starPanel.anchoredPosition.x == -50)
        {
            StartCoroutine(openStar());
        }
        else if (starPanel.anchoredPosition.x == 150)
        {
            StartCoroutine(closeStar());
        }
    }

    /// <summary>
    /// Mở hiển thị panel star
    /// </summary>
    /// <returns></returns>
    IEnumerator openStar()
    {
        starPanel.gameObject.transform.localScale = new Vector3(1, 1, 1);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Steps of 40 from -50 reach exactly 150 after five frames (-10, 30, 70, 110, 150),
            // which is why BtnStar can test for 150 exactly.
            starPanel.anchoredPosition += new Vector2(40, 0);
            if (starPanel.anchoredPosition.x >= 150)
            {
                break;
            }

        }
        yield return null;
        isStar = true;
    }

    /// <summary>
    /// Đóng star panel
    /// </summary>
    /// <returns></returns>
    IEnumerator closeStar()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            starPanel.anchoredPosition -= new Vector2(40, 0);
            if (starPanel.anchoredPosition.x <= -50)
            {
                break;
            }

        }
        // Mirroring the panel horizontally while closed; openStar sets the scale back to 1 before
        // sliding.
        starPanel.gameObject.transform.localScale = new Vector3(-1, 1, 1);
        yield return null;
        isStar = false;
    }

    /// <summary>
    /// Close/Open pause panel
    /// </summary>
    public void OpenPopUp(GameObject obj)
    {
        // The popup's child 0 sits at y 600 when hidden and at y 0 when shown; in any other spot,
        // meaning mid-animation, the call does nothing.
        if (obj.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition.y == 600)
        {
            StartCoroutine(PausOpen(obj));

        }
        else if (obj.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition.y == 0)
        {
            StartCoroutine(PauseClose(obj));
        }
    }

    /// <summary>
    /// play ani open pause panel
    /// </summary>
    IEnumerator PausOpen(GameObject obj)
    {
        obj.SetActive(true);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Moves 60 per frame, so the slide from 600 to 0 takes ten frames and stops on exactly
            // 0.
            obj.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 60f);
            if (obj.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition.y <= 0)
            {
                break;
            }

        }
        win = true;
        yield return null;

    }

    /// <summary>
    /// play ani close panel
    /// </summary>
    IEnumerator PauseClose(GameObject obj)
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            obj.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 60f);
            if (obj.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition.y >= 600)
            {
                break;
            }

        }
        // Deactivated only after the slide ends, so the panel stays visible during the close
        // animation.
        obj.SetActive(false);
        win = false;
        yield return null;

    }

    /// <summary>
    /// play ani open stageclear popup
    /// </summary>
    IEnumerator StageClearOpen()
    {
        StageClearPopup.SetActive(true);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Same ten-frame slide from 600 to 0 as PausOpen, applied to the stage clear popup.
            StageClearPopup.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 60f);
            if (StageClearPopup.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition.y <= 0)
            {
                break;
            }

        }
        win = true;
        yield return null;

    }

    /// <summary>
    /// close Stageclear popup
    /// </summary>
    /// <returns></returns>
    IEnumerator StageClearClose()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            StageClearPopup.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 60f);
            if (StageClearPopup.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition.y >= 600)
            {
                break;
            }

        }
        StageClearPopup.SetActive(false);
        win = false;
        yield return null;

    }

    /// <summary>
    /// campaign khi thắng mission
    /// </summary>
    public void Victory()
    {
        // Opens only from the fully hidden position, so repeated calls do not start overlapping
        // slides.
        if (StageClearPopup.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition.y == 600f)
        {
            StartCoroutine(StageClearOpen());
        }
    }

    //time slow win
    IEnumerator SlowTimeOver()
    {
        uiControll.SetActive(false);
        // WaitForSeconds uses scaled time, so at half speed this 2-second wait lasts about 4 real
        // seconds.
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1;
        StageClearPopup.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.lost);
        print("time over");
        StageClearPopup.GetComponent<VictoryManager>().TimeOver();
    }

    //time slow lose
    public void SlowGameOver()
    {
        uiControll.SetActive(false);
        // Stopping startgame freezes the wave logic in Update so no more enemies spawn after the
        // loss.
        GameManager.startgame = false;
        GameManager.isStopAll = true;
        resultSurvival.InitGameOver();
        SoundManager.Instance.PlaySound(SoundManager.Instance.lost);
    }

    // hiệu ứng shake
    IEnumerator Shake()
    {
            // Shakes the camera vertically for one second, with random offsets up to 0.05 units.
            float elapsed = 0.0f;
            float duration = 1f;
            float magnitude = 0.05f;

            while(elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float percentComplete = elapsed / duration;         
                // The damper stays at 1 for the first 75% of the shake, then drops linearly to 0:
                // at 87.5% it is 4*0.875-3 = 0.5, so offsets are halved.
                float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

                float y = UnityEngine.Random.value * 2.0f - 1.0f;
                y *= magnitude * damper;

                // The camera keeps CameraFollow's x and z, and only y is replaced with the shake
                // offset.
                Camera.main.transform.position = new Vector3(CameraFollow.Instace.transform.position.x, y, CameraFollow.Instace.transform.position.z);

                yield return null;
            }
    }

    /// <summary>
    /// Tỉ lệ drop Item
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="coinValueDrop"></param>
    public void ChanceItemDrop(GameObject obj, int coinValueDrop)
    {
        // Random.Range(0, 100) with ints returns a value from 0 to 99.
        int random = UnityEngine.Random.Range(0, 100);
        if(random < 100)
        {
            GameObject coin = PoolingSystem.instance.SpawnArrow(obj.transform.position, "coin");
            // Each coin carries the gold value passed in, not the static coinValueDrop.
            coin.GetComponent<CoinDrop>().coinValue = coinValueDrop;
            float randomSize = UnityEngine.Random.Range(0.8f, 1f);
            coin.transform.localScale = new Vector3(randomSize, randomSize, randomSize);
            // Throws the coin up and a little to the right with a random push so drops scatter.
            coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(10f, 30f), UnityEngine.Random.Range(200f, 400f)));
        }
        
    }

    /// <summary>
    /// ShadowHide ngủ
    /// </summary>
    /// <returns></returns>
    IEnumerator ShadowHide()
    {
        while(true)
        {
            // The alpha is read before the wait and lowered by 0.01 after it, so a fully opaque
            // shadow fades out in about a hundred frames and is then deactivated.
            Color alpha = shadow.color;
            yield return new WaitForEndOfFrame();
            alpha.a -= 0.01f;
            shadow.color = alpha;
            if(shadow.color.a <= 0)
            {
                shadow.gameObject.SetActive(false);
                break;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Nhân vật chết
    /// </summary>
    public void CallBack_ResultLose()
    {
        SlowGameOver();
    }

    /// <summary>
    /// Kết quả mission nếu hết giờ
    /// </summary>
    public void CallBack_ResultTimeOver()
    {
        StartCoroutine(SlowTimeOver());
    }

    /// <summary>
    /// enemy chết
    /// </summary>
    /// <param name="param"></param>
    public void CallBack_EnemyDead(object param)
    {
        GameObject enemy = (GameObject)param;
        // Only these four names skip the coin drop; other boss names such as "boss" still drop
        // coins.
        if(enemy.name != "boss110" && enemy.name != "boss2" && enemy.name != "Mother" && enemy.name != "boss3")
        {
            ChanceItemDrop(enemy, enemy.GetComponent<EnemyManager>().gold);
        }
        // Removing the enemy here is what lets Update see an empty list and move to the next wave.
        listEnemy.Remove(enemy);
    }

    /// <summary>
    /// khởi tạo hero vào trong gameplay
    /// </summary>
    public void InstanceHero()
    {
        // Loads the hero prefab by the selected hero's id and places it at x -13.
        GameObject playerInstance = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Player/" + Data.heroSelected.id), new Vector3(-13f, 0, 0), Quaternion.identity);
        // Replacing the whole name with "Player" makes the name exactly "Player", which drops the
        // "(Clone)" suffix Unity adds.
        playerInstance.name = playerInstance.name.Replace(playerInstance.name, "Player");
        playerInstance.GetComponent<MainController>().Init();
    }

    /// <summary>
    /// Bắt đầu game 
    /// </summary>
    public void CallBack_StartGame()
    {
        uiControll.SetActive(true);
        GameManager.startgame = true;
        // Turns on the objects listed in sinhQuai together with the player controls.
        foreach(GameObject item in sinhQuai)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Load background trong game
    /// </summary>
    void LoadBackground()
    {
        for(int i = 0; i < listBG.Length; i++)
        {
            // Background layer i uses the sprite named i inside the current map's folder, so the
            // order of listBG must match the sprite file names.
            listBG[i].sprite = Resources.Load<Sprite>("Syvaza/background/map" + Manager.Instance.currentMap+"/" + i);
        }

        // Map "1" gets three copies of an extra scenery prefab; the third sits farther back at z 8
        // and is scaled up by 2.2.
        if(Manager.Instance.currentMap == "1")
        {
            Instantiate(Resources.Load<GameObject>("Syvaza/background/map1/CoiXayGio"), 
            new Vector3(14.08f, 0.54f, 3f), Quaternion.identity);
            Instantiate(Resources.Load<GameObject>("Syvaza/background/map1/CoiXayGio"), 
            new Vector3(-6.3f, 0.82f, 3f), Quaternion.identity);

            GameObject coi = Instantiate(Resources.Load<GameObject>("Syvaza/background/map1/CoiXayGio"), 
            new Vector3(2.48f, 3.54f, 8f), Quaternion.identity);
            coi.transform.localScale = new Vector3(2.2f, 2.2f, 1f);
        }

        infoBoss.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Syvaza/background/map" + Manager.Instance.currentMap + "/boss");

        Transform itemsup = infoPlayer.transform.GetChild(4);
        int j = 0;
        // Fills the support item slots in order from slot 0, one slot per item chosen for the
        // mission, and shows each icon only once its sprite is set.
        foreach(itemsupport item in Data.missionSelected.itemSupports)
        {
            itemsup.GetChild(j).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/icon/itemsupport/" + item.id);
            itemsup.GetChild(j).GetComponent<Image>().enabled = true;
            j++;
            print(item.id);
        }

        foreach(Image item in listUiHero)
        {
            item.sprite = Resources.Load<Sprite>("Syvaza/iconskill/" +Data.heroidSelected + "/" + item.gameObject.name);
            Debug.Log(item.gameObject.name);
            Debug.Log("Syvaza/iconskill/" +Data.heroidSelected + item.gameObject.name);
        }

        

        
    }

    /// <summary>
    /// Nếu win
    /// </summary>
    public void CallBack_ResultVictory()
    {
        StartCoroutine(ShowStageClear());
    }

    IEnumerator ShowStageClear()
    {
        uiControll.SetActive(false);
        MainController.Instance.StopMoving();
        // One scaled second at half speed lasts about 2 real seconds; then normal speed resumes
        // for 2 more seconds before the stage clear screen.
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(1f);
        Time.timeScale = 1;
        yield return new WaitForSeconds(2f);
        resultSurvival.InitStageClear();
        
    }


    /// <summary>
    /// animation panel boss
    /// </summary>
    /// <returns></returns>
    IEnumerator AnimationInfoBoss()
    {
        // The HP bar starts empty so it can fill up visibly after the panel slides in.
        infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = 0;
        while(true)
        {
            yield return new WaitForEndOfFrame();
            // Slides the boss panel down 1.875 per frame until y reaches -75; starting from y 0
            // that takes 40 frames.
            infoBoss.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 1.875f);
            if(infoBoss.GetComponent<RectTransform>().anchoredPosition.y <= -75)
            {
                break;
            }
        }

        while(true)
        {
            yield return new WaitForEndOfFrame();
            // Then fills the HP bar by 0.1 per frame, reaching full in about ten frames.
            infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount += 0.1f;
            if(infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount >= 1)
            {
                break;
            }
        }


        yield return null;
    }


    public void CallBack_ShowHpBoss()
    {
        StartCoroutine(AnimationInfoBoss());
    }

    public void CallBack_LoadHpBoss(object param)
    {
        // The payload is unboxed straight to float, so the sender must post a boxed float, and the
        // value is used directly as a 0 to 1 fill amount.
        float hp = (float)param;
        infoBoss.transform.GetChild(1).GetComponent<Image>().fillAmount = hp;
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
    /// Anim Hiển thị hiệu ứng khi bị trúng đòn
    /// </summary>
    /// <returns></returns>
    IEnumerator BloodEffAni()
    {
        Color bloodColor = bloodEffect.color;
        // Restarts the overlay at full opacity, so a new hit during a fade shows at full strength
        // again.
        bloodColor.a = 1f;
        bloodEffect.color = bloodColor;
        bloodEffect.gameObject.SetActive(true);
        while(true)
        {
            yield return new WaitForFixedUpdate();
            // Fades by 0.01 per physics step, so about a hundred fixed updates pass before the
            // overlay is hidden.
            bloodColor.a -= 0.01f;
            bloodEffect.color = bloodColor;
            if(bloodEffect.color.a <= 0)
            {
                break;
            }
        }
        bloodEffect.gameObject.SetActive(false);
    }
    
}
