/*
 * Drives an enemy through the flags and stats of a shared EnemyManager. It swings from side to
 * side around the player. While isTransform is false it faces the player and moves at 5 units/s to
 * a point posX to one side at the player's height, and attacks on arrival. The attack sets
 * isTransform, and the enemy then flies to a point target to the side and 4 above. On reaching
 * that point both offsets flip, so the next approach comes from the other side. Damage goes
 * through enemyManager.CaculatorDamage. A killing hit runs Die, which drops the body to y = 0
 * before pooling it.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using ObServerDispatcher;

public class cong : MonoBehaviour
{
    [SerializeField] private EnemyManager enemyManager;

    public bool isAtk;

    /// <summary>
    /// Set by Init; decides whether Die posts enemy_dead or removes itself from Boss2's list.
    /// </summary>
    public bool isBoss210;
    /// <summary>
    /// After each attack the speed is taken from this array at random; an empty array makes the
    /// index throw.
    /// </summary>
    public float[] listSpeed;
    /// <summary>
    /// Trace with the player at x = 0: approach x = 3, fly to (5, y + 4), flip to -5 and -3,
    /// approach x = -3, attack, fly to (-5, y + 4), flip back.
    /// </summary>
    float target = 5;
    float posX = 3;
    void Update()
    {
        if (!GameManager.isStopAll&&!enemyManager.isDie)
        {
            if (!enemyManager.isTransform)
            {
                var flip = transform.localScale;
                // The enemy faces 1 when right of the player and -1 when left; at equal x the
                // facing is unchanged.
                if (transform.position.x > MainController.Instance.transform.position.x)
                {

                    flip.x = 1;
                }
                else if (transform.position.x < MainController.Instance.transform.position.x)
                {
                    flip.x = -1;
                }

                transform.localScale = flip;
                if (transform.position != new Vector3(MainController.Instance.transform.position.x + posX, MainController.Instance.transform.position.y, MainController.Instance.transform.position.z))
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x + posX, MainController.Instance.transform.position.y, MainController.Instance.transform.position.z), 5 * Time.deltaTime);
                }
                else
                {
                    // Attack runs for several frames, so isAtk stops a second one starting while
                    // the enemy sits on the target.
                    if (!isAtk)
                    {
                        StartCoroutine(Attack());
                    }
                }
            }
            else
            {
                // This branch also runs during a stagger, because takeDamage sets isTransform too.
                if (transform.position != new Vector3(MainController.Instance.transform.position.x + target, MainController.Instance.transform.position.y + 4, MainController.Instance.transform.position.z))
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x + target, MainController.Instance.transform.position.y + 4, MainController.Instance.transform.position.z), enemyManager.speed * Time.deltaTime);
                }
                else
                {
                    target = -target;
                    posX = -posX;
                    // Clearing isTransform sends Update back to the ground approach.
                    enemyManager.isTransform = false;
                }
            }
        }
    }
    /// <summary>
    /// Full 3D distance, unlike the horizontal-only measure used by the other enemies.
    /// </summary>
    private float Distance() 
    {
        return Vector3.Distance(transform.position, MainController.Instance.transform.position);
    }
    /// <summary>
    /// After the attack animation, isTransform is set to start the flight, and a new flight speed
    /// is drawn from listSpeed.
    /// </summary>
    IEnumerator Attack()
    {
        isAtk = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isTransform = true;
        isAtk = false;
        enemyManager.speed = listSpeed[Random.Range(0, listSpeed.Length)];
    }
    /// <summary>
    /// Hides the HP bar, disables the collider and marks isDie. Then it slides the body straight
    /// down to y = 0 at the current speed and waits for the dead animation before pooling.
    /// </summary>
    IEnumerator Die()
    {
        enemyManager.hpDisplay.SetActive(false);
        if (!isBoss210)
        {
            this.PostEvent(EventID.enemy_dead, this.gameObject);
            
        }
        else
        {
            Boss2.instance.listBeeSon.Remove(gameObject);
        }
        GetComponent<BoxCollider2D>().enabled = false;
        enemyManager.isDie = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
       
        Vector3 _tar = new Vector3(transform.position.x, 0, transform.position.z);
        do
        {
            transform.position = Vector3.MoveTowards(transform.position, _tar, enemyManager.speed * Time.deltaTime);
            yield return null;
        } while (transform.position != _tar);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        PoolingSystem.instance.RemoveEnemy(this.gameObject, gameObject.name);
    }
    /// <summary>
    /// Init's speed of 1.5–2.5 is used only if the enemy dies before its first attack, since each
    /// attack replaces it.
    /// </summary>
    public void Init()
    {
        isBoss210 = true;
        enemyManager.speed = Random.Range(1.5f, 2.5f);
        GetComponent<BoxCollider2D>().enabled = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
        enemyManager.isDie = false;
        enemyManager.isTransform = false;
        isAtk = false;
    }
    /// <summary>
    /// Hits are ignored while isAtk is true. A surviving hit runs takeDamage, and a killing hit
    /// stops all routines and runs Die.
    /// </summary>
    void Hit(float dmg)
    {
        if (enemyManager.health > 0 && !isAtk)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                StartCoroutine(takeDamage());
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }

    /// <summary>
    /// Same as Hit but uses takeDamageForce, which currently plays the same stagger.
    /// </summary>
    void HitForce(float dmg)
    {
        if (enemyManager.health > 0 && !isAtk)
        {
            enemyManager.CaculatorDamage(dmg);
            this.PostEvent(EventID.show_combo_hit);
            if (enemyManager.health > 0)
            {
                StartCoroutine(takeDamageForce());
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(Die());
            }
        }
    }
    /// <summary>
    /// Shows the HP bar for the duration of the BiTanCong animation. Setting isTransform means the
    /// enemy keeps flying toward the upper point during it.
    /// </summary>
    IEnumerator takeDamage()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);

    }
    /// <summary>
    /// Identical in effect to takeDamage.
    /// </summary>
    IEnumerator takeDamageForce()
    {
        enemyManager.hpDisplay.SetActive(true);
        enemyManager.isTransform = true;
        enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
        yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
        enemyManager.hpDisplay.SetActive(false);
        enemyManager.isTransform = false;
        enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);

    }
}
