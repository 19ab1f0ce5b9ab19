/*
 * Pulses this object's scale forever, shrinking it uniformly from 1 to 0.9 in 0.005 steps, one
 * step per frame, then growing it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TapToPlay : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ScaleTapToPlay());
    }

    IEnumerator ScaleTapToPlay()
    {
        // Resetting to 1 makes every cycle start from the same size, so shrinking takes about 20
        // frames.
        this.transform.localScale = new Vector3 (1, 1, 1);
        while(true)
        {   
            this.transform.localScale = new Vector3(this.transform.localScale.x - 0.005f, this.transform.localScale.y - 0.005f, this.transform.localScale.z - 0.005f);
            yield return new WaitForEndOfFrame();
            
            if(this.transform.localScale.x <=0.9)
            {
                break;
            }
        }

        // Snapping to exactly 0.9 clears the float drift from repeated subtraction before growing.
        this.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        while (true)
        {
            this.transform.localScale = new Vector3(this.transform.localScale.x + 0.005f, this.transform.localScale.y + 0.005f, this.transform.localScale.z + 0.005f);
            yield return new WaitForEndOfFrame();
            if (this.transform.localScale.x >= 1)
            {
                break;
            }
           
        }


        // Starting a fresh coroutine as this one ends repeats the pulse.
        StartCoroutine(ScaleTapToPlay());



    }
    
}
