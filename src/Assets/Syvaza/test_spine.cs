/*
 * Cycles the attachment in slot "Mark" through the five listAmor names, one step per Space press.
 */
using UnityEngine;
using Spine.Unity;

public class test_spine : MonoBehaviour
{
    public SkeletonAnimation ske;

    private int i;

    string[] listAmor = { "Mark", "Mark2", "Mark3", "Mark4", "Mark5" };


    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ske.skeleton.SetAttachment("Mark", listAmor[i]);

            i++;
            // Index 4 is the last of the five names, so the next press goes back to the first.
            if (i > 4)
            {
                i = 0;
            }
        }
    }
}
