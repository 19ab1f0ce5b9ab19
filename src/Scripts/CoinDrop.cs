/*
 * Each physics step the coin checks its distance to MainController's instance and, inside one
 * unit, plays the coin sound, credits its value and spawns a value effect.
 */
using UnityEngine;

public class CoinDrop : MonoBehaviour
{
    public int coinValue;

    void FixedUpdate()
    {
        if(Distance() < 1.0f)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.coin);
            // Adds to the shared static total.
            GameManager.coinValueDrop += coinValue;
            GameObject text = PoolingSystem.instance.SpawnCoinEffect(gameObject.transform.position, coinValue);
            PoolingSystem.instance.RemoveObject(text, .5f, 30);
            PoolingSystem.instance.RemoveObject(gameObject, gameObject.gameObject.name);
        }
    }

    private float Distance()
    {
        return Vector3.Distance(this.transform.position, MainController.Instance.transform.position);
    }
}
