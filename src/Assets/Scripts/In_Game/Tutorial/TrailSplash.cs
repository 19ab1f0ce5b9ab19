/*
 * Sets the attached TrailRenderer's sorting order to 100 at Awake.
 */
using UnityEngine;

public class TrailSplash : MonoBehaviour
{
    void Awake()
    {
        GetComponent<TrailRenderer>().sortingOrder = 100;
    }
}
