/*
 * Drives an automatic helper character that walks toward the first enemy in GameManager's list
 * and, once it is within distance, runs a fixed, timed sequence of the base class's combo and
 * skill calls. FixedUpdate owns the schedule: timeStart adds up in-range tick time, lastTime holds
 * the pause before the next step, and countAtk selects the step. The attack coroutines advance
 * countAtk themselves. The last step, skill3, resets the counters and deactivates the object.
 * OnDisable then clears the inherited flags.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class HeroSupport : CharacterController
{
    /// <summary>
    /// Seconds spent in range since the last sequence step. It is compared against lastTime.
    /// </summary>
    private float timeStart;
    /// <summary>
    /// Pause required before the next step. It starts at 0, so step 0 fires on the first in-range
    /// tick.
    /// </summary>
    private float lastTime;

    /// <summary>
    /// Current step of the attack sequence, from 0 to 6. skill3 sets it back to 0.
    /// </summary>
    private int countAtk;

    /// <summary>
    /// Horizontal range at which walking stops and the attack schedule starts counting.
    /// </summary>
    public float distance = 1f;

    /// <summary>
    /// Clears the inherited movement and combo flags when the object is deactivated, as at the end
    /// of skill3, so a reactivated instance does not resume mid-combo. timeStart and countAtk are
    /// not touched here.
    /// </summary>
    void OnDisable()
    {
        lastTime = 0f;  
        isTransform = false;
        isMove = false;           
        animComboRun = true;      
        combo1 = false;           
        combo2 = false;           
        combo3 = false;           
        combo4 = false;           
        isAttacking = false;      
        moveLeft = false;         
        moveRight = false;        
        atk = 1;                  
        isSkilling = false;       
    }
    
    void FixedUpdate()
    {
        if (!GameManager.isStopAll)
        {
            if (!isAttacking)
            {
                MoveJoystick();
            }
            
            // isJumping still holds the value from the previous tick here, because the ground
            // check runs further down.
            if (skeleton.AnimationName == aniState)
                {
                    if (animComboRun)
                    {
                        if (isJumping)
                        {
                            StartCoroutine(waitEnd());
                        }
                        else
                        {
                            StartCoroutine(waitEndJumpAttack());
                        }
                    }
                }
            
            if (skeleton.AnimationName == aniStateJump)
            {
                if (animComboRun && !isJumping)
                {
                    StartCoroutine(waitEndJumpAttack());
                }
            }
            
            // isJumping is true when a circle of radius 0.15 at the foot overlaps the ground
            // layer. In that case jumAtk is reset to 1.
            isJumping = Physics2D.OverlapCircle(foot.transform.position, 0.15f, 1 << LayerMask.NameToLayer("ground"));
            if(isJumping)
                jumAtk = 1;
            
            if (GameManager.instance.listEnemy.Count > 0)
            {
                if (Distance() > distance)
                {
                    // Facing and walking direction only change when no skill or combo flag is set.
                    if (!isSkilling && !combo1 && !combo2 && !combo3 && !combo4)
                    {
                        if (transform.position.x > GameManager.instance.listEnemy[0].transform.position.x)
                        {
                            SetMoveLeft(true);
                        }
                        else
                        {
                            SetMoveLeft(false);
                        }
                    }
                }
                else
                {
                    // Waits after each step: combo then 1 s, attack2 then 2 s, SkillFirst then the
                    // unchanged 2 s, attack3 then 3 s, SkillSecond then 2 s, attack4 then 3 s,
                    // then skill3.
                    timeStart += Time.deltaTime;
                    if (timeStart > lastTime)
                    {
                        if (countAtk == 0)
                        {
                            combo();
                            countAtk++;
                            lastTime = 1f;
                            timeStart = 0f;
                        }else if (countAtk == 1)
                        {
                            // The coroutine increments countAtk before its first yield, so the
                            // step advances within this same tick.
                            StartCoroutine(attack2());
                            lastTime = 2f;
                            timeStart = 0f;
                            
                        }else if (countAtk == 2)
                        {
                            SkillFirst();
                            timeStart = 0f;
                            countAtk++;

                        }else if (countAtk == 3)
                        {
                            StartCoroutine(attack3());
                            lastTime = 3f;
                            timeStart = 0f;

                        }else if (countAtk == 4)
                        {
                            SkillSecond();
                            lastTime = 2f;
                            timeStart = 0f;
                            countAtk++;
                        }else if (countAtk == 5)
                        {
                            StartCoroutine(attack4());
                            lastTime = 3f;
                            timeStart = 0f;
                        }else if (countAtk == 6)
                        {
                            // skill3 resets lastTime to 4 s. The object is deactivated after 3 s,
                            // so the cycle does not restart first.
                            StartCoroutine(skill3());
                        }
                    }
                }
            }
            
        }
    }
    
    private float Distance()
    {
        // Uses the enemy's x and z with this object's y, so height differences are ignored. It
        // needs a non-empty listEnemy, which the caller checks.
        return Vector3.Distance(transform.position, new Vector3(GameManager.instance.listEnemy[0].transform.position.x, transform.position.y, GameManager.instance.listEnemy[0].transform.position.z));
    }

    /// <summary>
    /// Four combo calls 0.2 s apart. countAtk is advanced before the first wait.
    /// </summary>
    private IEnumerator attack4()
    {
        countAtk++;
        combo();
        yield return new WaitForSeconds(0.2f);
        combo();
        yield return new WaitForSeconds(0.2f);
        combo();
        yield return new WaitForSeconds(0.2f);
        combo();
    }
    
    private IEnumerator attack2()
    {
        countAtk++;
        combo();
        yield return new WaitForSeconds(0.5f);
        combo();
    }
    
    private IEnumerator attack3()
    {
        countAtk++;
        combo();
        yield return new WaitForSeconds(0.2f);
        combo();
        yield return new WaitForSeconds(0.2f);
        combo();
    }

    private IEnumerator skill3()
    {
        SkillThird();
        lastTime = 4f;
        timeStart = 0f;
        countAtk = 0;
        yield return new WaitForSeconds(3f);
        // The death object is returned to the pool through RemoveObject before this helper
        // deactivates itself.
        GameObject deadObj = PoolingSystem.instance.SpawnDead(gameObject.transform.position, "HeroSupport");
        PoolingSystem.instance.RemoveObject(deadObj, 1f, 3);
        gameObject.SetActive(false);
    }
    
}
