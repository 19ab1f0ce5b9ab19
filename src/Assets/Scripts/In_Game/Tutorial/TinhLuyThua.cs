/*
 * Debug tool: pressing Space logs 1000 × 1.2^i truncated to int for i from 0 to 29, e.g. i = 2
 * gives 1440.
 */
using UnityEngine;

public class TinhLuyThua : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        Tinh(1000, 1.2f, 0, 30);
    }

    void Tinh(float soBanDau, float heSo, int start, int end)
    {
        for (int i = start; i < end; i++)
        {
           int  dame = (int)(soBanDau * Mathf.Pow(heSo, i));
            Debug.Log(soBanDau + " * " + heSo + "^" + i + " = " + dame);
        }
    }
}
