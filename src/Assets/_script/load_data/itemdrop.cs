//an item that a mission can drop: id is the catalogue itemid, type is weapon, armor, ring, boot or glove
[System.Serializable]
public class itemdrop
{
	public string id;
	public string type;
}
