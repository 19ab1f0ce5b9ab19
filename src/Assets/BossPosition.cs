/*
 * Holds a single public float that the Inspector or other scripts set.
 */
using UnityEngine;

public class BossPosition : MonoBehaviour
{
    public float vitri;
}
