using UnityEngine;


public class TInhUpgrade : MonoBehaviour
{
    private int sum;
    public float tile;
    public float sobandau;
    public int count;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // Runs terms 0 to count - 1. With count <= 0 the sum stays 0.
            Tinh(sobandau, tile, 0, count);
        }
    }

    void Tinh(float soBanDau, float heSo, int start, int end)
    {
        sum = 0;
        for(int i = start; i < end; i++)
        {
            // Each term is truncated to int before summing. For example, 100, 1.5 and end 3 give
            // 100 + 150 + 225 = 475.
            int tinh = (int)(soBanDau * Mathf.Pow(heSo, i));
            Debug.Log(soBanDau + " * " + heSo + "^" + i + " = " +tinh);
            sum += tinh;
        }
        Debug.Log("tong: " + sum);
    }
}
