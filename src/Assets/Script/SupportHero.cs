/*
 * Plays Spine animations directly to run a level-scaled helper. Awake builds a pool of attack
 * animations sized by the selected hero's level. Each frame while active, the helper faces and
 * runs toward the first enemy, then plays random attacks from that pool. issDie gates all
 * behaviour and starts true, so nothing happens until it is set to false, which no method here
 * does. After four attacks the helper spawns a pooled death object, sets issDie again and moves
 * itself to (1000, 1000, 0) instead of deactivating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class SupportHero : MonoBehaviour
{
    public SkeletonAnimation ske;

    private float timeStart;
    private float lastTime;
    private float rota;
    /// <summary>
    /// Run speed in units per second along x. At 60 fps, 3 gives 0.05 units per frame.
    /// </summary>
    private float speed = 3f;
    
    [SpineAnimation] public string run;
    [SpineAnimation] public string idle;
    [SpineAnimation] public string atk1;
    [SpineAnimation] public string atk2;
    [SpineAnimation] public string atk3;
    [SpineAnimation] public string atk4;
    [SpineAnimation] public string skill1;
    [SpineAnimation] public string skill2;
    [SpineAnimation] public string skill3;
    
    /// <summary>
    /// Stays true for the length of an attack, so Update starts no second Attack coroutine.
    /// </summary>
    private bool isTransform = false;
    private int countAtk = 0;  
    public bool issDie = true;

    
    
    
    private Dictionary<string, object> dic_character;
    private int levelHientai;
    
    /// <summary>
    /// checkLv always returns 1 to 3, so this list holds 4, 6 or 7 names and is never empty.
    /// </summary>
    private List<string> listAtk;

    
    void Awake()
    {
        dic_character = Data.GetDictCharater(Data.heroidSelected);
        // int.Parse throws if the stored level is not integer text.
        levelHientai = int.Parse(dic_character["level"].ToString());
        listAtk = new List<string>();

        switch (checkLv())
        {
            case 3:
                listAtk.Add(atk1);
                listAtk.Add(atk2);
                listAtk.Add(atk3);
                listAtk.Add(atk4);
                listAtk.Add(skill1);
                listAtk.Add(skill2);
                listAtk.Add(skill3);
                break;
            
            case 2:
                listAtk.Add(atk1);
                listAtk.Add(atk2);
                listAtk.Add(atk3);
                listAtk.Add(atk4);
                listAtk.Add(skill1);
                listAtk.Add(skill2);
                break;
            
            case 1:
                listAtk.Add(atk1);
                listAtk.Add(atk2);
                listAtk.Add(atk3);
                listAtk.Add(atk4);
                break;
        }
    }
    void Update()
    {
        if (!GameManager.isStopAll && !issDie && !isTransform)
        {
            if (GameManager.instance.listEnemy.Count > 0)
            {
                if (transform.position.x > GameManager.instance.listEnemy[0].transform.position.x)
                {
                    ske.skeleton.flipX = true;
                }
                else
                {
                    ske.skeleton.flipX = false;
                }

                if (Distance() > 1f)
                {
                    ske.AnimationName = run;
                    // Moves only along x. y and z stay as they are.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(GameManager.instance.listEnemy[0].transform.position.x, transform.position.y, transform.position.z), speed * Time.deltaTime);                    
                }
                else
                {
                    // Attack sets isTransform before its first yield, so from the next frame
                    // Update skips until the animation ends.
                    StartCoroutine(Attack());
                }
            }
        }
    }

    private float Distance()
    {
        return Vector3.Distance(transform.position, new Vector3(GameManager.instance.listEnemy[0].transform.position.x, transform.position.y, transform.position.z));
    }
    
    IEnumerator Attack()
    {
        countAtk++;
        isTransform = true;
        // Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1 can be
        // picked.
        ske.AnimationName = listAtk[Random.Range(0, listAtk.Count)];
        // Waits for the track 0 entry that was just set to finish.
        yield return new WaitForSpineAnimationComplete(ske.state.GetCurrent(0));
        ske.AnimationName = idle;
        isTransform = false;
        // Every fourth completed attack ends the helper's run.
        if (countAtk >= 4)
        {
            countAtk = 0;
            GameObject deadObj = PoolingSystem.instance.SpawnDead(gameObject.transform.position, "HeroSupport");
            PoolingSystem.instance.RemoveObject(deadObj, 1f, 3);
            issDie = true;
            gameObject.transform.position = new Vector3(1000f, 1000f, 0f);
        }
    }
    
    /// <summary>
    /// Level 10 and above gives 3, 5 to 9 gives 2, and below 5 gives 1. For example, level 7 gives
    /// tier 2 and six animations.
    /// </summary>
    int checkLv()
    {
        if (levelHientai >= 10)
        {
            return 3;
        }
        else if (levelHientai >= 5)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }
}
