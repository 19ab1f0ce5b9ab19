/*
 * Drives the hub screen shown after a hero is chosen. It has a top bar with gold, diamond and
 * energy counts and three sliding panels: one to upgrade gear, one to shop and one to set up a
 * survival run, each opened from a menu that is hidden while a panel is up. Each panel has a Start
 * flag that is set when its opening begins and cleared only when its close coroutine ends, and
 * opening a panel first runs, and waits on, the close coroutine of any other flagged panel.
 * Equipment is kept in Data as lists of dictionaries: the selected hero's equipped list and a
 * warehouse list. Equip, unequip and upgrade actions edit and save those lists, then redraw the
 * slots, the detail view, the hero stats and the Spine skeleton. Shop tabs swap groups of four
 * packs and keep a random pack animation looping, and diamond trades for gold or energy go through
 * a yes/no panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using System;
using UnityEngine.SceneManagement;
using System.Linq;


/// <summary>
/// MonoBehaviour for the hub screen, reached from other code through the static Instance field that
/// Awake sets; a later copy that wakes would replace it there.
/// </summary>
public class UIUpgradeManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake only after LoadSkin and OpenMapChallenge have run, so neither of those may
    /// read it during that first call.
    /// </summary>
    public static UIUpgradeManager Instance;
    /// <summary>
    /// Icon sprites that Setting_Open, Setting_SoundButton and Setting_MusicButton swap onto the
    /// settings panel's sound (child 0) and music (child 1) images to match the SoundManager flags.
    /// </summary>
    [SerializeField] private Sprite soundON;
    [SerializeField] private Sprite soundOFF;
    [SerializeField] private Sprite musicON;
    [SerializeField] private Sprite musicOFF;
    /// <summary>
    /// Top bar found by child index: children 0, 1 and 2 are gold, diamond and energy, each with
    /// its open-shop button at child 0 and its count text at child 2, and child 3 is the button
    /// back to hero selection.
    /// </summary>
    [SerializeField] private Transform Top;
    [SerializeField] private Transform Bar;

    /// <summary>
    /// Upgrade panel addressed by index: child 0 is the left side with the equipment slots (its
    /// child 0) and hero stats, child 1 the centre detail view with the equip button at child 1 and
    /// the upgrade button at child 2, and child 2 the right side with the inventory list and its
    /// three tab toggles.
    /// </summary>
    public Transform PanelUpgrade;
    public Transform buttonUpgrade;
    public Transform panelShop;
    public Transform buttonShop;
    public Transform panelSurvival;
    public Transform buttonSurvival;
    public Transform panelSetting;
    public Transform panelYesNo;
    public Transform panelMenu;
    /// <summary>
    /// Map picked through ToggleMap. It stays empty until a map toggle is switched on, and
    /// PlaySurvival passes it on as it is.
    /// </summary>
    private string mapName = String.Empty;
    public ItemSeleted itemSelected;

    /// <summary>
    /// Start flags turn true when a panel begins to open and false only at the end of its close
    /// coroutine. They block repeated open clicks and tell the other open routines which panel to
    /// close first. The Done flags only mark that the opening animation has finished.
    /// </summary>
    private bool isPanelUpgradeActiveStart;
    private bool isPanelShopActiveStart;
    private bool isPanelSurvivalActiveStart;
    private bool isPanelUpgradeActiveDone;
    private bool isPanelShopActiveDone;
    private bool isPanelSurvivalActiveDone;
    /// <summary>
    /// Inventory tab last switched on: "weapon", "armor" or "accessories". SetToggleInventoryByCode
    /// compares against it because turning on a toggle that is already on raises no event.
    /// </summary>
    public string lastToggleInventory;

    /// <summary>
    /// Equip and upgrade buttons of the centre detail view. ShowDetailItem replaces their action
    /// delegates each time it shows an item, so a click always acts on the item shown last.
    /// </summary>
    private EffectClickButton EffectButtonEquip;
    private EffectClickButton EffectButtonUpgrade;

    /// <summary>
    /// Hero skeletons indexed in the order of LoadSkin's id array: 0 jord, 1 ruin, 2 blaze, 3
    /// kuang. The SetWeaponHero, SetAmorHero and Armor methods rely on these fixed indices.
    /// </summary>
    [SerializeField] private GameObject[] listHero;
    /// <summary>
    /// Challenge map entries in order. CountMapChall hides child 1 on the first N of them.
    /// </summary>
    [SerializeField] private GameObject[] listMapChallenge;

    [SerializeField] Transform[] listSlotItemEquip;

    /// <summary>
    /// Holds one item's id, itemid, type and level, all set once through the constructor.
    /// </summary>
    public class ItemSeleted
    {
        public string id;
        public string itemid;
        public string type;
        public int level;
        public ItemSeleted(string _id, string _itemid, string _type, int _level)
        {
            id = _id;
            itemid = _itemid;
            type = _type;
            level = _level;
        }
    }
    /// <summary>
    /// Diamond charge for the support items picked in the survival panel. ToggleItemSupport adds 3
    /// per pick and takes 3 off per unpick, Start resets it to 0, and PlaySurvival passes it to
    /// Manager; two picks give 6.
    /// </summary>
    private int diamondSp;
    /// <summary>
    /// Tells which shop pack group is showing. The three InitShop methods keep at most one of these
    /// true by hiding the other group before they show their own.
    /// </summary>
    private bool isDiamondActive;
    private bool isGoldActive;
    private bool isEnergyActive;
    [SerializeField] private GameObject panelCreadit;
    /// <summary>
    /// Remove-ads text. It is shown only on the diamond tab and only while PlayerPrefs "noads" is
    /// not 1; the gold and energy routes hide it.
    /// </summary>
    [SerializeField] private GameObject anyRemoveAds;
    /// <summary>
    /// Hero preview. It is hidden while panels slide and moved per panel: the upgrade opening
    /// places it at (-444, -120) and the upgrade close returns it to (-285, -134).
    /// </summary>
    [SerializeField] private GameObject heroDisplay;


    /// <summary>
    /// LoadSkin and OpenMapChallenge run before Start so the right skeleton and the challenge map
    /// state are set before the first frame. The background track starts only when music is not
    /// switched off.
    /// </summary>
    private void Awake()
    {
        LoadSkin();
        OpenMapChallenge();
        Instance = this;
        if (!SoundManager.Instance.musicOff)
        {
            SoundManager.Instance.PlayBgSound(Sound.mainBg);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Fills the top bar, wires the buttons and the survival item list, then clears the reward
        // choice, the support charge and the support items stored on the mission, so each visit
        // starts a survival setup from nothing.
        ShowInformationTop();
        InitButton();
        LoadDataSurvival();
        Manager.Instance.reward = string.Empty;
        diamondSp = 0;
        Data.missionSelected.itemSupports.Clear();
        SetMoveSpeed();
        Manager.Instance.LogScreen();
    }

    //Below Event
    public void ShowInformationTop()
    {
        // Each count is read fresh from Data.GetGeneral(). Energy is printed against a fixed 100,
        // so 37 shows as "37/100".
        Top.GetChild(0).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["gold"].ToString();
        Top.GetChild(1).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["diamond"].ToString();
        Top.GetChild(2).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["energy"].ToString() + "/100";
    }

    /// <summary>
    /// Redraws only the diamond count and hides the remove-ads text; gold and energy texts are left
    /// as they are.
    /// </summary>
    public void ShowInfoDiamond()
    {
        Top.GetChild(1).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["diamond"].ToString();
        anyRemoveAds.SetActive(false);
    }

    /// <summary>
    /// Buttons are found by child index and given actions through EffectClickButton, so reordering
    /// scene children changes which button does what.
    /// </summary>
    public void InitButton()
    {
        // The equip and upgrade buttons start with empty actions, so a click before any item is
        // shown does nothing; ShowDetailItem installs the real actions.
        EffectButtonEquip = PanelUpgrade.GetChild(1).GetChild(1).GetComponent<EffectClickButton>();
        EffectButtonEquip.action = () =>
        {
        };

        EffectButtonUpgrade = PanelUpgrade.GetChild(1).GetChild(2).GetComponent<EffectClickButton>();
        EffectButtonUpgrade.action = () =>
        {
        };

        // Each of the three top-bar buttons opens the shop on its own tab. The
        // isPanelShopActiveStart check stops a second InitPanelShop from starting while one is
        // opening or open.
        Top.GetChild(0).GetChild(0).GetComponent<EffectClickButton>().action = () =>
        {
            if (!isPanelShopActiveStart)
            {
                isPanelShopActiveStart = true;
                panelMenu.gameObject.SetActive(false);
                heroDisplay.SetActive(false);
                StartCoroutine("InitPanelShop", "gold");
                anyRemoveAds.SetActive(false);
            }
        };
        Top.GetChild(1).GetChild(0).GetComponent<EffectClickButton>().action = () =>
        {
            if (!isPanelShopActiveStart)
            {
                isPanelShopActiveStart = true;
                panelMenu.gameObject.SetActive(false);
                heroDisplay.SetActive(false);
                StartCoroutine("InitPanelShop", "diamond");

                // On the diamond tab the remove-ads text shows unless the "noads" preference is 1.
                if (PlayerPrefs.GetInt("noads") != 1)
                {
                    anyRemoveAds.SetActive(true);
                }

            }
        };
        Top.GetChild(2).GetChild(0).GetComponent<EffectClickButton>().action = () =>
        {
            if (!isPanelShopActiveStart)
            {
                isPanelShopActiveStart = true;
                panelMenu.gameObject.SetActive(false);
                heroDisplay.SetActive(false);
                StartCoroutine("InitPanelShop", "energy");
                anyRemoveAds.SetActive(false);
            }
        };
        // Leaving for hero selection also stores the current time under "totaltimewhenout";
        // AddMinutes(0) leaves that time as it is.
        Top.GetChild(3).GetComponent<EffectClickButton>().action = () =>
        {
            Manager.Instance.LoadingScene("ChooseHero");
            DateTimeUtils.instance.PutDateTime(DateTime.Now.AddMinutes(0), "totaltimewhenout");
        };

        // Settings child 2 opens settings child 1. That object's Button listeners are cleared
        // before one is added, so opening it again never stacks handlers, and a click on it hides
        // it.
        panelSetting.GetChild(0).GetChild(2).GetComponent<EffectClickButton>().action = () =>
        {
            panelSetting.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
            panelSetting.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
            {
                panelSetting.GetChild(1).gameObject.SetActive(false);
            });
            panelSetting.GetChild(1).gameObject.SetActive(true);
        };

    }

    /// <summary>
    /// Hides the menu and the hero, then opens the upgrade panel; RunAnimInitPanelUpgrade shows the
    /// hero again once the slide ends.
    /// </summary>
    public void ButtonUpgradeEvent()
    {
        panelMenu.gameObject.SetActive(false);
        heroDisplay.SetActive(false);

        SoundManager.Instance.PlayAudio(Sound.button);
        InitPanelUpgrade();
    }

    /// <summary>
    /// Opens the shop with type "none", which InitPanelShop treats like "diamond" and so starts on
    /// the diamond tab.
    /// </summary>
    public void ButtonShopEvent()
    {
        if (!isPanelShopActiveStart)
        {
            isPanelShopActiveStart = true;
            panelMenu.gameObject.SetActive(false);
            heroDisplay.SetActive(false);
            SoundManager.Instance.PlayAudio(Sound.button);
            StartCoroutine("InitPanelShop", "none");
        }
    }

    /// <summary>
    /// Hides the menu and the hero before the survival panel slides in; ClosePanelSurvival brings
    /// both back.
    /// </summary>
    public void ButtonSurvivalEvent()
    {
        panelMenu.gameObject.SetActive(false);
        heroDisplay.SetActive(false);
        SoundManager.Instance.PlayAudio(Sound.button);
        InitPanelSurvival();
    }

    /// <summary>
    /// Tab toggles move between panels only when the other panel has started. ToggleUpgrade opens
    /// upgrade while the shop has started and upgrade has not, and ToggleShop does the reverse.
    /// ToggleSurvivalMode and switching any toggle off do nothing here.
    /// </summary>
    public void ToggleEvent(Toggle toggle)
    {
        if (toggle.isOn)
        {
            switch (toggle.name)
            {
                case "ToggleUpgrade":
                    if (!isPanelUpgradeActiveStart && isPanelShopActiveStart)
                    {
                        InitPanelUpgrade();
                    }
                    break;
                case "ToggleSurvivalMode":
                    break;
                case "ToggleShop":
                    if (!isPanelShopActiveStart && isPanelUpgradeActiveStart)
                    {
                        StartCoroutine("InitPanelShop", "none");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the Start flag before the slide begins so other handlers see the panel as opening at
    /// once. ShowItemEquip fills the slots, detail view and stats in the same frame while the
    /// columns are still moving.
    /// </summary>
    private void InitPanelUpgrade()
    {
        isPanelUpgradeActiveStart = true;
        PanelUpgrade.gameObject.SetActive(true);
        StartCoroutine("RunAnimInitPanelUpgrade");
        ShowItemEquip();
    }

    /// <summary>
    /// Slides the three columns in over fixed-update steps with a small overshoot. The first loop
    /// runs 25 steps of 24 units (600): left moves 600 right, right moves 600 left, and centre
    /// drops 750 (25 × 30). Those totals match ClosePanelUprade's off-screen positions: -960 + 600
    /// = -360, 997 - 600 = 397 and 715 - 750 = -35.
    /// </summary>
    IEnumerator RunAnimInitPanelUpgrade()
    {
        heroDisplay.GetComponent<RectTransform>().anchoredPosition = new Vector2(-444, -120);
        RectTransform Left = PanelUpgrade.GetChild(0).GetComponent<RectTransform>();
        RectTransform center = PanelUpgrade.GetChild(1).GetComponent<RectTransform>();
        RectTransform right = PanelUpgrade.GetChild(2).GetComponent<RectTransform>();

        Vector3 leftPositionOri = new Vector3(-360f, -1.5f, 0f);
        Vector3 rightPositionOri = new Vector3(397f, 10f, 0);
        Vector3 centerPositionOri = new Vector3(39, -35, 0);
        int distance = 0;
        do
        {
            Left.localPosition += new Vector3(24f, 0, 0);
            right.localPosition -= new Vector3(24f, 0, 0);
            center.localPosition -= new Vector3(0, 30, 0);
            distance += 24;
            yield return new WaitForFixedUpdate();
        }
        while (distance < 600);
        yield return new WaitForFixedUpdate();
        // Bounce: the side columns move apart by 5+4+3+2+1 = 15 units, then back by the same 15,
        // so they end where the slide stopped.
        int speed = 5;
        do
        {
            Left.localPosition -= new Vector3((float)speed, 0, 0);
            right.localPosition += new Vector3((float)speed, 0, 0);
            speed--;
            yield return new WaitForFixedUpdate();
        } while (speed > 0);
        yield return new WaitForFixedUpdate();

        speed = 5;
        do
        {
            Left.localPosition += new Vector3((float)speed, 0, 0);
            right.localPosition -= new Vector3((float)speed, 0, 0);
            speed--;
            yield return new WaitForFixedUpdate();
        } while (speed > 0);

        // Snaps to fixed rest positions so float drift from the step loops cannot build up over
        // repeated opens. The hero is shown again only now.
        Left.localPosition = leftPositionOri;
        right.localPosition = rightPositionOri;
        center.localPosition = centerPositionOri;
        isPanelUpgradeActiveDone = true;
        heroDisplay.SetActive(true);
    }

    /// <summary>
    /// Sets the Start flag at once and plays the click sound. Closing other panels and the sliding
    /// itself are left to RunAnimInitPanelSurvival.
    /// </summary>
    private void InitPanelSurvival()
    {
        isPanelSurvivalActiveStart = true;
        SoundManager.Instance.PlayAudio(Sound.button);
        StartCoroutine("RunAnimInitPanelSurvival");
    }

    /// <summary>
    /// Closes an open shop and then an open upgrade panel. Each close is awaited, because Unity
    /// runs a yielded IEnumerator as a nested coroutine and resumes only after it ends.
    /// </summary>
    IEnumerator RunAnimInitPanelSurvival()
    {
        if (isPanelShopActiveStart)
        {
            yield return (ClosePanelShop());
        }
        if (isPanelUpgradeActiveStart)
        {
            yield return (ClosePanelUprade());
        }

        panelSurvival.gameObject.SetActive(true);
        RectTransform reward = panelSurvival.GetChild(0).GetComponent<RectTransform>();
        RectTransform buffItem = panelSurvival.GetChild(1).GetComponent<RectTransform>();
        RectTransform pickLevel = panelSurvival.GetChild(2).GetComponent<RectTransform>();

        Vector3 rewardPositionOri = new Vector3(313f, 72.5f, 0f);
        Vector3 buffItemPositionOri = new Vector3(-364f, 78.5f, 0f);
        Vector3 levelPositionOri = new Vector3(0, 86, 0);
        int distance = 0;
        // Slides in over 10 steps (distance counts 10 per step up to 100): reward moves 626 right,
        // the buff items 728 left and the level picker 400 down.
        do
        {
            reward.localPosition += new Vector3(62.60f, 0, 0);
            buffItem.localPosition -= new Vector3(72.80f, 0, 0);
            pickLevel.localPosition -= new Vector3(0, 40, 0);
            distance += 10;
            yield return new WaitForFixedUpdate();
        }
        while (distance < 100);

        // Overshoot and settle: 5 steps back (6.26 × 5 = 31.3, 7.28 × 5 = 36.4, 4 × 5 = 20), then
        // 5 steps forward by the same amounts, so the net moves stay 626, 728 and 400.
        do
        {
            reward.localPosition -= new Vector3(6.26f, 0, 0);
            buffItem.localPosition += new Vector3(7.28f, 0, 0);
            pickLevel.localPosition += new Vector3(0, 4, 0);
            distance += 1;
            yield return new WaitForFixedUpdate();
        }
        while (distance < 105);

        do
        {
            reward.localPosition += new Vector3(6.26f, 0, 0);
            buffItem.localPosition -= new Vector3(7.28f, 0, 0);
            pickLevel.localPosition -= new Vector3(0, 4, 0);
            distance += 1;
            yield return new WaitForFixedUpdate();
        }
        while (distance < 110);
        yield return null;

        isPanelSurvivalActiveDone = true;

    }

    /// <summary>
    /// Hides the play section and clears the mission's chosen support items before sliding. It then
    /// runs the 10-step slide in reverse, which puts the three parts back where the opening
    /// started.
    /// </summary>
    IEnumerator ClosePanelSurvival()
    {
        panelSurvival.GetChild(3).gameObject.SetActive(false);
        Data.missionSelected.itemSupports.Clear();

        RectTransform reward = panelSurvival.GetChild(0).GetComponent<RectTransform>();
        RectTransform buffItem = panelSurvival.GetChild(1).GetComponent<RectTransform>();
        RectTransform pickLevel = panelSurvival.GetChild(2).GetComponent<RectTransform>();

        Vector3 rewardPositionOri = new Vector3(313f, 72.5f, 0f);
        Vector3 buffItemPositionOri = new Vector3(-364f, 78.5f, 0f);
        Vector3 levelPositionOri = new Vector3(0, 86, 0);
        int distance = 0;
        do
        {
            reward.localPosition -= new Vector3(62.60f, 0, 0);
            buffItem.localPosition += new Vector3(72.80f, 0, 0);
            pickLevel.localPosition += new Vector3(0, 40, 0);
            distance += 10;
            yield return new WaitForFixedUpdate();
        }
        while (distance < 100);

        // The flags clear only after the slide-out, so an InitPanelShop waiting on this coroutine
        // sees survival closed before it shows the shop.
        isPanelSurvivalActiveStart = false;
        isPanelSurvivalActiveDone = false;
        panelSurvival.gameObject.SetActive(false);
        panelMenu.gameObject.SetActive(true);
        heroDisplay.SetActive(true);
        yield return (true);

    }

    /// <summary>
    /// Binds the support-item buttons to Data.list_itemsupports by position. The i-th child takes
    /// the i-th item's id as its name, an icon loaded from Resources by that id, and the item's
    /// cost as text. The list needs at least as many entries as there are children. Naming children
    /// by id is what lets ToggleItemSupport find the item again from toggle.name.
    /// </summary>
    public void LoadDataSurvival()
    {
        panelSurvival.GetChild(3).gameObject.SetActive(false);
        var child = panelSurvival.GetChild(1).GetChild(0);
        var itemSupports = Data.list_itemsupports;
        int i = 0;
        foreach (Transform child1 in child)
        {
            var itemSupport = itemSupports[i];
            child1.name = itemSupport.id;
            child1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/icon/itemsupport/" + itemSupport.id);
            child1.GetChild(0).GetComponent<Text>().text = itemSupport.cost.ToString();
            i++;
        }
    }

    /// <summary>
    /// Adds or removes the support item whose id equals the toggle's name in the mission's list,
    /// and shows or hides the toggle's child 2 to match.
    /// </summary>
    public void ToggleItemSupport(Toggle toggle)
    {
        var colider2D = toggle.gameObject.transform.GetChild(2).gameObject;
        if (toggle.isOn)
        {
            SoundManager.Instance.PlayAudio(Sound.button);
            // Each pick adds a flat 3 to diamondSp, whatever cost the item lists.
            Data.missionSelected.itemSupports.Add(Data.list_itemsupports.Find(x => x.id == toggle.name));
            colider2D.SetActive(true);
            diamondSp += 3;
        }
        else
        {
            Data.missionSelected.itemSupports.Remove(Data.list_itemsupports.Find(x => x.id == toggle.name));
            toggle.gameObject.transform.GetChild(2).gameObject.SetActive(false);
            colider2D.SetActive(false);
            diamondSp -= 3;
        }
    }

    /// <summary>
    /// Remembers the chosen map and reveals panelSurvival child 3. Switching a toggle off keeps the
    /// last map chosen.
    /// </summary>
    public void ToggleMap(Toggle toggle)
    {
        if (toggle.isOn)
        {
            SoundManager.Instance.PlayAudio(Sound.button);
            mapName = toggle.name;
            panelSurvival.GetChild(3).gameObject.SetActive(true);
            Debug.Log(toggle.name);
        }
    }

    /// <summary>
    /// Stores the reward choice on Manager by toggle name. Start empties it, and PlaySurvival does
    /// not start a run while it is empty.
    /// </summary>
    public void ToggleReward(Toggle toggle)
    {
        if (toggle.isOn)
        {
            SoundManager.Instance.PlayAudio(Sound.button);
            Manager.Instance.reward = toggle.name;
            Debug.Log(toggle.name);
        }
    }

    /// <summary>
    /// Checks only the reward. The map is passed as stored, together with the support charge in
    /// diamondSp.
    /// </summary>
    public void PlaySurvival()
    {
        if (Manager.Instance.reward == String.Empty)
        {
            Debug.Log("Ban chua chon phan thuong");
            Manager.Instance.OpenPopUp("Notification", "<size=36>Please select reward</size>");
        }
        else
        {
            Manager.Instance.currentMap = mapName;
            Manager.Instance.PlaySurvival(mapName, diamondSp);
        }
    }

    //Below is Event of panel upgrade
    public void ToggleInventory(Toggle toggle)
    {
        // Switching a tab on records it in lastToggleInventory, rebuilds the list for its type and
        // highlights its label; switching it off restores the label's default style. The three
        // label paths differ only in toggle index 0, 1 or 2.
        if (toggle.isOn)
        {
            switch (toggle.name)
            {
                case "ToggleWeapon":
                    SoundManager.Instance.PlayAudio(Sound.select);
                    lastToggleInventory = "weapon";
                    InitInventory("weapon");
                    SetColorText(PanelUpgrade.GetChild(2).GetChild(1).GetChild(0).GetChild(1), 255, 115, 0);
                    break;
                case "ToggleArmor":
                    SoundManager.Instance.PlayAudio(Sound.select);
                    lastToggleInventory = "armor";
                    InitInventory("armor");
                    SetColorText(PanelUpgrade.GetChild(2).GetChild(1).GetChild(1).GetChild(1), 255, 115, 0);
                    break;
                case "ToggleAccesories":
                    SoundManager.Instance.PlayAudio(Sound.select);
                    lastToggleInventory = "accessories";
                    InitInventory("accessories");
                    SetColorText(PanelUpgrade.GetChild(2).GetChild(1).GetChild(2).GetChild(1), 255, 115, 0);
                    break;

            }

        }
        else
        {
            switch (toggle.name)
            {
                case "ToggleWeapon":
                    SetColorDefault(PanelUpgrade.GetChild(2).GetChild(1).GetChild(0).GetChild(1));
                    break;
                case "ToggleArmor":
                    SetColorDefault(PanelUpgrade.GetChild(2).GetChild(1).GetChild(1).GetChild(1));
                    break;
                case "ToggleAccesories":
                    SetColorDefault(PanelUpgrade.GetChild(2).GetChild(1).GetChild(2).GetChild(1));
                    break;
            }
        }
    }

    /// <summary>
    /// Takes channels on a 0–255 scale and keeps the label's alpha: (255, 115, 0) becomes (1,
    /// 0.451, 0). The font grows to 25, against 22 in SetColorDefault.
    /// </summary>
    private void SetColorText(Transform obj, float r, float g, float b)
    {
        Color color = obj.GetComponent<Text>().color;
        color.r = r / 255f;
        color.g = g / 255f;
        color.b = b / 255f;
        obj.GetComponent<Text>().color = color;
        obj.GetComponent<Text>().fontSize = 25;
    }

    private void SetColorDefault(Transform obj)
    {
        obj.GetComponent<Text>().color = Color.black;
        obj.GetComponent<Text>().fontSize = 22;
    }

    /// <summary>
    /// Brings the inventory to the tab for an item type after an equip, unequip or upgrade. Boot,
    /// gem, glove and ring all map to "accessories".
    /// </summary>
    void SetToggleInventoryByCode(string type)
    {
        if (type == "boot" || type == "gem" || type == "glove" || type == "ring")
            type = "accessories";

        // If the tab is already on, setting isOn to true again raises no value-changed event on a
        // Unity Toggle, so the list is rebuilt directly. Otherwise turning the toggle on is left
        // to trigger the rebuild through its event.
        if (type == lastToggleInventory)
        {
            InitInventory(type);
        }
        else
        {
            switch (type)
            {
                case "weapon":
                    PanelUpgrade.GetChild(2).GetChild(1).GetChild(0).GetComponent<Toggle>().isOn = true;
                    break;
                case "armor":
                    PanelUpgrade.GetChild(2).GetChild(1).GetChild(1).GetComponent<Toggle>().isOn = true;
                    break;
                default:
                    PanelUpgrade.GetChild(2).GetChild(1).GetChild(2).GetComponent<Toggle>().isOn = true;
                    break;
            }
        }
    }


    /// <summary>
    /// Rebuilds the inventory list from the warehouse. Existing entries are destroyed, then an
    /// itemInventory prefab is made for each warehouse item of the tab's type and filled from that
    /// item's dictionary.
    /// </summary>
    void InitInventory(string type)
    {
        List<Dictionary<string, object>> warehouse = Data.GetWarehouse();
        Transform parentContent = PanelUpgrade.GetChild(2).GetChild(0).GetChild(0).GetChild(0);

        // Destroy takes effect at the end of the frame, so the old entries sit next to the new
        // ones until then.
        foreach (Transform child in parentContent)
        {
            Destroy(child.gameObject);
        }

        if (type == "boot" || type == "gem" || type == "glove" || type == "ring")
            type = "accessories";



        foreach (Dictionary<string, object> item in warehouse)
        {
            // The armor and weapon tabs need an exact type match. The accessories tab takes boot,
            // gem, glove or ring. Any other tab type yields an empty list.
            string t = item["type"].ToString();

            if (type == "armor")
            {
                if (t == type)
                {
                    GameObject gob = Resources.Load<GameObject>("Torvania/prefabs/itemInventory");
                    gob = Instantiate(gob);
                    ItemInventory itemInv = gob.AddComponent<ItemInventory>();
                    itemInv.id = item["id"].ToString();
                    itemInv.itemid = item["itemid"].ToString();
                    // Level is stored as an object and parsed from its string form, so the stored
                    // value must be integer text.
                    itemInv.level = int.Parse(item["level"].ToString());
                    itemInv.type = item["type"].ToString();
                    itemInv.InitItem();
                    // SetParent with false keeps the prefab's local layout rather than its world
                    // position.
                    gob.transform.SetParent(parentContent, false);
                }
            }
            else if (type == "weapon")
            {
                if (t == type)
                {
                    GameObject gob = Resources.Load<GameObject>("Torvania/prefabs/itemInventory");
                    gob = Instantiate(gob);
                    ItemInventory itemInv = gob.AddComponent<ItemInventory>();
                    itemInv.id = item["id"].ToString();
                    Debug.Log(item["id"].ToString());
                    itemInv.itemid = item["itemid"].ToString();
                    itemInv.level = int.Parse(item["level"].ToString());
                    itemInv.type = item["type"].ToString();
                    itemInv.InitItem();
                    gob.transform.SetParent(parentContent, false);
                }
            }
            else if (type == "accessories")
            {
                if (t == "boot" || t == "gem" || t == "glove" || t == "ring")
                {
                    GameObject gob = Resources.Load<GameObject>("Torvania/prefabs/itemInventory");
                    gob = Instantiate(gob);
                    ItemInventory itemInv = gob.AddComponent<ItemInventory>();
                    itemInv.id = item["id"].ToString();
                    itemInv.itemid = item["itemid"].ToString();
                    itemInv.level = int.Parse(item["level"].ToString());
                    itemInv.type = item["type"].ToString();
                    itemInv.InitItem();
                    gob.transform.SetParent(parentContent, false);
                }

            }
        }
    }

    /// <summary>
    /// Fills the centre detail view for item id and rewires its buttons. The item is looked up
    /// first among the selected hero's equipped items, then in the warehouse. The list that holds
    /// it decides the equip button's sprite and action and the list an upgrade saves to. The shared
    /// display below reads item without a null check, so the id has to be in one of the two lists.
    /// </summary>
    public void ShowDetailItem(string id)
    {
        var myEquip = Data.GetDictItemEquip(Data.heroidSelected);
        var item = myEquip.Find(x => x["id"].ToString() == id);
        GameObject buttonEquip = PanelUpgrade.GetChild(1).GetChild(2).gameObject;
        buttonEquip.GetComponent<Button>().onClick.RemoveAllListeners();
        // The upgrade closures capture this variable. It is assigned further down from the shown
        // item, so the gold check compares against the level on display.
        int level = 0;
        if (item != null)
        {
            item = Data.GetDictItemEquip(Data.heroidSelected).Find(x => x["id"].ToString() == id);
            PanelUpgrade.GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/sprites/unequip");
            EffectButtonEquip.action = () =>
            {
                UnEquipItem(id);
            };
            // Upgrade cost is 1000 × 1.2^level, truncated: level 3 costs 1728 gold and level 10
            // costs 6191. The level is read again from a freshly loaded list and raised by one.
            // The cost at the old level is taken off, the list is saved, and the slots and detail
            // view are redrawn.
            EffectButtonUpgrade.action = () =>
            {

                if (int.Parse(Data.GetGeneral()["gold"].ToString()) >= (int)(1000 * Mathf.Pow(1.2f, level)))
                {
                    var listItems = Data.GetDictItemEquip(Data.heroidSelected);
                    item = listItems.Find(x => x["id"].ToString() == id);
                    level = int.Parse(item["level"].ToString());
                    item["level"] = level + 1;

                    var gold = (int)(1000 * Mathf.Pow(1.2f, level));
                    Data.SaveGeneral(-gold, 0, 0);
                    Data.SetDicItemEquip(Data.heroidSelected, listItems);
                    ShowItemEquip();
                    ShowDetailItem(id);
                }
                else
                {
                    Manager.Instance.OpenPopUp("Notification", "Not enough gold");
                }
            };
        }
        else
        {
            item = Data.GetWarehouse().Find(x => x["id"].ToString() == id);
            if (item != null)
            {
                // Only weapons and armor carry an owning hero, taken from their definition list.
                // Other types stay "none" and any hero may equip them.
                string hero = "none";
                if (item["type"].ToString() == "armor")
                {
                    hero = (Data.armors.Find(x => x.itemid == item["itemid"].ToString()).hero);
                }
                else if (item["type"].ToString() == "weapon")
                {
                    hero = (Data.weapons.Find(x => x.itemid == item["itemid"].ToString()).hero);
                }
                Debug.Log(item["itemid"]);
                // An item owned by another hero gets the unequip sprite and an empty action, so
                // its equip button does nothing.
                if (hero == "none" || hero == Data.heroidSelected)
                {
                    PanelUpgrade.GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/sprites/equip");
                    EffectButtonEquip.action = () =>
                    {
                        EquipItem(id, item["type"].ToString());
                    };

                }
                else
                {
                    PanelUpgrade.GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/sprites/unequip");
                    EffectButtonEquip.action = () =>
                    {
                    };
                }

                // Uses the same cost rule as equipped items, but the level is saved to the
                // warehouse. The inventory is then brought to the item's tab so its entry shows
                // the new level.
                EffectButtonUpgrade.action = () =>
                {
                    if (int.Parse(Data.GetGeneral()["gold"].ToString()) >= (int)(1000 * Mathf.Pow(1.2f, level)))
                    {
                        var listItems = Data.GetWarehouse();
                        item = listItems.Find(x => x["id"].ToString() == id);
                        level = int.Parse(item["level"].ToString());
                        item["level"] = level + 1;

                        var gold = (int)(1000 * Mathf.Pow(1.2f, level));
                        Data.SaveGeneral(-gold, 0, 0);
                        Data.SetWarehouse(listItems);
                        ShowItemEquip();
                        ShowDetailItem(id);
                        Debug.Log(item["type"].ToString());
                        SetToggleInventoryByCode(item["type"].ToString());
                    }
                    else
                    {
                        Manager.Instance.OpenPopUp("Notification", "Not enough gold");
                    }
                };
            }
        }
        // Shared display: the icon comes from Torvania/item/<type>/<itemid>, then the level badge,
        // the upgrade price and a level bar out of 30. Level 12 shows "12/30" and fills 0.4.
        string itemid = item["itemid"].ToString();

        string type = item["type"].ToString();
        level = int.Parse(item["level"].ToString());

        PanelUpgrade.GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/" + type + "/" + itemid);

        GetLevelItem(level);

        buttonEquip.GetComponentInChildren<Text>().text = ((int)(1000 * Mathf.Pow(1.2f, level))).ToString();
        PanelUpgrade.GetChild(1).GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = level + "/30";
        PanelUpgrade.GetChild(1).GetChild(0).GetChild(4).GetComponent<Image>().fillAmount = ((float)level / 30f);

        // The stat line is base + (level - 1) × per-level gain, followed by the gain in green.
        // Armor with def 5 and defplus 2 at level 4 reads "11 +2". Weapons and gloves show attack,
        // armor shows defence, and rings and boots show hp. A type missing from its definition
        // list is logged and leaves the previous text.
        switch (type)
        {
            case "weapon":
                var temp = Data.weapons.Find(x => x.itemid == itemid);
                if (temp == null)
                {
                    Debug.Log("not exists!");
                    break;
                }

                PanelUpgrade.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = temp.itemname;
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = (temp.atk + ((level - 1) * temp.atkplus)) + " <color=#A2FF00FF>+" + temp.atkplus + "</color>";
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(3).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconinfo/atk");
                // Only weapons and armor check the owner. For another hero's item the equip button
                // is hidden and child 4 names the owning hero.
                if (temp.hero != Data.heroidSelected)
                {
                    PanelUpgrade.GetChild(1).GetChild(1).gameObject.SetActive(false);
                    PanelUpgrade.GetChild(1).GetChild(4).GetComponent<Text>().text = "<size=23>This item only for</size>\n" + temp.hero;
                    PanelUpgrade.GetChild(1).GetChild(4).gameObject.SetActive(true);
                }
                else
                {
                    PanelUpgrade.GetChild(1).GetChild(1).gameObject.SetActive(true);
                    PanelUpgrade.GetChild(1).GetChild(2).gameObject.SetActive(true);
                    PanelUpgrade.GetChild(1).GetChild(4).gameObject.SetActive(false);
                }
                break;
            case "armor":
                var temp1 = Data.armors.Find(x => x.itemid == itemid);
                if (temp1 == null)
                {
                    Debug.Log("not exists!");
                    break;
                }

                PanelUpgrade.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = temp1.itemname;
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = (temp1.def + ((level - 1) * temp1.defplus)) + " <color=#A2FF00FF>+" + temp1.defplus + "</color>";
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(3).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconinfo/def");
                if (temp1.hero != Data.heroidSelected)
                {
                    PanelUpgrade.GetChild(1).GetChild(1).gameObject.SetActive(false);
                    PanelUpgrade.GetChild(1).GetChild(2).gameObject.SetActive(false);
                    PanelUpgrade.GetChild(1).GetChild(3).gameObject.SetActive(false);
                    PanelUpgrade.GetChild(1).GetChild(4).GetComponent<Text>().text = "<size=23>This item only for</size>\n" + temp1.hero;
                    PanelUpgrade.GetChild(1).GetChild(4).gameObject.SetActive(true);
                }
                else
                {
                    PanelUpgrade.GetChild(1).GetChild(1).gameObject.SetActive(true);
                    PanelUpgrade.GetChild(1).GetChild(2).gameObject.SetActive(true);
                    PanelUpgrade.GetChild(1).GetChild(4).gameObject.SetActive(false);
                }

                break;
            case "ring":
                var temp2 = Data.rings.Find(x => x.itemid == itemid);
                if (temp2 == null)
                {
                    Debug.Log("not exists!");
                    break;
                }

                PanelUpgrade.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = temp2.itemname;
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = (temp2.hp + ((level - 1) * temp2.hpplus)) + " <color=#A2FF00FF>+" + temp2.hpplus + "</color>";
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(3).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconinfo/hp");
                PanelUpgrade.GetChild(1).GetChild(1).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(2).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(3).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(4).gameObject.SetActive(false);
                break;
            case "boot":
                var temp3 = Data.boots.Find(x => x.itemid == itemid);
                if (temp3 == null)
                {
                    Debug.Log("not exists!");
                    break;
                }

                PanelUpgrade.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = temp3.itemname;
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = (temp3.hp + ((level - 1) * temp3.hpplus)) + " <color=#A2FF00FF>+" + temp3.hpplus + "</color>";
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(3).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconinfo/hp");
                PanelUpgrade.GetChild(1).GetChild(1).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(2).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(3).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(4).gameObject.SetActive(false);
                break;

            case "glove":
                var temp4 = Data.gloves.Find(x => x.itemid == itemid);
                if (temp4 == null)
                {
                    Debug.Log("not exists!");
                    break;
                }

                PanelUpgrade.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = temp4.itemname;
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = (temp4.atk + ((level - 1) * temp4.atkplus)) + " <color=#A2FF00FF>+" + temp4.atkplus + "</color>";
                PanelUpgrade.GetChild(1).GetChild(0).GetChild(3).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconinfo/atk");
                PanelUpgrade.GetChild(1).GetChild(1).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(2).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(3).gameObject.SetActive(true);
                PanelUpgrade.GetChild(1).GetChild(4).gameObject.SetActive(false);
                break;
        }

        Top.GetChild(0).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["gold"].ToString();
        // Level 30 is the cap: the upgrade button and child 3 are hidden, and below 30 they are
        // shown. This runs after the switch, so it overrides what the switch set for those two.
        if (level == 30)
        {
            PanelUpgrade.GetChild(1).GetChild(2).gameObject.SetActive(false);
            PanelUpgrade.GetChild(1).GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            PanelUpgrade.GetChild(1).GetChild(2).gameObject.SetActive(true);
            PanelUpgrade.GetChild(1).GetChild(3).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Redraws the left-hand equipment slots from the selected hero's equipped list, then stats and
    /// skeleton through InitIndexHero.
    /// </summary>
    public void ShowItemEquip()
    {
        var myEquip = Data.GetDictItemEquip(Data.heroidSelected);

        int i = 0;
        // Resets the first six slots: slot 0 is named weaponslot, slot 1 armorslot and slots 2–5
        // accesslot, and all are hidden. The break after index 5 leaves any further children
        // untouched.
        foreach (Transform item in PanelUpgrade.GetChild(0).GetChild(0))
        {
            if (i == 0)
                item.name = "weaponslot";
            if (i == 1)
                item.name = "armorslot";
            if (i >= 2)
                item.name = "accesslot";
            item.gameObject.SetActive(false);
            if (i == 5)
                break;
            i++;
        }

        foreach (Dictionary<string, object> item in myEquip)
        {
            string id = item["id"].ToString();
            string type = item["type"].ToString();
            string itemid = item["itemid"].ToString();

            int level = int.Parse(item["level"].ToString());
            // Every equipped item also calls ShowDetailItem, so the detail view ends up on the
            // last item in the list.
            switch (type)
            {
                case "weapon":
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).name = id;
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/" + type + "/" + itemid);
                    ShowLevelWeapon(level);
                    ShowDetailItem(id);

                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ShowItemEquipPicked(id);
                    });
                    break;
                case "armor":
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).name = id;
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/" + type + "/" + itemid);
                    ShowLevelArmor(level);
                    ShowDetailItem(id);
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                    PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ShowItemEquipPicked(id);
                    });
                    break;
                // Accessories go into the first slot still named accesslot. Renaming that slot to
                // the item id marks it used, so up to four accessories fill slots 2–5 in list
                // order. Their icons load from Torvania/icon/ rather than Torvania/item/.
                default:
                    foreach (Transform Child in PanelUpgrade.GetChild(0).GetChild(0))
                    {
                        if (Child.name == "accesslot")
                        {
                            Child.gameObject.SetActive(true);
                            Child.name = id;
                            Child.GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/icon/" + type + "/" + itemid);
                            ShowDetailItem(id);

                            Child.GetComponent<Button>().onClick.RemoveAllListeners();
                            Child.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                ShowItemEquipPicked(id);
                            });
                            break;
                        }
                    }
                    break;
            }
        }
        InitIndexHero();
    }

    /// <summary>
    /// Moves a warehouse item onto the selected hero and saves both the equipped list and the
    /// warehouse.
    /// </summary>
    void EquipItem(string id, string type)
    {
        var myEquip = Data.GetDictItemEquip(Data.heroidSelected);
        var itemSelected = Data.GetWarehouse().Find(x => x["id"].ToString() == id);

        // Accessories share four slots. With fewer than four equipped, the item is added. With
        // four, the fourth accessory in equipped-list order goes back to the warehouse and the new
        // one takes its place.
        if (type == "boot" || type == "ring" || type == "glove" || type == "gem")
        {
            List<Dictionary<string, object>> accessories = new List<Dictionary<string, object>>();
            foreach (var item in myEquip)
            {
                string t = item["type"].ToString();
                if (t == "boot" || t == "ring" || t == "glove" || t == "gem")
                {
                    accessories.Add(item);
                }
            }
            if (accessories.Count < 4)
            {
                var dic = Data.GetDictItemEquip(Data.heroidSelected);
                dic.Add(itemSelected);
                Data.SetDicItemEquip(Data.heroidSelected, dic);

                var warehouse = Data.GetWarehouse();
                warehouse.Remove(itemSelected);
                Data.SetWarehouse(warehouse);
            }
            else
            {
                var itemTemp = accessories[3];
                var dic = Data.GetDictItemEquip(Data.heroidSelected);

                dic.Remove(itemTemp);
                dic.Add(itemSelected);
                Data.SetDicItemEquip(Data.heroidSelected, dic);

                var warehouse = Data.GetWarehouse();
                warehouse.Add(itemTemp);
                warehouse.Remove(itemSelected);
                Data.SetWarehouse(warehouse);
            }
        }
        else
        {
            // Weapon and armor hold one item each, so an item of the same type already equipped is
            // swapped back into the warehouse.
            var itemTemp = myEquip.Find(x => x["type"].ToString() == type);
            if (itemTemp == null)
            {
                var dic = Data.GetDictItemEquip(Data.heroidSelected);
                dic.Add(itemSelected);
                Data.SetDicItemEquip(Data.heroidSelected, dic);

                var warehouse = Data.GetWarehouse();
                warehouse.Remove(itemSelected);
                Data.SetWarehouse(warehouse);
            }
            else
            {

                var dic = Data.GetDictItemEquip(Data.heroidSelected);
                dic.Remove(itemTemp);
                dic.Add(itemSelected);
                Data.SetDicItemEquip(Data.heroidSelected, dic);

                var warehouse = Data.GetWarehouse();
                warehouse.Add(itemTemp);
                warehouse.Remove(itemSelected);
                Data.SetWarehouse(warehouse);

            }
        }
        // Slots and stats are redrawn first, then the inventory tab, then the detail view. The
        // detail view now finds the item among the equipped ones and offers unequip.
        ShowItemEquip();
        SetToggleInventoryByCode(type);
        ShowDetailItem(id);
    }

    /// <summary>
    /// Moves an equipped item back to the warehouse and refreshes in the same order as EquipItem.
    /// The detail view then finds the item in the warehouse and offers equip again.
    /// </summary>
    void UnEquipItem(string id)
    {
        Debug.Log("x");
        var myEquip = Data.GetDictItemEquip(Data.heroidSelected);
        var itemSelected = myEquip.Find(x => x["id"].ToString() == id);
        myEquip.Remove(itemSelected);
        Data.SetDicItemEquip(Data.heroidSelected, myEquip);

        var warehouse = Data.GetWarehouse();
        warehouse.Add(itemSelected);
        Data.SetWarehouse(warehouse);

        ShowItemEquip();
        SetToggleInventoryByCode(itemSelected["type"].ToString());
        ShowDetailItem(id);
    }

    /// <summary>
    /// Writes the computed attack, defence, hp and level to the left panel. The exp bar runs out of
    /// level × 500: at level 3 with 600 exp it reads "600/1500" and fills 0.4. It then reapplies
    /// the equipped look to the skeleton.
    /// </summary>
    public void InitIndexHero()
    {
        Transform infoHero = PanelUpgrade.GetChild(0);
        Dictionary<string, object> character = Data.GetDictCharater(Data.heroidSelected);
        heroselected hero = CalculatorIndexHero();
        infoHero.GetChild(1).GetComponent<Text>().text = hero.atk.ToString();
        infoHero.GetChild(2).GetComponent<Text>().text = hero.def.ToString();
        infoHero.GetChild(3).GetComponent<Text>().text = hero.hp.ToString();
        infoHero.GetChild(6).GetChild(2).GetComponent<Text>().text = string.Format("{0}/{1}", hero.exp, hero.level * 500);
        infoHero.GetChild(4).GetComponent<Text>().text = "LEVEL " + hero.level;
        infoHero.GetChild(6).GetChild(0).GetComponent<Image>().fillAmount = (float)hero.exp / ((float)hero.level * 500f);

        SetWeapon(Data.heroidSelected);
    }

    /// <summary>
    /// Adds up every equipped item's stats, each as base + per-level gain × (item level - 1), then
    /// adds the hero's base stats plus per-level gain × (hero level - 1). The result is stored in
    /// Data.heroSelected as well as returned. A weapon with atk 10 and atkplus 2 at level 4 adds 10
    /// + 2 × 3 = 16.
    /// </summary>
    public heroselected CalculatorIndexHero()
    {
        Dictionary<string, object> character = Data.GetDictCharater(Data.heroidSelected);
        hero hero = Data.heros.Find(x => x.id == Data.heroidSelected);
        int level = int.Parse(character["level"].ToString());

        var myEquip = Data.GetDictItemEquip(Data.heroidSelected);
        int hp = 0;
        int atk = 0;
        int def = 0;

        foreach (Dictionary<string, object> item in myEquip)
        {
            string type = item["type"].ToString();
            int level2 = int.Parse(item["level"].ToString());
            level2--;
            string itemid = item["itemid"].ToString();
            // Weapons add atk; armor, rings and boots add hp and def; gloves add hp, def and atk.
            // Gems and other types add nothing here.
            switch (type)
            {
                case "weapon":
                    weapon weaponTemp = Data.weapons.Find(x => x.itemid == itemid);
                    atk += weaponTemp.atk + (weaponTemp.atkplus * level2);
                    break;
                case "armor":
                    armor armorTemp = Data.armors.Find(x => x.itemid == itemid);
                    hp += armorTemp.hp + (armorTemp.hpplus * level2);
                    def += armorTemp.def + (armorTemp.defplus * level2);
                    break;
                case "ring":
                    ring ringTemp = Data.rings.Find(x => x.itemid == itemid);
                    hp += ringTemp.hp + (ringTemp.hpplus * level2);
                    def += ringTemp.def + (ringTemp.defplus * level2);
                    break;
                case "boot":
                    boot bootTemp = Data.boots.Find(x => x.itemid == itemid);
                    hp += bootTemp.hp + (bootTemp.hpplus * level2);
                    def += bootTemp.def + (bootTemp.defplus * level2);
                    break;
                case "glove":
                    glove gloveTemp = Data.gloves.Find(x => x.itemid == itemid);
                    hp += gloveTemp.hp + (gloveTemp.hpplus * level2);
                    def += gloveTemp.def + (gloveTemp.defplus * level2);
                    atk += gloveTemp.atk + (gloveTemp.atkplus * level2);
                    break;
            }
        }
        Data.heroSelected = new heroselected();
        Data.heroSelected.id = hero.id;
        Data.heroSelected.level = level;
        // The hero's per-level gains are cast to int before they are multiplied, so any fraction
        // is dropped.
        Data.heroSelected.hp = (hero.hp + hp + ((int)hero.plushp * (level - 1)));
        Data.heroSelected.atk = (hero.atk + atk + ((int)hero.plusatk * (level - 1)));
        Data.heroSelected.def = (hero.def + def + ((int)hero.plusdef * (level - 1)));
        Data.heroSelected.exp = int.Parse(character["exp"].ToString());
        return Data.heroSelected;
    }
    /// <summary>
    /// Slides the three columns out in 48-unit steps until 600 is passed. That takes 13 steps: 624
    /// units sideways, and the centre rises 780. The columns then snap to the off-screen positions
    /// RunAnimInitPanelUpgrade starts from, both upgrade flags clear, and the menu and hero return.
    /// </summary>
    IEnumerator ClosePanelUprade()
    {
        heroDisplay.SetActive(false);
        heroDisplay.GetComponent<RectTransform>().anchoredPosition = new Vector2(-285, -134);

        RectTransform Left = PanelUpgrade.GetChild(0).GetComponent<RectTransform>();
        RectTransform center = PanelUpgrade.GetChild(1).GetComponent<RectTransform>();
        RectTransform right = PanelUpgrade.GetChild(2).GetComponent<RectTransform>();

        Vector3 leftPositionOri = new Vector3(-960f, -1.5f, 0f);
        Vector3 rightPositionOri = new Vector3(997f, 10f, 0);
        Vector3 centerPositionOri = new Vector3(39, 715, 0);

        int distance = 0;
        do
        {
            Left.localPosition -= new Vector3(48f, 0, 0);
            right.localPosition += new Vector3(48f, 0, 0);
            center.localPosition += new Vector3(0, 60, 0);
            distance += 48;
            yield return new WaitForFixedUpdate();
        }
        while (distance < 600);

        Left.localPosition = leftPositionOri;
        right.localPosition = rightPositionOri;
        center.localPosition = centerPositionOri;
        isPanelUpgradeActiveDone = false;
        isPanelUpgradeActiveStart = false;
        PanelUpgrade.gameObject.SetActive(false);
        panelMenu.gameObject.SetActive(true);
        heroDisplay.SetActive(true);
        yield return (true);
    }



    /// <summary>
    /// Closes upgrade or survival first and waits for each, then shows the shop and picks its
    /// starting tab. "gold" and "energy" select their own toggles; "none" and "diamond" select the
    /// diamond toggle.
    /// </summary>
    IEnumerator InitPanelShop(string type)
    {
        if (isPanelUpgradeActiveStart)
        {
            yield return (ClosePanelUprade());
        }

        if (isPanelSurvivalActiveStart)
        {
            yield return (ClosePanelSurvival());
        }

        panelShop.gameObject.SetActive(true);

        Image bg = panelShop.GetChild(0).GetComponent<Image>();
        RectTransform rootPaper = panelShop.GetChild(1).GetComponent<RectTransform>();
        Image bar = panelShop.GetChild(2).GetComponent<Image>();

        if (type == "none" || type == "diamond")
        {
            panelShop.GetChild(2).GetChild(0).GetChild(1).GetComponent<Toggle>().isOn = true;
        }
        else if (type == "gold")
        {
            panelShop.GetChild(2).GetChild(0).GetChild(0).GetComponent<Toggle>().isOn = true;
        }
        else if (type == "energy")
        {
            panelShop.GetChild(2).GetChild(0).GetChild(2).GetComponent<Toggle>().isOn = true;
        }

        // Both fills grow by an amount that starts at 0 and rises 0.0005 each step, so after n
        // steps they hold 0.0005 × n(n-1)/2. From an empty fill they reach 1 after 64 steps. The
        // paper moves on the same pattern at 0.6174 per step, about 1245 units in all.
        // ClosePanelShop uses the same numbers, so from a full fill it moves the paper back by the
        // same amount.
        float v = 0.1f;
        v = 0;
        float vPaper = 0;
        do
        {
            rootPaper.anchoredPosition += new Vector2(vPaper, 0);
            bar.fillAmount += v;
            bg.fillAmount += v;
            v += 0.0005f;
            vPaper += 0.61740005f;
            yield return new WaitForFixedUpdate();
        }
        while (bar.fillAmount < 1);
        // The fills are set to exactly 1 before the shop is marked done.
        bg.fillAmount = 1;
        bar.fillAmount = 1;
        isPanelShopActiveDone = true;
        yield return (true);
    }

    /// <summary>
    /// Runs the opening in reverse: the fills shrink and the paper slides back with the same
    /// accelerating steps until the bar is empty. Then the menu and hero come back and both shop
    /// flags clear.
    /// </summary>
    IEnumerator ClosePanelShop()
    {
        Debug.Log("close");
        Image bg = panelShop.GetChild(0).GetComponent<Image>();
        RectTransform rootPaper = panelShop.GetChild(1).GetComponent<RectTransform>();
        Image bar = panelShop.GetChild(2).GetComponent<Image>();

        float v = 0f;
        float vPaper = 0f;
        do
        {
            rootPaper.anchoredPosition -= new Vector2(vPaper, 0);
            bar.fillAmount -= v;
            bg.fillAmount -= v;
            v += 0.0005f;
            vPaper += 0.61740005f;
            yield return new WaitForFixedUpdate();
        }
        while (bar.fillAmount > 0f);
        bg.fillAmount = 0;
        bar.fillAmount = 0;
        rootPaper.anchoredPosition += new Vector2(0, 0);

        panelShop.gameObject.SetActive(false);
        panelMenu.gameObject.SetActive(true);
        heroDisplay.SetActive(true);
        isPanelShopActiveDone = false;
        isPanelShopActiveStart = false;
        yield return (true);
    }

    /// <summary>
    /// A tab shows its pack group unless that group is already showing, sets the remove-ads text
    /// for the tab and plays the select sound. The toggle names matched here are ToggleGold,
    /// ToggleDiamon and ToggleEnergy.
    /// </summary>
    public void ToggleShop(Toggle toggle)
    {
        if (toggle.isOn)
        {
            switch (toggle.name)
            {
                case "ToggleGold":
                    if (!isGoldActive)
                    {
                        InitShopGold(true);
                    }
                    anyRemoveAds.SetActive(false);
                    SoundManager.Instance.PlayAudio(Sound.select);
                    break;
                case "ToggleDiamon":
                    if (!isDiamondActive)
                    {
                        InitShopDiamond(true);
                    }
                    if (PlayerPrefs.GetInt("noads") != 1)
                    {
                        anyRemoveAds.SetActive(true);
                    }
                    SoundManager.Instance.PlayAudio(Sound.select);
                    break;
                case "ToggleEnergy":
                    if (!isEnergyActive)
                    {
                        InitShopEnergy(true);
                    }
                    anyRemoveAds.SetActive(false);
                    SoundManager.Instance.PlayAudio(Sound.select);
                    break;
            }
        }
    }

    /// <summary>
    /// Hides whichever other group is showing. It then sets the four diamond packs (shop child 0,
    /// child 1) to isActive and restarts the random pack animation on them. The gold and energy
    /// methods call it with false to hide this group.
    /// </summary>
    private void InitShopDiamond(bool isActive)
    {
        if (isEnergyActive)
        {
            InitShopEnergy(false);
        }
        else if (isGoldActive)
        {
            InitShopGold(false);
        }

        var pack1RT = panelShop.GetChild(0).GetChild(1).GetChild(0).GetComponent<RectTransform>();
        var pack2RT = panelShop.GetChild(0).GetChild(1).GetChild(1).GetComponent<RectTransform>();
        var pack3RT = panelShop.GetChild(0).GetChild(1).GetChild(2).GetComponent<RectTransform>();
        var pack4RT = panelShop.GetChild(0).GetChild(1).GetChild(3).GetComponent<RectTransform>();

        pack1RT.gameObject.SetActive(isActive);
        pack2RT.gameObject.SetActive(isActive);
        pack3RT.gameObject.SetActive(isActive);
        pack4RT.gameObject.SetActive(isActive);
        isDiamondActive = isActive;

        GameObject[] arrGob = new GameObject[4];

        arrGob[0] = pack1RT.gameObject;
        arrGob[1] = pack2RT.gameObject;
        arrGob[2] = pack3RT.gameObject;
        arrGob[3] = pack4RT.gameObject;

        // Stopping by name before starting by name leaves at most one RandomEffectShop chain
        // running. StopCoroutine with a string only stops coroutines that were started with a
        // string.
        StopCoroutine("RandomEffectShop");
        StartCoroutine("RandomEffectShop", arrGob);
    }

    private void InitShopGold(bool isActive)
    {
        if (isEnergyActive)
        {
            InitShopEnergy(false);
        }
        else if (isDiamondActive)
        {
            InitShopDiamond(false);
        }
        // Gold packs sit under shop child 0, child 0; energy packs below sit under child 0, child
        // 2.
        var pack1RT = panelShop.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>();
        var pack2RT = panelShop.GetChild(0).GetChild(0).GetChild(1).GetComponent<RectTransform>();
        var pack3RT = panelShop.GetChild(0).GetChild(0).GetChild(2).GetComponent<RectTransform>();
        var pack4RT = panelShop.GetChild(0).GetChild(0).GetChild(3).GetComponent<RectTransform>();

        pack1RT.gameObject.SetActive(isActive);
        pack2RT.gameObject.SetActive(isActive);
        pack3RT.gameObject.SetActive(isActive);
        pack4RT.gameObject.SetActive(isActive);
        isGoldActive = isActive;

        GameObject[] arrGob = new GameObject[4];

        arrGob[0] = pack1RT.gameObject;
        arrGob[1] = pack2RT.gameObject;
        arrGob[2] = pack3RT.gameObject;
        arrGob[3] = pack4RT.gameObject;

        StopCoroutine("RandomEffectShop");
        StartCoroutine("RandomEffectShop", arrGob);
    }

    private void InitShopEnergy(bool isActive)
    {
        if (isDiamondActive)
        {
            InitShopDiamond(false);
        }
        else if (isGoldActive)
        {
            InitShopGold(false);
        }
        var pack1RT = panelShop.GetChild(0).GetChild(2).GetChild(0).GetComponent<RectTransform>();
        var pack2RT = panelShop.GetChild(0).GetChild(2).GetChild(1).GetComponent<RectTransform>();
        var pack3RT = panelShop.GetChild(0).GetChild(2).GetChild(2).GetComponent<RectTransform>();
        var pack4RT = panelShop.GetChild(0).GetChild(2).GetChild(3).GetComponent<RectTransform>();

        pack1RT.gameObject.SetActive(isActive);
        pack2RT.gameObject.SetActive(isActive);
        pack3RT.gameObject.SetActive(isActive);
        pack4RT.gameObject.SetActive(isActive);
        isEnergyActive = isActive;

        GameObject[] arrGob = new GameObject[4];

        arrGob[0] = pack1RT.gameObject;
        arrGob[1] = pack2RT.gameObject;
        arrGob[2] = pack3RT.gameObject;
        arrGob[3] = pack4RT.gameObject;

        StopCoroutine("RandomEffectShop");
        StartCoroutine("RandomEffectShop", arrGob);
    }

    /// <summary>
    /// Waits 3, 4 or 5 whole seconds (integer Random.Range excludes 6), plays "animation" once on a
    /// random pack's SkeletonGraphic and waits for it to finish. It then sets "animation2" and
    /// starts itself again by name, so the next StopCoroutine by name can end the chain.
    /// </summary>
    IEnumerator RandomEffectShop(GameObject[] arr_gob)
    {
        float time = UnityEngine.Random.Range(3, 6);

        yield return new WaitForSeconds(time);
        SkeletonGraphic skeGrap = arr_gob[UnityEngine.Random.Range(0, arr_gob.Length)].GetComponentInChildren<SkeletonGraphic>();
        TrackEntry current = skeGrap.AnimationState.SetAnimation(0, "animation", false);
        yield return new WaitForSpineAnimationComplete(current);
        skeGrap.AnimationState.SetAnimation(0, "animation2", false);
        StartCoroutine("RandomEffectShop", arr_gob);
    }

    /// <summary>
    /// Starts a purchase of the given product id through IAP and plays the click sound.
    /// </summary>
    public void SetEventButtonBuyDiamond(string productid)
    {
        IAP.Instance.BuyConsumable(productid);
        SoundManager.Instance.PlayAudio(Sound.button);
    }

    public void OpenAllMap()
    {

        Manager.Instance.OpenAllMap();
    }

    public void CloseSetting()
    {
        panelSetting.gameObject.SetActive(false);

    }

    /// <summary>
    /// Shows only the skeleton whose index in this id array matches the selected hero and applies
    /// its equipped look. It also sets left-panel child 7 from Syvaza/Type/&lt;hero id&gt; at
    /// native size. An id not in the array hides all four skeletons.
    /// </summary>
    public void LoadSkin()
    {
        string[] listHeroid = new string[] { "jord", "ruin", "blaze", "kuang" };
        for (int i = 0; i < listHeroid.Length; i++)
        {
            if (listHeroid[i] == Data.heroidSelected)
            {
                listHero[i].SetActive(true);
                SetWeapon(Data.heroidSelected);
                PanelUpgrade.GetChild(0).GetChild(7).GetComponent<Image>().sprite = Resources.Load<Sprite>("Syvaza/Type/" + Data.heroidSelected);
                PanelUpgrade.GetChild(0).GetChild(7).GetComponent<Image>().SetNativeSize();
            }
            else
            {
                listHero[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Puts the equipped weapon's and armor's look on the hero's skeleton by item id. When no
    /// weapon, or no armor, is equipped, that part is reset to its default. Other item types change
    /// nothing here.
    /// </summary>
    private void SetWeapon(string nameHero)
    {
        var myEquip = Data.GetDictItemEquip(nameHero);

        foreach (Dictionary<string, object> item in myEquip)
        {
            string id = item["id"].ToString();
            string type = item["type"].ToString();
            string itemid = item["itemid"].ToString();
            int level = int.Parse(item["level"].ToString());
            switch (type)
            {
                case "weapon":
                    var temp = Data.weapons.Find(x => x.itemid == itemid);
                    SetWeaponHero(nameHero, temp.itemid);
                    break;
                case "armor":
                    var temp1 = Data.armors.Find(x => x.itemid == itemid);
                    SetAmorHero(nameHero, temp1.itemid);
                    break;
            }
        }

        Dictionary<string, object> weaponEq = null;
        weaponEq = myEquip.Find(x => x["type"].ToString() == "weapon");
        if (weaponEq == null)
        {
            SetWeaponHeroNull(Data.heroidSelected);
        }

        Dictionary<string, object> amorEq = null;
        amorEq = myEquip.Find(x => x["type"].ToString() == "armor");
        if (amorEq == null)
        {
            SetAmorHeroNull(Data.heroidSelected);
        }

    }

    /// <summary>
    /// Uses the weapon's itemid as a Spine name. Blaze switches its whole skin, jord and kuang
    /// replace one slot's attachment, and ruin sets both blade slots. The name must exist in that
    /// skeleton's data.
    /// </summary>
    public void SetWeaponHero(string nameHero, string nameWeapon)
    {
        switch (nameHero)
        {
            case "blaze":
                Debug.Log(nameWeapon);
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetSkin(nameWeapon);
                break;
            case "jord":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("axe copy", nameWeapon);
                break;
            case "kuang":
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("spearhead", nameWeapon);
                break;
            case "ruin":
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B blade", nameWeapon);
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("blade", nameWeapon);
                break;
        }

    }
    /// <summary>
    /// Default weapon look per hero, set on the same slots or skin that SetWeaponHero uses.
    /// </summary>
    public void SetWeaponHeroNull(string nameHero)
    {
        switch (nameHero)
        {
            case "blaze":
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("Kiem1");
                break;
            case "jord":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("axe copy", "axe");
                break;
            case "kuang":
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("spearhead", "spearhead");
                break;
            case "ruin":
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B blade", "blade");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("blade", "blade");
                break;
        }
    }

    /// <summary>
    /// For blaze the armor id first goes into the Mark slot, then ArmorBlaze sets the plates. The
    /// other heroes map the id to slot sets in their own Armor methods. Ids not listed there leave
    /// the skeleton as it was.
    /// </summary>
    public void SetAmorHero(string nameHero, string nameAmor)
    {
        switch (nameHero)
        {
            case "blaze":
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Mark", nameAmor);
                ArmorBlaze(nameAmor);
                break;
            case "jord":
                ArmorJord(nameAmor);
                break;
            case "kuang":
                ArmorKuang(nameAmor);
                break;
            case "ruin":
                ArmorRuin(nameAmor);
                break;
        }
    }

    /// <summary>
    /// Each armor id sets Body, Belt, dagg, neck and B belt to a fixed attachment set.
    /// </summary>
    private void ArmorRuin(string nameAmor)
    {
        switch (nameAmor)
        {
            case "Belt":
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt");

                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg", "dagg2");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck", "neckoff");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt");
                break;
            case "Belt01":
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body2");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg", "dagg");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck", "neckoff");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt");
                break;
            case "Belt1":

                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body2");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt1");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg", "dagg");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck", "neck");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt2");
                break;
            case "Belt12":
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body2");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt2");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg", "dagg2");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck", "neck");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt2");
                break;
            case "Belt2":
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body3");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt2");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg", "dagg");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck", "neck");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt2");

                break;
            case "Belt22":

                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body3");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt2");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg", "dagg");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck", "neckoff");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt3");

                break;
        }
    }

    /// <summary>
    /// Each shield id selects one of three skins, then sets body, horn, pauldron and fur copy. The
    /// same skin appears with different horn picks across ids.
    /// </summary>
    private void ArmorJord(string nameAmor)
    {
        switch (nameAmor)
        {

            case "shield1":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("shield1");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("body", "body1");

                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("horn", "horn2");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("pauldron", "0");

                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("fur copy", "fur copy");
                break;
            case "shield12":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("shield1");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("body", "body1");

                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("horn", "horn");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("pauldron", "0");

                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("fur copy", "fur copy");
                break;

            case "shield2":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("shield2");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("body", "body3");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("horn", "horn");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("pauldron", "pauldron");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("fur copy", "fur copy");
                break;
            case "shield22":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("shield2");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("body", "body3");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("horn", "horn");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("pauldron", "pauldron");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("fur copy", "fur copy");
                break;
            case "shield3":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("shield3");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("body", "body2");

                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("horn", "horn2");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("pauldron", "pauldron");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("fur copy", "0");
                break;
            case "shield31":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("shield3");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("body", "body2");

                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("horn", "horn");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("pauldron", "pauldron");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("fur copy", "0");
                break;
        }
    }

    /// <summary>
    /// Mark3, Mark2 and Mark4 pick arm and lower plate attachment pairs. For other ids only the
    /// Mark slot set in SetAmorHero changes.
    /// </summary>
    private void ArmorBlaze(string nameAmor)
    {
        switch (nameAmor)
        {
            case "Mark3":
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArm", "PlateArm");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArmB", "PlateArmB");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Platedown", "Platedown");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlatedownB", "PlatedownB");
                break;
            case "Mark2":
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArm", "PlateArm2");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArmB", "PlateArmB2");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Platedown", "Platedown");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlatedownB", "PlatedownB");
                break;
            case "Mark4":
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArm", "PlateArm2");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArmB", "PlateArmB2");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Platedown", "Platedown2");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlatedownB", "PlatedownB2");
                break;
        }
    }

    /// <summary>
    /// Each mantle id sets head, cape and chest to a matching attachment trio.
    /// </summary>
    private void ArmorKuang(string nameAmor)
    {
        switch (nameAmor)
        {
            case "mantleleather":
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("head", "head");
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("cape", "cape");
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("chest", "chest");
                break;
            case "mantlemagic":
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("head", "head2");
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("cape", "cape2");
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("chest", "chest1");
                break;
            case "mantleangle":
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("head", "head3");
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("cape", "cape3");
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("chest", "chest2");
                break;


        }
    }

    /// <summary>
    /// Default armor look: blaze goes back to Mark3 and its plates, jord to skin shield1 with body
    /// "body", kuang to the first head, cape and chest set, and ruin to base Body and Belt.
    /// </summary>
    public void SetAmorHeroNull(string nameHero)
    {
        switch (nameHero)
        {
            case "blaze":
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Mark", "Mark3");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArm", "PlateArm");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArmB", "PlateArmB");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Platedown", "Platedown");
                listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlatedownB", "PlatedownB");
                break;
            case "jord":
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("shield1");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("body", "body");

                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("horn", "horn2");
                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("pauldron", "0");

                listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("fur copy", "fur copy");
                break;
            case "kuang":
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("head", "head");
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("cape", "cape");
                listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("chest", "chest");
                break;
            case "ruin":

                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg", "daggoff");
                listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck", "neckoff");
                break;
        }
    }

    /// <summary>
    /// Resets one part of the hero's look by type; types other than weapon and armor do nothing.
    /// </summary>
    public void WeaponDefault(string nameHero, string type)
    {
        switch (type)
        {
            case "weapon":
                SetWeaponHeroNull(nameHero);
                break;
            case "armor":
                SetAmorHeroNull(nameHero);
                break;
        }
    }

    /// <summary>
    /// Opens challenge maps from campaign progress. The last entry of the hero's normal-difficulty
    /// completions names a map, and map2 to map5 hide the marker on the first 1 to 4 challenge
    /// entries, so map3 opens 2. Any other map name opens none. The list must hold at least one
    /// entry.
    /// </summary>
    public void OpenMapChallenge()
    {
        List<Dictionary<string, object>> list_difficult_mission_complete = Data.GetDifficultMissionComplete(Data.heroidSelected, "normal");
        var map = list_difficult_mission_complete[list_difficult_mission_complete.Count - 1]["map"].ToString();
        switch (map)
        {
            case "map2":
                CountMapChall(1);
                break;
            case "map3":
                CountMapChall(2);
                break;
            case "map4":
                CountMapChall(3);
                break;
            case "map5":
                CountMapChall(4);
                break;
            default:
                break;
        }
        Debug.Log("Done open challenge" + map);
    }

    /// <summary>
    /// Hides child 1 on the first value entries of listMapChallenge, which must have at least that
    /// many.
    /// </summary>
    private void CountMapChall(int value)
    {
        for (int i = 0; i < value; i++)
        {
            listMapChallenge[i].transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shown for challenge maps not yet opened; it only opens a notification popup.
    /// </summary>
    public void LockMapChallenge()
    {
        Manager.Instance.OpenPopUp("Notification", "<size=33>Beating this world in campaign\nmode to unlock</size>");
    }

    /// <summary>
    /// Sets the detail view's level badge by band: below 5 hidden, 5–14 the "10" sprite, 15–24 the
    /// "20" sprite, 25 and up the "30" sprite. ShowLevelWeapon and ShowLevelArmor use the same
    /// bands with sprites from iconlevelleft.
    /// </summary>
    private void GetLevelItem(int level)
    {
        if (level >= 25)
        {
            PanelUpgrade.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelmid/30");
            PanelUpgrade.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().enabled = true;
        }
        else if (level >= 5 && level < 15)
        {
            PanelUpgrade.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelmid/10");
            PanelUpgrade.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().enabled = true;
        }
        else if (level >= 15 && level < 25)
        {
            PanelUpgrade.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelmid/20");
            PanelUpgrade.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().enabled = true;
        }
        else if (level < 5)
        {
            PanelUpgrade.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Same bands as GetLevelItem, applied to child 1 of the weapon slot.
    /// </summary>
    private void ShowLevelWeapon(int level)
    {
        if (level >= 25)
        {
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelleft/30");
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().enabled = true;
        }
        else if (level >= 5 && level < 15)
        {
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelleft/10");
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().enabled = true;
        }
        else if (level >= 15 && level < 25)
        {
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelleft/20");
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().enabled = true;
        }
        else if (level < 5)
        {
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Same bands again, applied to child 1 of the armor slot.
    /// </summary>
    private void ShowLevelArmor(int level)
    {
        if (level >= 25)
        {
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelleft/30");
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().enabled = true;
        }
        else if (level >= 5 && level < 15)
        {
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelleft/10");
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().enabled = true;
        }
        else if (level >= 15 && level < 25)
        {
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/iconlevelleft/20");
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().enabled = true;
        }
        else if (level < 5)
        {
            PanelUpgrade.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Prepares the yes/no panel for a diamond-for-gold trade keyed by diamond amount: 50 gives
    /// 200,000 gold, 100 gives 500,000, 200 gives 1,000,000 and 500 gives 3,000,000. Any other
    /// amount leaves gold at 0. Both buttons' listeners are cleared first so each opening has one
    /// handler per button.
    /// </summary>
    public void ExchangeGold(int id)
    {
        int gold = 0;
        switch (id)
        {
            case 50:
                gold = 200000;
                break;
            case 100:
                gold = 500000;
                break;
            case 200:
                gold = 1000000;
                break;
            case 500:
                gold = 3000000;
                break;
        }
        panelYesNo.GetChild(0).GetChild(0).GetComponent<Text>().text = "Do you want to exchange\n <color=#F81010FF>" + id + "</color> Diamonds for <color=#FFED00FF>" + gold + "</color> Golds?";
        panelYesNo.GetChild(0).GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        panelYesNo.GetChild(0).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
        // Yes applies SaveGeneral(gold, -diamonds, 0), redraws the gold and diamond counts and
        // reports the trade to Manager.Shopping.
        panelYesNo.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Instance.PlayAudio(Sound.button);
            panelYesNo.gameObject.SetActive(false);
            Data.SaveGeneral(gold, -id, 0);
            Top.GetChild(0).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["gold"].ToString();
            Top.GetChild(1).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["diamond"].ToString();
            Manager.Instance.Shopping("Purchase Gold", gold.ToString());
        });
        panelYesNo.GetChild(0).GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Instance.PlayAudio(Sound.button);
            panelYesNo.gameObject.SetActive(false);
        });
        panelYesNo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the confirmation only when the stored diamonds cover the price. An equal count passes,
    /// so 100 diamonds can buy the 100 pack.
    /// </summary>
    public void BuyGold(int id)
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        if (int.Parse(Data.GetGeneral()["diamond"].ToString()) >= id)
        {
            ExchangeGold(id);
        }
        else
        {
            Manager.Instance.OpenPopUp("Notification", "Not enough diamond");
        }
    }

    /// <summary>
    /// Energy trades: 20 diamonds give 40 energy, 100 give 250, 500 give 1200 and 1500 give 5000;
    /// any other amount gives 0. Yes applies SaveGeneral(0, -diamonds, energy) and redraws the
    /// diamond and energy counts.
    /// </summary>
    public void ExchangeEnergy(int id)
    {
        int energy = 0;
        switch (id)
        {
            case 20:
                energy = 40;
                break;
            case 100:
                energy = 250;
                break;
            case 500:
                energy = 1200;
                break;
            case 1500:
                energy = 5000;
                break;
        }
        panelYesNo.GetChild(0).GetChild(0).GetComponent<Text>().text = "Do you want to exchange\n <color=#F81010FF>" + id + "</color> Diamonds for <color=#28FF00FF>" + energy + "</color> Energys?";
        panelYesNo.GetChild(0).GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        panelYesNo.GetChild(0).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
        panelYesNo.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
        {
            panelYesNo.gameObject.SetActive(false);
            Data.SaveGeneral(0, -id, energy);
            Top.GetChild(1).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["diamond"].ToString();
            Top.GetChild(2).GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["energy"].ToString() + "/100";
            Manager.Instance.Shopping("Purchase Energy", energy.ToString());
        });
        panelYesNo.GetChild(0).GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
        {
            panelYesNo.gameObject.SetActive(false);
        });
        panelYesNo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same diamond check as BuyGold, then the energy confirmation.
    /// </summary>
    public void BuyEnergy(int id)
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        if (int.Parse(Data.GetGeneral()["diamond"].ToString()) >= id)
        {
            ExchangeEnergy(id);
        }
        else
        {
            Manager.Instance.OpenPopUp("Notification", "Not enough diamond");
        }
    }

    /// <summary>
    /// Marks the picked equipment slot. The slot whose name equals the id (ShowItemEquip names
    /// filled slots by item id) shows its child 0 border and the others hide theirs. Every
    /// inventory entry's child 1 image is turned off.
    /// </summary>
    private void ShowBoderItemEquip(string itemName)
    {
        var inventory = PanelUpgrade.GetChild(0).GetChild(0);

        foreach (Transform child in inventory)
        {
            if (child.name == itemName)
                child.GetChild(0).GetComponent<Image>().enabled = true;
            else
                child.GetChild(0).GetComponent<Image>().enabled = false;
        }
        var inventoryItem = PanelUpgrade.GetChild(2).GetChild(0).GetChild(0).GetChild(0);
        foreach (Transform child in inventoryItem)
        {
            child.GetChild(1).GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Click handler for filled equipment slots: plays the sound, shows the item's details and
    /// moves the border to its slot.
    /// </summary>
    private void ShowItemEquipPicked(string id)
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        ShowDetailItem(id);
        ShowBoderItemEquip(id);
    }

    /// <summary>
    /// Sets the sound and music icons from the SoundManager flags before showing the settings
    /// panel, so they match state changed elsewhere.
    /// </summary>
    public void Setting_Open()
    {
        if (SoundManager.Instance.soundOff == false)
        {
            panelSetting.GetChild(0).GetChild(0).GetComponent<Image>().sprite = soundON;
        }
        else
        {
            panelSetting.GetChild(0).GetChild(0).GetComponent<Image>().sprite = soundOFF;
        }

        if (SoundManager.Instance.musicOff == false)
        {
            panelSetting.GetChild(0).GetChild(1).GetComponent<Image>().sprite = musicON;
        }
        else
        {
            panelSetting.GetChild(0).GetChild(1).GetComponent<Image>().sprite = musicOFF;
        }

        panelSetting.gameObject.SetActive(true);
        SoundManager.Instance.PlayAudio(Sound.button);
    }
    public void Setting_Close()
    {
        panelSetting.gameObject.SetActive(false);
        SoundManager.Instance.PlayAudio(Sound.button);
    }
    /// <summary>
    /// Flips sound: mutes or unmutes the sound source, updates the flag and icon, and stores
    /// "sound" as 1 for off or 2 for on, saved at once.
    /// </summary>
    public void Setting_SoundButton()
    {
        if (SoundManager.Instance.soundOff == false)
        {
            panelSetting.GetChild(0).GetChild(0).GetComponent<Image>().sprite = soundOFF;
            SoundManager.Instance.audioSound.mute = true;
            SoundManager.Instance.soundOff = true;
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            panelSetting.GetChild(0).GetChild(0).GetComponent<Image>().sprite = soundON;
            SoundManager.Instance.audioSound.mute = false;
            SoundManager.Instance.soundOff = false;
            PlayerPrefs.SetInt("sound", 2);

        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Flips music the same way with the music source, the music flag and the "music" preference: 1
    /// for off, 2 for on.
    /// </summary>
    public void Setting_MusicButton()
    {
        if (SoundManager.Instance.musicOff == false)
        {
            panelSetting.GetChild(0).GetChild(1).GetComponent<Image>().sprite = musicOFF;
            SoundManager.Instance.audioMusic.mute = true;
            SoundManager.Instance.musicOff = true;
            PlayerPrefs.SetInt("music", 1);
        }
        else
        {
            panelSetting.GetChild(0).GetChild(1).GetComponent<Image>().sprite = musicON;
            SoundManager.Instance.audioMusic.mute = false;
            SoundManager.Instance.musicOff = false;
            PlayerPrefs.SetInt("music", 2);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows a fixed move speed per hero in left-panel child 8. A hero id not listed shows empty
    /// text.
    /// </summary>
    private void SetMoveSpeed()
    {
        string moveSpeed = string.Empty;
        switch (Data.heroidSelected)
        {
            case "jord":
                moveSpeed = "300";
                break;
            case "blaze":
                moveSpeed = "310";
                break;
            case "ruin":
                moveSpeed = "320";
                break;
            case "kuang":
                moveSpeed = "330";
                break;

        }
        PanelUpgrade.GetChild(0).GetChild(8).GetComponent<Text>().text = moveSpeed;
    }

    public void HideTextAnyRemoveAds()
    {
        anyRemoveAds.SetActive(false);
    }

    /// <summary>
    /// Scene changes from this screen store the exit time under "totaltimewhenout" right after
    /// asking Manager to load the scene.
    /// </summary>
    public void Campaign_Button()
    {
        Manager.Instance.LoadingScene("ChooseMission");
        DateTimeUtils.instance.PutDateTime(DateTime.Now.AddMinutes(0), "totaltimewhenout");
    }
    public void Challenge_Button()
    {
        Manager.Instance.LoadingScene("ChooseChallenge");
        DateTimeUtils.instance.PutDateTime(DateTime.Now.AddMinutes(0), "totaltimewhenout");
    }

    public void Button_BackChooseHero()
    {
        Manager.Instance.LoadingScene("ChooseHero");
        DateTimeUtils.instance.PutDateTime(DateTime.Now.AddMinutes(0), "totaltimewhenout");
    }

    /// <summary>
    /// The back buttons start the close coroutines by reference, not by name, so StopCoroutine with
    /// a name does not reach them.
    /// </summary>
    public void Button_BackUpgrade()
    {
        StartCoroutine(ClosePanelUprade());
    }

    public void Button_BackShop()
    {
        StartCoroutine(ClosePanelShop());
    }

    public void Button_BackChallenge()
    {
        StartCoroutine(ClosePanelSurvival());
    }

    /// <summary>
    /// Opens a fixed web page through Application.OpenURL.
    /// </summary>
    public void FanpageFB()
    {
        Application.OpenURL("https://fanpage.example/game");
    }

    /// <summary>
    /// Adds 1000 diamonds and 1000 energy. SaveGeneral takes gold, diamond and energy changes in
    /// that order, as the trades above show.
    /// </summary>
    public void AddDiamond()
    {
        Data.SaveGeneral(0, 1000, 1000);
    }

    public void BonusGold()
    {
        AdmodController.Instance.Bonus();

    }
}
