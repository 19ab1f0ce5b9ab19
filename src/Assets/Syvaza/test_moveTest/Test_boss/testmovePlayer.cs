/*
 * Publishes this instance in testPlayer at Start for testmove to chase.
 */
using UnityEngine;

public class testmovePlayer : MonoBehaviour
{
    public static testmovePlayer testPlayer;
    void Start()
    {
        testPlayer = this;
    }

    void Update()
    {
        
    }
}
