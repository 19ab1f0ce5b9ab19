/*
 * Test boss that chases testmovePlayer.testPlayer and picks its behaviour each frame from hp.
 * Under 20 it waits 3 s, then runs to the player and plays a random attack. From 20 to under 50 it
 * waits 5 s, then dashes in with the atk1 animation. From 50 to under 101 it waits 2 s, then runs
 * and attacks; at 101 or more it does nothing. testPlayer must be set before this Update reads it.
 */
using UnityEngine;
using Spine.Unity;

public class testmove : MonoBehaviour
{

    public float speedRun, speedAttack;


    private float timeAtk, timeAtk1;
  

   

 

    [SpineAnimation]
    public string idle, run, die, atk1, atk2, atk3, atk4;


    [SerializeField] private SkeletonAnimation ske;

    public float hp;
    void Start()
    {
        
    }

    void Update()
    {

        // timeAtk is shared with the hp-under-101 band, so time built up there carries over when
        // hp drops below 20.
        if (hp < 20)
        {
            timeAtk += Time.deltaTime;

            if (timeAtk > 3f)
            {
                

                if (transform.position != testmovePlayer.testPlayer.transform.position)
                {
                    ske.skeleton.FlipX = FlipBoss();

                    ske.AnimationName = run;

                    transform.position = Vector2.MoveTowards(transform.position, testmovePlayer.testPlayer.transform.position, Time.deltaTime * speedRun);

                }
                else
                {
                    timeAtk = 0;
                    // Integer Random.Range excludes the upper bound, so this picks case 0, 1 or 2.
                    AttackType(Random.Range(0, 3));

                }
            }

        }

        // 50% sp = (atk1)
        else if (hp < 50)
        {
            // Once past 5 s the boss moves at speedAttack every frame until it reaches the player;
            // then the timer resets and the animation returns to run.
            timeAtk1 += Time.deltaTime;
            if (timeAtk1 > 5f)
            {
                if (transform.position != testmovePlayer.testPlayer.transform.position)
                {
                    ske.skeleton.FlipX = FlipBoss();

                    ske.AnimationName = atk1;

                    transform.position = Vector2.MoveTowards(transform.position, testmovePlayer.testPlayer.transform.position, Time.deltaTime * speedAttack);



                }
                else
                {
                    timeAtk1 = 0;
                    ske.AnimationName = run;
                }
            }
        }

        else if (hp < 101)
        {
            timeAtk += Time.deltaTime;

            if (timeAtk > 2f)
            {
                

                if (transform.position != testmovePlayer.testPlayer.transform.position)
                {
                    ske.skeleton.FlipX = FlipBoss();

                    ske.AnimationName = run;

                    transform.position = Vector2.MoveTowards(transform.position, testmovePlayer.testPlayer.transform.position, Time.deltaTime * speedRun);

                }
                else
                {
                    timeAtk = 0;
                    AttackType(Random.Range(0, 2));

                }
            }
        }

       
    }

    /// <summary>
    /// True when the boss is left of the player.
    /// </summary>
    bool FlipBoss()
    {
        if (transform.position.x < testmovePlayer.testPlayer.transform.position.x)
        {
           
            return  true;
        }
        return false;
    }

    void AttackType(int x) // co may loai attack thi sua int ben tren 
    {
        switch (x)
        {
            case 0:

                ske.state.SetAnimation(0, atk3 , false);
                // With delay 0, Spine queues run to loop once the one-shot attack ends.
                ske.state.AddAnimation(0, run, true, 0);
                break;
            case 1:
                ske.state.SetAnimation(0, atk4, false);
                ske.state.AddAnimation(0, run, true, 0);

                break;
            case 2:

                ske.state.SetAnimation(0, atk2, false);
                ske.state.AddAnimation(0, run, true, 0);
                break;
            case 3:
                ske.state.SetAnimation(0, atk4, false);
                ske.state.AddAnimation(0, run, true, 0);
                break;

        }
    }
}
