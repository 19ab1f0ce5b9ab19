using UnityEngine;

public class CoiXayGio : MonoBehaviour
{
    private float speed;
    // Start is called before the first frame update
    void Awake()
    {
        speed = Random.Range(20f, 50f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0,0,1) * Time.deltaTime * speed * -1);    
    }
}
