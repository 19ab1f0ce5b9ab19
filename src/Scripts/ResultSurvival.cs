/*
 * Runs the card-pick reward screen shown after a stage. A pick call with a card number does three
 * things: it disables every card button, animates the matching card at once with the shared effect
 * and the other cards two seconds later, and after five seconds switches the stage-clear panel to
 * its Spine animation. FlipCard only turns a card over to frontCard. OpenCard wobbles the card,
 * reveals card3 and then calls GetReward. GetReward rolls gold or an item for the selected hero's
 * id. Every card shows a roll, but only the picked card's reward is passed to Data.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultSurvival : MonoBehaviour {

    /// <summary>
    /// Cards are found by GameObject name: the pick methods compare the name with the number passed
    /// in, so names must be digit strings such as "1". Child 0 of each card is the reward image,
    /// which holds a Text at its own child 0. OpenCard also fades child 1 as an overlay.
    /// </summary>
    public GameObject[] listCard;
    public Sprite frontCard;
    public Text content;
    /// <summary>
    /// A single shared effect object, moved onto whichever card is animated with isEff true.
    /// </summary>
    public GameObject effect;
    /// <summary>
    /// AutoClosePickCard hides child 1 and shows child 0 (a SkeletonGraphic) and then child 2.
    /// </summary>
    public GameObject panelStageClear;
    public GameObject panelGameOver;
    public GameObject white;

    public Sprite card1;
    public Sprite card2;
    public Sprite card3;

    /// <summary>
    /// Drop tables are chosen by the selected hero id in HeroSelectedWeapon and HeroSelectedArmor.
    /// An entry's id is appended to a Resources path to load its sprite.
    /// </summary>
    [SerializeField] List<itemdrop> weaponDropJord;
    [SerializeField] List<itemdrop> armorDropJord;
    [SerializeField] List<itemdrop> weaponDropRuin;
    [SerializeField] List<itemdrop> armorDropRuin;
    [SerializeField] List<itemdrop> weaponDropBlaze;
    [SerializeField] List<itemdrop> armorDropBlaze;

    /// <summary>
    /// This list is what Data.TakeItem receives. Because it is a field, it keeps every picked item
    /// added during this component's life, and the whole list is passed on each pick.
    /// </summary>
    List<itemdrop> ListItemDrop = new List<itemdrop>();

    private void Start() {
    }

    /// <summary>
    /// Flip variant of the pick. For example, value 2 matches the card named "2", which flips
    /// immediately with the effect.
    /// </summary>
    public void PickCard(int value) {
        foreach (var item in listCard) {
            // Disabling every button first stops a second pick while the coroutines run.
            item.GetComponent<Button>().enabled = false;
            if (item.name == value.ToString()) {
                StartCoroutine(FlipCard(item, 0, true));
            }
            else {
                // The other cards wait 2 seconds so the picked card turns first.
                StartCoroutine(FlipCard(item, 2f, false));
            }
        }
        StartCoroutine(AutoClosePickCard());
    }

    /// <summary>
    /// Turns the card about y in two halves: first 0→90°, where the card is edge-on so the sprite
    /// swap is hidden, then 90→180°. Time advances a fixed 0.1 per frame instead of by elapsed
    /// time, so each half lasts only a few frames at any frame rate. At timeStart 0.1 the fraction
    /// is 0.33 and the angle is 30°.
    /// </summary>
    IEnumerator FlipCard(GameObject ga, float waitTime, bool isEff) {
        yield return new WaitForSeconds(waitTime);
        Vector3 fro = Vector3.zero;
        Vector3 to = new Vector3(0, 90f, 0);
        Vector3 to2 = new Vector3(0, 180, 0);
        float timeStart = 0;
        float timeEnd = 0.3f;
        do {
            ga.transform.localEulerAngles = Vector3.Lerp(fro, to, timeStart / timeEnd);
            timeStart += 0.1f;
            yield return new WaitForEndOfFrame();
        } while (timeStart < timeEnd);
        ga.GetComponent<Image>().sprite = frontCard;
        ga.transform.GetChild(0).gameObject.SetActive(true);

        if (isEff) {
            effect.transform.position = ga.transform.position;
            effect.SetActive(true);
        }

        timeStart = 0;
        do {
            ga.transform.localEulerAngles = Vector3.Lerp(to, to2, timeStart / timeEnd);
            timeStart += 0.1f;
            yield return new WaitForEndOfFrame();
        } while (timeStart < timeEnd);
        // The card ends at 0 rather than 180 so the face is shown unmirrored once the turn is
        // over.
        ga.transform.localEulerAngles = fro;
        ga.transform.GetChild(0).GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// This fixed 5-second delay starts together with the card coroutines, so it includes the
    /// 2-second wait of the non-picked cards.
    /// </summary>
    IEnumerator AutoClosePickCard() {
        yield return new WaitForSeconds(5f);
        panelStageClear.transform.GetChild(1).gameObject.SetActive(false);
        panelStageClear.transform.GetChild(0).gameObject.SetActive(true);
        // The wait uses whichever track-0 entry is playing right after child 0 is activated. Only
        // when that entry completes does animation "2" start looping and child 2 appear.
        yield return new WaitForSpineAnimationComplete(panelStageClear.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0));
        panelStageClear.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "2", true);
        panelStageClear.transform.GetChild(2).gameObject.SetActive(true);
    }

    public void InitStageClear() {
        // activeInHierarchy is also false when a parent is inactive. In that case SetActive only
        // sets the panel's own flag.
        if (!panelStageClear.activeInHierarchy) {
            panelStageClear.SetActive(true);
        }
    }

    public void InitGameOver() {
        if (!panelGameOver.activeInHierarchy) {
            panelGameOver.SetActive(true);
        }
    }

    /// <summary>
    /// Reveal variant: the card wobbles on card1, pops to 1.1 scale while overlay child 1 fades in,
    /// optionally bursts the effect, and then shows card3 filled by GetReward.
    /// </summary>
    IEnumerator OpenCard(GameObject ga, float waitTime, bool isEff) {
        yield return new WaitForSeconds(waitTime);
        Vector3 rotaLeft = new Vector3(0, 0, 3f);
        Vector3 rotaMid = Vector3.zero;
        Vector3 rotaRight = new Vector3(0, 0, -3f);
        Vector3 scaDefault = new Vector3(1, 1, 1);
        Vector3 scaFinal = new Vector3(1.1f, 1.1f, 1.1f);
        float timeStart = 0;
        float timeEnd = 0.3f;

        ga.GetComponent<Image>().sprite = card1;
        ga.GetComponent<Image>().SetNativeSize();
        // Four sweeps between +3° and -3° on z make the wobble, and afterwards the angle snaps
        // back to zero.
        do {
            ga.transform.localEulerAngles = Vector3.Lerp(rotaLeft, rotaRight, timeStart / timeEnd);
            timeStart += 0.1f;
            yield return new WaitForEndOfFrame();
        } while (timeStart < timeEnd);

        timeStart = 0;
        do {
            ga.transform.localEulerAngles = Vector3.Lerp(rotaRight, rotaLeft, timeStart / timeEnd);
            timeStart += 0.1f;
            yield return new WaitForEndOfFrame();
        } while (timeStart < timeEnd);

        timeStart = 0;
        do {
            ga.transform.localEulerAngles = Vector3.Lerp(rotaLeft, rotaRight, timeStart / timeEnd);
            timeStart += 0.1f;
            yield return new WaitForEndOfFrame();
        } while (timeStart < timeEnd);

        timeStart = 0;
        do {
            ga.transform.localEulerAngles = Vector3.Lerp(rotaRight, rotaLeft, timeStart / timeEnd);
            timeStart += 0.1f;
            yield return new WaitForEndOfFrame();
        } while (timeStart < timeEnd);
        ga.transform.localEulerAngles = Vector3.zero;

        timeStart = 0;
        // The loop runs until 0.5 while the fraction is taken against 0.3. Lerp clamps t to 1, so
        // at timeStart 0.4 (t≈1.33) the scale stays 1.1 and the overlay alpha stays 1.
        do {
            ga.transform.localScale = Vector3.Lerp(scaDefault, scaFinal, timeStart / timeEnd);
            Color temCor = ga.transform.GetChild(1).GetComponent<Image>().color;
            temCor.a = Mathf.Lerp(0, 1, timeStart / timeEnd);
            ga.transform.GetChild(1).GetComponent<Image>().color = temCor;
            timeStart += 0.1f;
            yield return new WaitForEndOfFrame();
        } while (timeStart < 0.5f);

        ga.transform.GetChild(1).gameObject.SetActive(false);
        timeStart = 0;
        // Steps of 0.01 up to 0.1, measured against timeEnd 0.3, take t only to about 0.33. The
        // burst therefore grows to about 2.7× and fades to about 0.67 alpha. The second loop
        // restarts at 8× and shrinks to about 5.3× before the effect is hidden.
        if (isEff) {
            effect.transform.position = ga.transform.position;
            do {
                effect.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(8, 8, 8), timeStart / timeEnd);
                Color temCor = effect.GetComponent<Image>().color;
                temCor.a = Mathf.Lerp(1, 0, timeStart / timeEnd);
                effect.GetComponent<Image>().color = temCor;
                timeStart += 0.01f;
                yield return new WaitForEndOfFrame();
            } while (timeStart < 0.1f);

            timeStart = 0;
            do {
                effect.transform.localScale = Vector3.Lerp(new Vector3(8, 8, 8), Vector3.zero, timeStart / timeEnd);
                Color temCor = effect.GetComponent<Image>().color;
                temCor.a = Mathf.Lerp(1, 0, timeStart / timeEnd);
                effect.GetComponent<Image>().color = temCor;
                timeStart += 0.01f;
                yield return new WaitForEndOfFrame();
            } while (timeStart < 0.1f);
            effect.SetActive(false);
        }

        // The card3 face is set before GetReward so the reward image sits on it. The 1.1 scale
        // from the pop is kept.
        ga.GetComponent<Image>().sprite = card3;
        ga.GetComponent<Image>().SetNativeSize();
        ga.transform.GetChild(0).gameObject.SetActive(true);
        ga.transform.GetChild(0).GetComponent<Image>().enabled = true;
        ga.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        // A reward is rolled for every card, but only the picked card (isEff true) is saved.
        GetReward(Manager.Instance.reward, ga, isEff);
        ga.transform.localEulerAngles = rotaMid;
    }

    /// <summary>
    /// This variant is the same as PickCard except that it uses the OpenCard animation, so rewards
    /// are filled in.
    /// </summary>
    public void PickCard2(int value) {
        foreach (var item in listCard) {
            item.GetComponent<Button>().enabled = false;
            if (item.name == value.ToString()) {
                StartCoroutine(OpenCard(item, 0, true));
            }
            else {
                StartCoroutine(OpenCard(item, 2f, false));
            }
        }
        StartCoroutine(AutoClosePickCard());
    }

    /// <summary>
    /// Reward strings other than Gold, Weapon and Armor leave the face unchanged. Item cards clear
    /// the child Text, which only the gold card uses to show an amount.
    /// </summary>
    public void GetReward(string reward, GameObject ga, bool picked) {
        switch (reward) {
            case "Gold":
                HeroSelectGold(ga, picked);
                break;
            case "Weapon":
                HeroSelectedWeapon(Data.heroSelected.id, ga, picked);
                ga.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty;
                break;
            case "Armor":
                HeroSelectedArmor(Data.heroSelected.id, ga, picked);
                ga.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty;
                break;
        }
    }

    void HeroSelectGold(GameObject ga, bool picked) {
        ga.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Syvaza/Gameplay/goldcard");
        ga.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        // Random.Range with ints excludes its maximum, so the multiplier is 1–4. A level 3 hero
        // gets 3000, 6000, 9000 or 12000.
        int temp = Data.heroSelected.level * 1000 * UnityEngine.Random.Range(1, 5);
        ga.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = temp.ToString();
        if (picked) {
            // Only the picked card's gold is saved, and the other cards only display their roll.
            Data.SaveGeneral(temp, 0, 0);
        }
    }

    /// <summary>
    /// Each hero id uses its own table, and an id outside these three cases leaves the face as
    /// OpenCard set it. Random.Range(0, Count) gives an index below Count.
    /// </summary>
    void HeroSelectedWeapon(string name, GameObject ga, bool picked) {
        int rand;
        switch (name) {
            case "jord":
                rand = UnityEngine.Random.Range(0, weaponDropJord.Count);
                ga.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/weapon/" + weaponDropJord[rand].id);
                ga.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                if (picked) {
                    // The item is added to the shared list, and then the whole list goes to
                    // Data.TakeItem.
                    ListItemDrop.Add(weaponDropJord[rand]);
                    Data.TakeItem(ListItemDrop);
                }
                break;
            case "blaze":
                rand = UnityEngine.Random.Range(0, weaponDropBlaze.Count);
                ga.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/weapon/" + weaponDropBlaze[rand].id);
                ga.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                if (picked) {
                    ListItemDrop.Add(weaponDropBlaze[rand]);
                    Data.TakeItem(ListItemDrop);
                }
                break;
            case "ruin":
                rand = UnityEngine.Random.Range(0, weaponDropRuin.Count);
                ga.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/weapon/" + weaponDropRuin[rand].id);
                ga.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                if (picked) {
                    ListItemDrop.Add(weaponDropRuin[rand]);
                    Data.TakeItem(ListItemDrop);
                }
                break;
        }
    }

    /// <summary>
    /// This follows HeroSelectedWeapon, but with the armor tables and the armor sprite folder.
    /// </summary>
    void HeroSelectedArmor(string name, GameObject ga, bool picked) {
        int rand;
        switch (name) {
            case "jord":
                rand = UnityEngine.Random.Range(0, armorDropJord.Count);
                ga.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/armor/" + armorDropJord[rand].id);

                ga.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                if (picked) {
                    ListItemDrop.Add(armorDropJord[rand]);
                    Data.TakeItem(ListItemDrop);
                }
                break;
            case "blaze":
                rand = UnityEngine.Random.Range(0, armorDropBlaze.Count);
                ga.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/armor/" + armorDropBlaze[rand].id);

                ga.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                if (picked) {
                    ListItemDrop.Add(armorDropBlaze[rand]);
                    Data.TakeItem(ListItemDrop);
                }
                break;
            case "ruin":
                rand = UnityEngine.Random.Range(0, armorDropRuin.Count);
                ga.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/item/armor/" + armorDropRuin[rand].id);

                ga.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                if (picked) {
                    ListItemDrop.Add(armorDropRuin[rand]);
                    Data.TakeItem(ListItemDrop);
                }
                break;
        }
    }
}
