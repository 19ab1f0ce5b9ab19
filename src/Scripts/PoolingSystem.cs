/*
 * Keeps reusable enemies, bosses, effects and projectiles as inactive children of named container
 * objects under this object, so gameplay code can spawn and return them without always creating
 * new ones. Each Spawn method finds the direct child whose name matches the requested type. If
 * that container has a pooled child, the method reactivates and unparents it; if not, it
 * instantiates the prefab of that name from Resources and strips "(Clone)" so the new object's
 * name matches its container. Remove methods put an object back under its container, rename it and
 * deactivate it, or destroy it once the container is over its cap. Other scripts reach the pool
 * through the static instance, and pending timed returns are kept in a dictionary so they can be
 * cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;

public class PoolingSystem : MonoBehaviour {

    /// <summary>
    /// Set to whichever PoolingSystem ran Awake last, so callers need that Awake to have run before
    /// they spawn anything.
    /// </summary>
    public static PoolingSystem instance;
    /// <summary>
    /// Maps an object to the coroutine started by the timed RemoveObject, so StopRemove can cancel
    /// it; entries are overwritten by later calls but not removed here.
    /// </summary>
    Dictionary<GameObject, Coroutine> removing = new Dictionary<GameObject, Coroutine>();

    void Awake()
    {
        instance = this;
    }

    public GameObject SpawnEnemy(string enemyName, Vector3 position)
    {
        // Transform.Find searches only by child name or path, so a name with no matching container
        // makes Find return null and .gameObject throw.
        GameObject container = transform.Find(enemyName).gameObject;
        GameObject spawnedEnemy = null;
        if (container.transform.childCount > 0)
        {
            spawnedEnemy = container.transform.GetChild(0).gameObject;
            spawnedEnemy.SetActive(true);
            spawnedEnemy.transform.SetParent(null);
            // A reused enemy takes its height from EnemyManager.viTri, while a new instance keeps
            // the prefab's own y; x and z always come from position.
            spawnedEnemy.transform.position = new Vector3(position.x, spawnedEnemy.GetComponent<EnemyManager>().viTri, position.z);
            // Init runs on both paths after the enemy has been placed, so a reused enemy is reset
            // the same way as a fresh one.
            spawnedEnemy.GetComponent<EnemyManager>().Init();
        }
        else
        {
            spawnedEnemy = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Enemy/" + enemyName));
            spawnedEnemy.transform.position = new Vector3(position.x, spawnedEnemy.transform.position.y, position.z);
            // The name must equal the container name, because CouRemoveObject finds the container
            // from the object's own name.
            spawnedEnemy.name = spawnedEnemy.name.Replace("(Clone)", string.Empty);
            spawnedEnemy.GetComponent<EnemyManager>().Init();
        }

        return spawnedEnemy;
    }
    /// <summary>
    /// Works like SpawnEnemy, but y comes from BossPosition.vitri on both paths and no Init is
    /// called. A pooled boss is moved before SetActive, so anything that runs on activation already
    /// sees the new position.
    /// </summary>
    public GameObject SpawnBoss(string enemyName, Vector3 position)
    {
        GameObject container = transform.Find(enemyName).gameObject;
        GameObject spawnedEnemy = null;
        if (container.transform.childCount > 0)
        {
            spawnedEnemy = container.transform.GetChild(0).gameObject;
            spawnedEnemy.transform.position = new Vector3(position.x, spawnedEnemy.GetComponent<BossPosition>().vitri, position.z);
            spawnedEnemy.SetActive(true);
            spawnedEnemy.transform.SetParent(null);
        }
        else
        {
            spawnedEnemy = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Enemy/" + enemyName));
            spawnedEnemy.transform.position = new Vector3(position.x, spawnedEnemy.GetComponent<BossPosition>().vitri, position.z);
            spawnedEnemy.name = spawnedEnemy.name.Replace("(Clone)", string.Empty);
        }

        return spawnedEnemy;
    }

    /// <summary>
    /// The cap is checked before adding, so a container can reach 51 children. With 50 it pools and
    /// grows to 51, and with 51 the next enemy is destroyed. Both branches post enemy_showKiller.
    /// </summary>
    public void RemoveEnemy(GameObject enemy, string enemyName)
    {
        GameObject container = transform.Find(enemyName).gameObject;
        if (container.transform.childCount <= 50)
        {
            enemy.transform.SetParent(container.gameObject.transform);
            // Renaming to the container's name keeps later name-based lookups pointing at this
            // same container.
            enemy.gameObject.name = (container.gameObject.name);
            enemy.SetActive(false);
            this.PostEvent(EventID.enemy_showKiller);
        }
        else
        {
            Destroy(enemy);
            Debug.Log("Destroy " + enemyName);
            this.PostEvent(EventID.enemy_showKiller);
        }
    }

    /// <summary>
    /// Position is set after both branches because a reused object still sits where it was
    /// returned. The label is the UI Text on the first child of the first child, so the prefab
    /// needs that layout; text "25" shows "- 25".
    /// </summary>
    public GameObject SpawnHP(Vector3 position, string text, string type)
    {
        GameObject container = transform.Find(type).gameObject;
        GameObject spawnedEffect = null;
        if (container.transform.childCount > 0)
        {
            spawnedEffect = container.transform.GetChild(0).gameObject;
            spawnedEffect.SetActive(true);
            spawnedEffect.transform.SetParent(null);
        }
        else
        {
            spawnedEffect = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Effect/" + type), position, new Quaternion(0, 0, 0, 0));
            spawnedEffect.name = spawnedEffect.name.Replace("(Clone)", string.Empty);
        }
        spawnedEffect.transform.position = position;
        spawnedEffect.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "- " + text;

        return spawnedEffect;
    }

    /// <summary>
    /// Pools like SpawnHP and only sets the position, with no label to fill.
    /// </summary>
    public GameObject SpawnInvu(Vector3 position, string type)
    {
        GameObject container = transform.Find(type).gameObject;
        GameObject spawnedEffect = null;
        if (container.transform.childCount > 0)
        {
            spawnedEffect = container.transform.GetChild(0).gameObject;
            spawnedEffect.SetActive(true);
            spawnedEffect.transform.SetParent(null);
        }
        else
        {
            spawnedEffect = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Effect/" + type), position, new Quaternion(0, 0, 0, 0));
            spawnedEffect.name = spawnedEffect.name.Replace("(Clone)", string.Empty);
        }
        spawnedEffect.transform.position = position;

        return spawnedEffect;
    }

    /// <summary>
    /// Same as SpawnHP but with a plus prefix, so text "10" shows "+ 10".
    /// </summary>
    public GameObject SpawnCoinText(Vector3 position, string text, string type)
    {
        GameObject container = transform.Find(type).gameObject;
        GameObject spawnedEffect = null;
        if (container.transform.childCount > 0)
        {
            spawnedEffect = container.transform.GetChild(0).gameObject;
            spawnedEffect.SetActive(true);
            spawnedEffect.transform.SetParent(null);
        }
        else
        {
            spawnedEffect = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Effect/" + type), position, new Quaternion(0, 0, 0, 0));
            spawnedEffect.name = spawnedEffect.name.Replace("(Clone)", string.Empty);
        }
        spawnedEffect.transform.position = position;
        spawnedEffect.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "+ " + text;

        return spawnedEffect;
    }

    /// <summary>
    /// Uses the fixed container and prefab name "Blood" instead of a caller-supplied one.
    /// </summary>
    public GameObject SpawnBlood(Vector3 position)
    {
        GameObject container = transform.Find("Blood").gameObject;
        GameObject spawnedEffect = null;
        if (container.transform.childCount > 0)
        {
            spawnedEffect = container.transform.GetChild(0).gameObject;
            spawnedEffect.SetActive(true);
            spawnedEffect.transform.SetParent(null);
        }
        else
        {
            spawnedEffect = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Effect/Blood"), position, new Quaternion(0, 0, 0, 0));
            spawnedEffect.name = spawnedEffect.name.Replace("(Clone)", string.Empty);
        }
        spawnedEffect.transform.position = position;

        return spawnedEffect;
    }

    /// <summary>
    /// The label is written before the object is reactivated and has no space after the sign, so a
    /// coinValue of 5 shows "+5".
    /// </summary>
    public GameObject SpawnCoinEffect(Vector3 position, int coinValue)
    {
        GameObject container = transform.Find("CoinEffect").gameObject;
        GameObject spawnedEffect = null;
        if (container.transform.childCount > 0)
        {
            spawnedEffect = container.transform.GetChild(0).gameObject;
            spawnedEffect.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "+" + coinValue.ToString();
            spawnedEffect.SetActive(true);
            spawnedEffect.transform.SetParent(null);
        }
        else
        {
            spawnedEffect = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Effect/CoinEffect"), position, new Quaternion(0, 0, 0, 0));
            spawnedEffect.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "+" + coinValue.ToString();
            spawnedEffect.name = spawnedEffect.name.Replace("(Clone)", string.Empty);
        }
        spawnedEffect.transform.position = position;

        return spawnedEffect;
    }

    /// <summary>
    /// Loads new instances from the Effect folder using the same name that picks the container.
    /// </summary>
    public GameObject SpawnDead(Vector3 position, string name)
    {
        GameObject container = transform.Find(name).gameObject;
        GameObject spawnedEffect = null;
        if (container.transform.childCount > 0)
        {
            spawnedEffect = container.transform.GetChild(0).gameObject;
            spawnedEffect.SetActive(true);
            spawnedEffect.transform.SetParent(null);
        }
        else
        {
            spawnedEffect = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Effect/" + name), position, new Quaternion(0, 0, 0, 0));
            spawnedEffect.name = spawnedEffect.name.Replace("(Clone)", string.Empty);
        }
        spawnedEffect.transform.position = position;

        return spawnedEffect;
    }

    /// <summary>
    /// New instances load from "Syvaza/Gameplay/" plus name directly, not from the Enemy or Effect
    /// subfolder the other methods use.
    /// </summary>
    public GameObject SpawnArrow(Vector3 position, string name)
    {
        GameObject container = transform.Find(name).gameObject;
        GameObject spawnedArrow = null;
        if (container.transform.childCount > 0)
        {
            spawnedArrow = container.transform.GetChild(0).gameObject;
            spawnedArrow.SetActive(true);
            spawnedArrow.transform.SetParent(null);
        }
        else
        {
            spawnedArrow = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/" + name), position, new Quaternion(0, 0, 0, 0));
            spawnedArrow.name = spawnedArrow.name.Replace("(Clone)", string.Empty);
        }
        spawnedArrow.transform.position = position;

        return spawnedArrow;
    }

    /// <summary>
    /// Loads from the Enemy folder but, unlike the enemy spawners, calls no Init and uses the exact
    /// requested position.
    /// </summary>
    public GameObject SpawnNocDocRan(Vector3 position, string name)
    {
        GameObject container = transform.Find(name).gameObject;
        GameObject spawnedNoc = null;
        if (container.transform.childCount > 0)
        {
            spawnedNoc = container.transform.GetChild(0).gameObject;
            spawnedNoc.SetActive(true);
            spawnedNoc.transform.SetParent(null);
        }
        else
        {
            spawnedNoc = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Enemy/" + name), position, new Quaternion(0, 0, 0, 0));
            spawnedNoc.name = spawnedNoc.name.Replace("(Clone)", string.Empty);
        }
        spawnedNoc.transform.position = position;

        return spawnedNoc;
    }

    /// <summary>
    /// Caps this container at 21 children: with 20 present the object is still pooled, and with 21
    /// it is destroyed. The local position is reset to zero so pooled objects sit on the container.
    /// </summary>
    public void RemoveObject(GameObject obj, string enemyName)
    {
        GameObject container = transform.Find(enemyName).gameObject;
        if (container.transform.childCount <= 20)
        {
            obj.transform.SetParent(container.gameObject.transform);
            obj.gameObject.name = (container.gameObject.name);
            obj.transform.localPosition = new Vector3(0, 0, 0);
            obj.SetActive(false);
        }
        else
        {
            Destroy(obj);
            Debug.Log("Destroy " + enemyName);
        }
    }

    /// <summary>
    /// Only stops a pending timed return; the object stays active where it is, and its dictionary
    /// entry is kept.
    /// </summary>
    public void StopRemove(GameObject ga, float waitTime, int childCount)
    {
        Coroutine running;
        if (removing.TryGetValue(ga, out running))
            StopCoroutine(running);
    }

    /// <summary>
    /// A second call for the same object replaces its dictionary entry, so StopRemove can cancel
    /// only the latest coroutine while an earlier one still runs.
    /// </summary>
    public void RemoveObject(GameObject ga, float waitTime, int childCount)
    {
        removing[ga] = StartCoroutine(CouRemoveObject(ga, waitTime, childCount));
    }

    /// <summary>
    /// After the wait the object may already be destroyed, which Unity's null check catches, or its
    /// name may no longer match any container, in which case nothing happens. The caller chooses
    /// the cap: with childCount 10 the object is pooled while the container holds 10 or fewer
    /// children. This path resets the world position, not the local one.
    /// </summary>
    IEnumerator CouRemoveObject(GameObject ga, float waitTime, int childCount)
    {
        yield return new WaitForSeconds(waitTime);
        if (ga != null && transform.Find(ga.name) != null)
        {
            GameObject container = transform.Find(ga.name).gameObject;
            if (container.transform.childCount <= childCount)
            {
                ga.transform.SetParent(container.gameObject.transform);
                ga.transform.position = Vector3.zero;
                ga.gameObject.name = (container.gameObject.name);
                ga.SetActive(false);
            }
            else
            {
                Destroy(ga);
            }
        }
    }

    /// <summary>
    /// Places the bee at the exact position, y included, and runs both EnemyManager.Init and
    /// BeeSon.Init on both the pooled and the new path.
    /// </summary>
    public GameObject SpawnBeeSon(string enemyName, Vector3 position)
    {
        GameObject container = transform.Find(enemyName).gameObject;
        GameObject spawnedEnemy = null;
        if (container.transform.childCount > 0)
        {
            spawnedEnemy = container.transform.GetChild(0).gameObject;
            spawnedEnemy.SetActive(true);
            spawnedEnemy.transform.SetParent(null);

            spawnedEnemy.transform.position = position;
            spawnedEnemy.GetComponent<EnemyManager>().Init();
            spawnedEnemy.GetComponent<BeeSon>().Init();
        }
        else
        {
            spawnedEnemy = Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/Enemy/" + enemyName));
            spawnedEnemy.transform.position = position;
            spawnedEnemy.name = spawnedEnemy.name.Replace("(Clone)", string.Empty);
            spawnedEnemy.GetComponent<EnemyManager>().Init();
            spawnedEnemy.GetComponent<BeeSon>().Init();
        }

        return spawnedEnemy;
    }
}
