/*
 * An item drop shows an item's sprite and name, and once MainController's instance comes within
 * one unit it hands both to GameManager for display and removes itself through the pool. Init must
 * run first, loading the sprite from Resources and the name from the Data list matching the type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDrop : MonoBehaviour
{
    [SerializeField] private GameObject item;
    [SerializeField] private GameObject name;

    public void Init(string type, string id)
    {
        item.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Torvania/item/" + type + "/" + id);

        FindName(type, id);
    }

    private void FindName(string type, string id)
    {
        // A type outside these five cases leaves the name text as it was.
        switch (type)
        {
            case "boot":
                name.GetComponent<Text>().text = Data.boots.Find(x => x.itemid == id).itemname;

                break;
            case "glove":
                name.GetComponent<Text>().text = Data.gloves.Find(x => x.itemid == id).itemname;

                break;
            case "ring":
                name.GetComponent<Text>().text = Data.rings.Find(x => x.itemid == id).itemname;

                break;
            case "weapon":
                name.GetComponent<Text>().text = Data.weapons.Find(x => x.itemid == id).itemname;

                break;
            case "armor":
                name.GetComponent<Text>().text = Data.armors.Find(x => x.itemid == id).itemname;

                break;
        }
    }

    void FixedUpdate()
    {
        if (Distance() < 1.0f)
        {
            // Reads the sprite and name back from the components Init filled.
            GameManager.instance.ShowItemDrop1Second(this.item.GetComponent<SpriteRenderer>().sprite, this.name.GetComponent<Text>().text);
            PoolingSystem.instance.RemoveObject(gameObject, gameObject.gameObject.name);
        }
    }

    private float Distance()
    {
        return Vector3.Distance(this.transform.position, MainController.Instance.transform.position);
    }
}
