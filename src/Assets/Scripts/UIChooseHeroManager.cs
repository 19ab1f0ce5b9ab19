/*
 * Runs the hero-selection screen. On Awake it loads four character records from Data, names the
 * Left toggles after them and shows base stats for each record flagged as selected. When a toggle
 * turns on, InitIndexHero adds equipment bonuses through CalculatorIndexHero, which also stores
 * the result in Data.heroSelected. It then shows the matching Spine skeleton dressed in the
 * equipped weapon and armor, and rewires the Next button as next, buy or first-pick confirmation.
 * That choice depends on the "picktuong" PlayerPrefs key and the hero's "unlock" value. listHero
 * and every hero-id array share the order jord, ruin, blaze, kuang, because indices tie them
 * together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UIChooseHeroManager : MonoBehaviour
{
	/// <summary>
	/// Set to the most recently awakened instance so other code can reach this screen.
	/// </summary>
	public static UIChooseHeroManager Instance;
	[SerializeField]
	private Transform Top;
	[SerializeField]
	private Transform Bar;
	[SerializeField]
	private Transform ButtonNext;
	[SerializeField]
	private Transform buttonNoAds;
	[SerializeField]
	private Transform Left;
	[SerializeField]
	private Transform Right;
	/// <summary>
	/// Character records in the same order as the Left toggles. InitButtonSelectHero fills it, and
	/// the first-pick confirm handler walks it to lock or unlock every hero.
	/// </summary>
	private List<Dictionary<string, object>> dict_heros;
	[SerializeField]
	private GameObject[] listHero;
	private bool active = false;
	[SerializeField]
	private Image heroType;
	[SerializeField]
	private GameObject panelQuitGame;
	[SerializeField]
	private GameObject panelBuyHero;
	[SerializeField]
	private GameObject panelChooseHero;
	/// <summary>
	/// nextSprite and buySprite are swapped onto ButtonNext's Image, depending on whether the
	/// selected hero is owned.
	/// </summary>
	[SerializeField]
	private Sprite nextSprite;
	[SerializeField]
	private Sprite buySprite;

	private void Awake()
	{
		Instance = this;
		InitButtonSelectHero();
		// Both popups keep their close button as the third child of their first child. These
		// listeners are added once here and only hide the panel.
		panelBuyHero.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(delegate {
			panelBuyHero.SetActive(false);
		});
		panelChooseHero.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(delegate {
			panelChooseHero.SetActive(false);
		});
	}
	private void Start()
	{
		// Background music starts only when the player has not turned music off.
		if(!SoundManager.Instance.musicOff){
            SoundManager.Instance.PlayBgSound(Sound.mainBg);
        }
		Manager.Instance.LogScreen();
	}
	private void InitButtonNoADS(){
		UnityEngine.Events.UnityAction action;
		Image img = buttonNoAds.GetComponent<Image>();
		if(!IAP.Instance.removeAds)//de hien nut mua remove ads
		{
			action = delegate {
				IAP.Instance.BuyNonConsumable("no_ads_darkrising");
			};
			img.sprite = Resources.Load<Sprite>("Torvania/sprites/nonAds");
			img.SetNativeSize();
			buttonNoAds.GetComponent<EffectClickButton>().action = action;
		}
		else
		{
			if(IAP.Instance.isIphoneX) //de hien nut restorepurchases
			{
				if(PlayerPrefs.GetInt("noads") == 1){
					buttonNoAds.gameObject.SetActive(false);
				}else{
					action = delegate {
						IAP.Instance.RestorePurchases();
					};
					img.sprite = Resources.Load<Sprite>("Torvania/sprites/restore");
					img.SetNativeSize();
					buttonNoAds.GetComponent<EffectClickButton>().action = action;
				}
				
			}
			else
			{
				buttonNoAds.gameObject.SetActive(false);
				PlayerPrefs.SetInt("noads",1);
				PlayerPrefs.Save();
			}
		}
		
	}
	/// <summary>
	/// The order of the Add calls decides which Left child gets which name. This matters because
	/// ToggleSelectHero and InitIndexHero read toggle.gameObject.name as the hero id. If several
	/// records are flagged selected, each is shown in turn and the last one's stats stay on screen.
	/// </summary>
	public void InitButtonSelectHero()
	{			
		dict_heros = new List<Dictionary<string, object>>();

		dict_heros.Add(Data.GetDictCharater("jord"));
		dict_heros.Add(Data.GetDictCharater("ruin"));
		dict_heros.Add(Data.GetDictCharater("blaze"));
		dict_heros.Add(Data.GetDictCharater("kuang"));
		int index = 0;
		foreach (Dictionary<string, object> item in dict_heros)
		{
			// Assumes Left has at least four children, one per record.
			Left.GetChild(index).name = item["charid"].ToString();
			// The flag is parsed from its string form, so it works whether Data stores it as a
			// number or as text.
			if(int.Parse( item["selected"].ToString() ) == 1)
			{
				ShowHeroInformation(item["charid"].ToString());	//hien thong tin
				Left.GetChild(index).GetComponent<Toggle>().isOn = true;
			}
			index++;
		}
	}

	/// <summary>
	/// The toggle's GameObject name is the hero id set in InitButtonSelectHero. Turning a toggle on
	/// plays the select sound and rebuilds the panel. Turning it off only clears that hero's
	/// "selected" flag.
	/// </summary>
	public void ToggleSelectHero(Toggle toggle){
		if(toggle.isOn)
		{
			SoundManager.Instance.PlayAudio(Sound.select);
			InitIndexHero(toggle.gameObject.name);
		}else
		{
			Dictionary<string, object> dic_character ;
			dic_character = Data.GetDictCharater(toggle.gameObject.name);
			dic_character["selected"] = 0;
		}
	}

	/// <summary>
	/// Shows base stats only, without equipment, and marks the hero selected. Example: hp 100,
	/// plushp 10, level 3 gives 100 + 10*(3-1) = 120. The (int) cast applies to the per-level value
	/// before it is multiplied.
	/// </summary>
	public void ShowHeroInformation(string heroid){
		Data.heroidSelected = heroid;
		Dictionary<string, object> dic_character = Data.GetDictCharater(heroid);
		dic_character["selected"] = 1;
		hero hero_ = Data.heros.Find(x=>x.id == heroid);
		int _level = int.Parse( dic_character["level"].ToString() );
		int _hp = hero_.hp +(int) hero_.plushp*(_level-1);
		int _atk = hero_.atk + (int) hero_.plusatk*(_level-1);
		int _def = hero_.def + (int) hero_.plusdef*(_level-1);
		string _exp = dic_character["exp"].ToString();
		//////////////////////////////mission hien tai
		List<Dictionary<string,object>> list_mission_hard = Data.GetDifficultMissionComplete(heroid,"normal");
		// Chooses which completed-mission list to display. It stays on normal unless all 50 normal
		// missions are done and at least one hard mission exists, and moves to legend only when 50
		// hard are done and one legend exists. Example: 50 normal and 0 hard re-fetches normal, so
		// the label shows the last normal mission.
		if(list_mission_hard.Count == 50){//normal
			list_mission_hard = Data.GetDifficultMissionComplete(heroid,"hard");
			if(list_mission_hard.Count == 0){
				list_mission_hard = Data.GetDifficultMissionComplete(heroid,"normal");
			}
			else if(list_mission_hard.Count == 50){//hard
				list_mission_hard = Data.GetDifficultMissionComplete(heroid,"legend");
				if(list_mission_hard.Count == 0){
					list_mission_hard = Data.GetDifficultMissionComplete(heroid,"hard");
				}
			}
		}
		// The last list entry is read, so the chosen list must not be empty. Right's second child
		// is the stat panel: child 1 is the title, 2 exp, 3 def, 4 hp, 5 atk and 8 move speed.
		Right.GetChild(1).GetChild(1).GetComponent<Text>().text = "<color=#219AFFFF>LEVEL " + _level + "</color> \n<color=#C40009FF>" + list_mission_hard[list_mission_hard.Count-1]["map"].ToString() + " - " + list_mission_hard[list_mission_hard.Count-1]["mission"].ToString() + "</color>";
		
		Right.GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = _exp;
		Right.GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>().text = _def.ToString();
		Right.GetChild(1).GetChild(4).GetChild(0).GetComponent<Text>().text = _hp.ToString();
		Right.GetChild(1).GetChild(5).GetChild(0).GetComponent<Text>().text = _atk.ToString();

	}
	/// <summary>
	/// Adds up the bonuses of every equipped item, then adds the hero's base stats and level
	/// growth. It marks the hero selected, stores a new heroselected in Data.heroSelected and
	/// returns that same object. Item types other than the five listed add nothing.
	/// </summary>
	public heroselected CalculatorIndexHero(string heroid){
		Dictionary<string, object> dic_character = Data.GetDictCharater(heroid);
		dic_character["selected"] = 1;
		hero hero_ = Data.heros.Find(x=>x.id == heroid);
		int _level = int.Parse( dic_character["level"].ToString() );
		////////////////////////////////////////////
		List<Dictionary<string, object>> itemEquips = Data.GetDictItemEquip(heroid);

		int _hp = 0;
		int _atk = 0;
		int _def = 0;
		foreach (Dictionary<string, object> itemEquip in itemEquips)
		{
			string type = itemEquip["type"].ToString();
			int level = int.Parse(itemEquip["level"].ToString());
			// An item at level 1 gives only its base values. Example: a weapon with atk 20,
			// atkplus 5 at level 3 adds 20 + 5*2 = 30 attack.
			level -= 1;
			string itemid = itemEquip["itemid"].ToString();
			switch (type) {
				case "weapon":
					weapon weapon_ = Data.weapons.Find(x=>x.itemid == itemid);
					// Find returns null when the itemid is missing from the table, and reading a
					// field of the result then throws, so every equipped id must exist in its
					// table.
					_atk += weapon_.atk + weapon_.atkplus*level;
					break;
				case "armor":
					armor armor_ = Data.armors.Find(x=>x.itemid == itemid);
					_hp += armor_.hp + armor_.hpplus*level;
					_def += armor_.def + armor_.defplus*level;
					break;
				case "ring":
					ring ring_ = Data.rings.Find(x=>x.itemid == itemid);
					_hp += ring_.hp + ring_.hpplus*level;
					_def += ring_.def + ring_.defplus*level;
					break;
				case "boot":
					boot boot_ = Data.boots.Find(x=>x.itemid == itemid);
					_hp += boot_.hp + boot_.hpplus*level;
					_def += boot_.def + boot_.defplus*level;
					break;	
				case "glove":
					glove glove_ = Data.gloves.Find(x=>x.itemid == itemid);
					_hp += glove_.hp + glove_.hpplus*level;
					_def += glove_.def + glove_.defplus*level;
					_atk += glove_.atk + glove_.atkplus*level;
					break;
			}
		}
		Data.heroSelected = new heroselected();
		Data.heroSelected.id = hero_.id;
		Data.heroSelected.level = _level;
		// Example: base hp 100, plushp 10, level 3 and armor giving 40 yields 100 + 40 + 20 = 160.
		Data.heroSelected.hp = hero_.hp + _hp + (int) hero_.plushp*(_level-1);
		Data.heroSelected.atk = hero_.atk + _atk + (int) hero_.plusatk*(_level-1);
		Data.heroSelected.def = hero_.def + _def + (int) hero_.plusdef*(_level-1);
		Data.heroSelected.exp = int.Parse(dic_character["exp"].ToString());
		return Data.heroSelected;
	}

	/// <summary>
	/// Shows the full stats from CalculatorIndexHero, swaps the skeleton, shows the move speed,
	/// then decides what ButtonNext does. Unlike ShowHeroInformation, the mission line always comes
	/// from the normal list and shows only the mission number.
	/// </summary>
	public void InitIndexHero(string heroid){
		Data.heroidSelected = heroid;
		// Captured by the buy handler, so a successful purchase writes unlock = 0 into this hero's
		// record.
		Dictionary<string, object> dic_character = Data.GetDictCharater(heroid);

		heroselected heroselected_ = CalculatorIndexHero(heroid);
		List<Dictionary<string,object>> list_mission_hard = Data.GetDifficultMissionComplete(heroid,"normal");//dac biet
		Right.GetChild(1).GetChild(1).GetComponent<Text>().text = "<color=#219AFFFF>LEVEL " + heroselected_.level + "</color> \n<color=#C40009FF> Mission " + list_mission_hard[list_mission_hard.Count-1]["mission"].ToString() + "</color>";
		
		Right.GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = heroselected_.exp.ToString();
		Right.GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>().text = heroselected_.def.ToString();
		Right.GetChild(1).GetChild(4).GetChild(0).GetComponent<Text>().text = heroselected_.hp.ToString();
		Right.GetChild(1).GetChild(5).GetChild(0).GetComponent<Text>().text = heroselected_.atk.ToString();
		ChangeAnimationHero(heroid);

		SetMoveSpeed(heroid);

		// If the key exists, the first pick has been made. If it is absent, the player has not
		// picked yet and the else branch sets up the first-pick confirmation.
		if(PlayerPrefs.HasKey("picktuong")) // pick tuong xong luu vao 1
		{
			int heroPicked = PlayerPrefs.GetInt("picktuong");
			// A stored 0 is rewritten as 1 without touching ButtonNext. Later selections then find
			// 1 and take the else branch.
			if(heroPicked == 0)
			{
				heroPicked = 1;
			}
			else
			{
				// An "unlock" value of 0 means the hero is owned, so Next simply loads the Upgrade
				// scene.
				if(int.Parse(dic_character["unlock"].ToString()) == 0)//da mo khoa
				{
					ButtonNext.GetChild(0).gameObject.SetActive(false);
					ButtonNext.GetComponent<Image>().sprite = nextSprite;
					ButtonNext.GetComponent<EffectClickButton>().action = delegate {
						Manager.Instance.LoadingScene("Upgrade");
					};
				}
				else
				{
					// The price is fixed and shown on ButtonNext's first child.
					int goldBuyHero = 1000000;
					// Listeners are cleared first so that picking several locked heroes in a row
					// does not stack handlers. Each confirm click then buys only the hero
					// currently shown.
					panelBuyHero.transform.GetChild(0).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
					panelBuyHero.transform.GetChild(0).GetChild(3).GetComponent<Button>().onClick.AddListener(delegate {
						// Gold is read from Data's general record. On success the negated price is
						// passed to SaveGeneral, the hero is marked owned and ButtonNext switches
						// to the next-sprite behaviour at once.
						if(int.Parse(Data.GetGeneral()["gold"].ToString()) >= goldBuyHero){
							Manager.Instance.OpenPopUp("Notification", "Success!");
							Data.SaveGeneral(-goldBuyHero,0,0);
							dic_character["unlock"] = 0;
							ButtonNext.GetChild(0).gameObject.SetActive(false);
							ButtonNext.GetComponent<Image>().sprite = nextSprite;
							ButtonNext.GetComponent<Image>().SetNativeSize();
							ButtonNext.GetComponent<EffectClickButton>().action = delegate {
								Manager.Instance.LoadingScene("Upgrade");
							};
						}else{
							Manager.Instance.OpenPopUp("Notification", "Not enough golds");
						}
						// The buy panel closes whether or not the purchase went through.
						panelBuyHero.SetActive(false);
					});
					ButtonNext.GetChild(0).GetChild(0).GetComponent<Text>().text = goldBuyHero.ToString();
					ButtonNext.GetChild(0).gameObject.SetActive(true);
					ButtonNext.GetComponent<Image>().sprite = buySprite;
					ButtonNext.GetComponent<EffectClickButton>().action = delegate {
						panelBuyHero.SetActive(true);
					};
				}
				// SetNativeSize is called after either sprite swap because the next and buy
				// sprites can differ in size.
				ButtonNext.GetComponent<Image>().SetNativeSize();
			}
			PlayerPrefs.SetInt("picktuong",heroPicked);
		}
		else // pick tuong lần đầu
		{
		    // The key is absent in this branch, so GetInt returns its default and heroPicked is
		    // always 1 here.
		    int heroPicked = PlayerPrefs.GetInt("picktuong",1);
		    if(heroPicked == 1)
		    {
					// Next opens the confirm panel. Confirming marks only this hero as unlocked,
					// locks every other record in dict_heros, loads Upgrade and stores picktuong =
					// 1 so later visits take the first branch.
					ButtonNext.GetComponent<EffectClickButton>().action = delegate {
						// Cleared before adding so that only the most recently viewed hero is
						// unlocked on confirm.
						panelChooseHero.transform.GetChild(0).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
						panelChooseHero.transform.GetChild(0).GetChild(3).GetComponent<Button>().onClick.AddListener(delegate {
							foreach (Dictionary<string, object> dict in dict_heros)
							{
								if(dict["charid"].ToString() == heroid)
								{
									dict["unlock"] = 0;
								}else
								{
									dict["unlock"] = 1;
								}
							}
							Manager.Instance.LoadingScene("Upgrade");
							PlayerPrefs.SetInt("picktuong",heroPicked);
						});
						panelChooseHero.SetActive(true);
					};
				
	    }
		}
	}
	
	/// <summary>
	/// The loop runs over listHero.Length but indexes listHeroid, so listHero must not hold more
	/// than four entries. The matching skeleton is shown and dressed, and the type icon is loaded
	/// from Resources by hero id.
	/// </summary>
	public void ChangeAnimationHero(string heroId){
		string[] listHeroid = new string[]{"jord","ruin","blaze","kuang"};
		for (int i = 0; i < listHero.Length; i++)
		{
			if(listHeroid[i] == heroId){
				listHero[i].SetActive(true);
				SetWeapon(heroId);
				heroType.sprite = Resources.Load<Sprite>("Syvaza/Type/"+listHeroid[i]);
			}
			else{
				listHero[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Same as ChangeAnimationHero but driven by Data.heroidSelected. It loops over the four ids,
	/// so listHero needs at least four entries, and it leaves the type icon unchanged.
	/// </summary>
	public void LoadSkin(){
		string[] listHeroid = new string[]{"jord","ruin","blaze","kuang"};
		for (int i = 0; i < listHeroid.Length; i++)
		{
			if(listHeroid[i] == Data.heroidSelected){
				listHero[i].SetActive(true);
				SetWeapon(Data.heroidSelected);
			}
			else{
				listHero[i].SetActive(false);
			}
		}
	}

	
	/// <summary>
	/// First applies attachments for each equipped weapon and armor. Then it resets any slot with
	/// no equipped item to the default look. The reset uses Data.heroidSelected rather than
	/// nameHero; these match when called from InitIndexHero or LoadSkin, which set or read that id
	/// first.
	/// </summary>
	private void SetWeapon(string nameHero){
		List<Dictionary<string, object>> itemEquips = Data.GetDictItemEquip(nameHero);
		foreach (Dictionary<string, object> itemEquip in itemEquips)
		{
			string type = itemEquip["type"].ToString();
			string itemid = itemEquip["itemid"].ToString();
			switch (type) {
				case "weapon":
					weapon weapon_ = Data.weapons.Find(x=>x.itemid==itemid);
					SetWeaponHero(nameHero,weapon_.itemid);
					break;
				case "armor":
					armor armor_ = Data.armors.Find(x=>x.itemid == itemid);
					SetAmorHero(nameHero,armor_.itemid);
					break;	
			}
		}
		Dictionary<string, object> weaponEquip = null;
		// The reset for an empty slot is needed because a skeleton keeps the look of the
		// previously viewed equipment otherwise.
		weaponEquip = itemEquips.Find(x=>x["type"].ToString() == "weapon");
		if(weaponEquip == null)
		{
			SetWeaponHeroNull(Data.heroidSelected);
		}
		
		Dictionary<string, object> armorEquip = null;
		armorEquip = itemEquips.Find(x=>x["type"].ToString() == "armor");
		if(armorEquip == null)
		{
			SetAmorHeroNull(Data.heroidSelected);
		}
	}
	
	/// <summary>
	/// For blaze a weapon swaps the whole skin, named by the item id. For the others the item id
	/// becomes the attachment in that hero's weapon slot; ruin has two blade slots that both get
	/// it.
	/// </summary>
	public void SetWeaponHero(string nameHero, string nameWeapon){
		switch (nameHero)
        {
			case "blaze":
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetSkin(nameWeapon);
				break;
			case "jord":
				listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("axe copy",nameWeapon);
				break;
			case "kuang":
				listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("spearhead",nameWeapon);
				break;
			case "ruin":
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B blade",nameWeapon);
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("blade",nameWeapon);			
				break;
		}
	}

	/// <summary>
	/// Default weapon looks used when no weapon is equipped, mirroring the slots SetWeaponHero
	/// sets.
	/// </summary>
	public void SetWeaponHeroNull(string nameHero){
		switch (nameHero)
        {
			case "blaze":
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetSkin("Kiem1");
				break;
			case "jord":
				listHero[0].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("axe copy","axe");
				break;
			case "kuang":
				listHero[3].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("spearhead","spearhead");
				break;
			case "ruin":
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B blade","blade");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("blade","blade");			
				break;
		}
	}

	/// <summary>
	/// Blaze also puts the item id into the "Mark" slot before ArmorBlaze sets its plates. The
	/// other heroes are handled entirely by their Armor method.
	/// </summary>
	public void SetAmorHero(string nameHero, string nameAmor){
		switch (nameHero)
        {
			case "blaze":
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Mark",nameAmor);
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
	/// Default armor looks used when no armor is equipped. For jord the skin is reset to shield1
	/// before its attachments are set.
	/// </summary>
	public void SetAmorHeroNull(string nameHero){
		switch (nameHero)
        {
			case "blaze":
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Mark","Mark");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArm","PlateArm");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArmB","PlateArmB");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Platedown","Platedown");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlatedownB","PlatedownB");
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
	/// Each case sets all five of ruin's armor slots, so switching items fully replaces the
	/// previous look. An unknown id changes nothing.
	/// </summary>
	private void ArmorRuin(string nameAmor){
		switch (nameAmor)
		{
			case "Belt":
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg","dagg2");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck","neckoff");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt");
				break;
			case "Belt01":
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body2");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg","dagg");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck","neckoff");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt");
				break;
			case "Belt1":
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body2");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt1");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg","dagg");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck","neck");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt2");
				break;
			case "Belt12":
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body2");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt2");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg","dagg2");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck","neck");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt2");
				break;
			case "Belt2":
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body3");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt2");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg","dagg");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck","neck");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt2");
				break;
			case "Belt22":
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Body", "Body3");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Belt", "Belt2");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("dagg","dagg");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("neck","neckoff");
				listHero[1].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("B belt", "B belt3");
				break;
		}
	}

	/// <summary>
	/// Each case picks the shield skin first and then sets body, horn, pauldron and fur. shield1
	/// and shield12 differ only in the horn, and shield2 and shield22 set identical values.
	/// </summary>
	private void ArmorJord(string nameAmor){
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
	/// Sets only the four plate slots, because SetAmorHero has already set "Mark". Mark3 restores
	/// the default plates, Mark2 changes only the arm plates, and Mark4 changes all four.
	/// </summary>
	private void ArmorBlaze(string nameAmor){
		switch (nameAmor)
		{
			case "Mark3":
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArm","PlateArm");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArmB","PlateArmB");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Platedown","Platedown");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlatedownB","PlatedownB");
				break;
			case "Mark2":
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArm","PlateArm2");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArmB","PlateArmB2");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Platedown","Platedown");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlatedownB","PlatedownB");
				break;
			case "Mark4":
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArm","PlateArm2");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlateArmB","PlateArmB2");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("Platedown","Platedown2");
				listHero[2].GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("PlatedownB","PlatedownB2");
				break;
		}
	}
	/// <summary>
	/// Each mantle sets head, cape and chest together. mantleleather gives the same look as
	/// SetAmorHeroNull for kuang.
	/// </summary>
	private void ArmorKuang(string nameAmor){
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
	/// Move speed is a fixed value per hero and is shown as text only. An unknown id leaves the
	/// field empty.
	/// </summary>
	private void SetMoveSpeed(string _heroid){
		string speed = string.Empty;
		switch(_heroid){
			case "jord":
				speed = "300";
				break;
			case "blaze":
				speed = "310";
				break;
			case "ruin":
				speed = "320";
				break;
			case "kuang":
				speed = "330";
				break;
		}
		Right.GetChild(1).GetChild(8).GetChild(0).GetComponent<Text>().text = speed;
	}
	/// <summary>
	/// Escape toggles the quit panel; QuitNo closes it and QuitYes exits the application.
	/// </summary>
	private void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!panelQuitGame.activeInHierarchy){
				panelQuitGame.SetActive(true);
			}else{
				panelQuitGame.SetActive(false);
			}
		}
	}
	public void QuitNo(){
		panelQuitGame.SetActive(false);
	}
	public void QuitYes(){
		Application.Quit();
	}
	public void HideRemoveAds(){
		buttonNoAds.gameObject.SetActive(false);
	}
	public void ShareFacebook(){
		FBConnector.instance.FBShareGame();
	}
}
