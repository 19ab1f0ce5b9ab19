/*
 * Test behaviour for a Spine skeleton: each left click, when no combo is running, queues skill1 to
 * skill4 on track 0 followed by a looping stand, and blocks further clicks until skill4 completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class test : MonoBehaviour
{
    public SkeletonAnimation ske;

    [SpineAnimation]
    public string skill1, skill2, skill3, skill4, stand;


    public bool attack;
    void Start()
    {

        attack = true;

        ske.state.Start += TrackEntry =>
        {
        };
       
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && attack == true)
        {

            StartCoroutine(Attack());
        }

    }

    

    /// <summary>
    /// attack is cleared first and set again only after WaitForSpineAnimationComplete on the skill4
    /// entry, so clicks during the combo are ignored.
    /// </summary>
    IEnumerator Attack()
    {
        print(transform.position);
        attack = false;
        ske.state.SetAnimation(0, skill1, false);
        ske.state.AddAnimation(0, skill2, false, ske.state.GetCurrent(0).AnimationTime);
        ske.state.AddAnimation(0, skill3, false, ske.state.GetCurrent(0).AnimationTime);
        TrackEntry last = ske.state.AddAnimation(0, skill4, false, ske.state.GetCurrent(0).AnimationTime);
        ske.state.AddAnimation(0, stand, true, ske.state.GetCurrent(0).AnimationTime);
        yield return new WaitForSpineAnimationComplete(last);
        attack = true;


        yield return null;

    }
    /// <summary>
    /// Forwards level, together with the fixed values 100 and "blaze", to Data.SaveAttributeHero.
    /// </summary>
    public void AddLevel(int level)
    {
        Data.SaveAttributeHero(level, 100,"blaze");
    }


}
