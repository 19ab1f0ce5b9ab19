using System.Collections;
using UnityEngine;

//on the main camera: follows the hero along x between minX and maxX; during a boss intro (isBoss) it follows
//the object set in boss, until boss is set back to the hero
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instace;
    public GameObject boss;
    public bool isBoss;
    public float speed = 1;
    public float offset;
    public float minX = -2f;
    public float maxX = 6f;
    private float baseY;

    void Awake()
    {
        Instace = this;
        baseY = transform.position.y;
    }

    void LateUpdate()
    {
        if (!isBoss || boss == null || !boss.activeInHierarchy)
        {
            if (MainController.Instance == null)
            {
                return;
            }
            boss = MainController.Instance.gameObject;
        }
        Vector3 pos = transform.position;
        float x = Mathf.Clamp(boss.transform.position.x + offset, minX, maxX);
        pos.x = Mathf.Lerp(pos.x, x, Mathf.Clamp(speed * 4f * Time.deltaTime, 0f, 1f));
        transform.position = pos;
    }

    public void ShakeCamera()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        float elapsed = 0f;
        while (elapsed < 0.3f)
        {
            elapsed += Time.deltaTime;
            Vector3 pos = transform.position;
            pos.y = baseY + Random.Range(-0.1f, 0.1f);
            transform.position = pos;
            yield return null;
        }
        Vector3 end = transform.position;
        end.y = baseY;
        transform.position = end;
    }
}
