/*
 * Drops a gift and shows its watch button only while the player is close to it. GiftDrop detaches
 * the gift, lets physics move it and sets isDrop. After that, Update checks the distance to
 * MainController.Instance every frame. WatchVideo asks AdmodController for a bonus and then hides
 * the gift.
 */
using UnityEngine;

public class GiftVideo : MonoBehaviour
{
    [SerializeField] private GameObject BtnWatch;
    [SerializeField] private Rigidbody2D rig;
    public bool isDrop;

    public void GiftDrop()
    {
        isDrop = true;
        rig.bodyType = RigidbodyType2D.Dynamic;
        transform.SetParent(null);
        transform.eulerAngles = Vector3.zero;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isDrop)
        {
            if (Distance() < 1)
            {
                if (!BtnWatch.activeInHierarchy)
                {
                    BtnWatch.SetActive(true);
                }
            }
            else
            {
                if (BtnWatch.activeInHierarchy)
                {
                    BtnWatch.SetActive(false);
                }
            }
        }
    }
    
    private float Distance()
    {
        // Takes only the controller's x and keeps this object's own y and z, so just the
        // horizontal gap counts. For example, x 3 against 3.5 gives 0.5, which shows the button.
        return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
    }

    public void WatchVideo()
    {
        AdmodController.Instance.Bonus();
        gameObject.SetActive(false);
    }
}
