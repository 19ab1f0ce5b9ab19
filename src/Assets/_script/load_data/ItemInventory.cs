/*
 * Sets up an item icon: InitItem names the object by id, loads its icon and level badge sprites
 * from Resources and routes clicks to ClickEvent. A click shows the item's details through the
 * Panel's UIUpgradeManager, highlights only the list entry named id, hides another set of
 * highlights and plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemInventory : MonoBehaviour
{
	public string id;
	public string itemid;
	public int  level;
	public string type;
	
	public void InitItem(){
		this.gameObject.name = id;
		GetComponent<Image>().sprite = Resources.Load <Sprite> ("Torvania/icon/"+ type+"/"+itemid);
		this.LevelIcon(level);
		this.GetComponent<Button>().onClick.AddListener(()=>ClickEvent());
	}
	
	public void ClickEvent(){
		UIUpgradeManager upgradeManager = GameObject.Find("Panel").GetComponent<UIUpgradeManager>();
		upgradeManager.ShowDetailItem(id);
		// Walks a fixed child path inside PanelUpgrade to reach the list entries.
		foreach(Transform child in upgradeManager.PanelUpgrade.GetChild(2).GetChild(0).GetChild(0).GetChild(0)){
			if(child.gameObject.name == id){
				child.GetChild(1).GetComponent<Image>().enabled = true;
			} else {
				child.GetChild(1).GetComponent<Image>().enabled = false;
			}
		}
		foreach(Transform child in upgradeManager.PanelUpgrade.GetChild(0).GetChild(0)){
			child.GetChild(0).GetComponent<Image>().enabled = false;
		}
		SoundManager.Instance.PlayAudio(Sound.button);
	}

	private void LevelIcon(int level){
		transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load <Sprite> ("Torvania/iconlevel/"+ level);
		// The badge shows only for levels 10, 20 and 30; other levels still load a sprite but hide
		// it.
		switch (level)
		{
		case 10:
			transform.GetChild(0).GetComponent<Image>().enabled = true;
			break;
		case 20:
			transform.GetChild(0).GetComponent<Image>().enabled = true;
			break;
		case 30:
			transform.GetChild(0).GetComponent<Image>().enabled = true;
			break;
		default:
			transform.GetChild(0).GetComponent<Image>().enabled = false;
			break;
		}
	}
}
