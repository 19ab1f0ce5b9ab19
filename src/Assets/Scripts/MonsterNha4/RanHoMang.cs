/*
 * Drives an enemy that keeps a horizontal distance band from the player, fires a pooled projectile
 * when inside the band, and reacts to damage. Update steers it each frame unless
 * enemyManager.isTransform is set; the Attack, takeDamageForce and Die coroutines raise that flag
 * while their Spine animations play, which freezes movement. Die sets isDie, which stops Update
 * entirely, and finally returns the object to PoolingSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;
using Spine.Unity;

public class RanHoMang : MonoBehaviour {
  public EnemyManager enemyManager;
  public Transform posShoot;
  private float timeStart;
  private float lastTime;
  private float distanceMax = 5f;
  private float distanceMin = 4f;
  [SpineAnimation] public string sauTanCong;

  /// <summary>
  /// On a killing hit, StopAllCoroutines cancels any running attack or hurt animation so Die's dead
  /// animation is not overwritten.
  /// </summary>
  void Hit(float dmg) {
    if (enemyManager.health > 0) {
      enemyManager.CaculatorDamage(dmg);
      this.PostEvent(EventID.show_combo_hit);
      if (enemyManager.health > 0) {
      }
      else {
        StopAllCoroutines();
        StartCoroutine(Die());
      }
    }
  }

  void HitForce(float dmg) {
    // Damage is ignored while the BiTanCong animation is already playing, so repeated forced hits
    // cannot restart the stagger.
    if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong) {
      enemyManager.CaculatorDamage(dmg);
      this.PostEvent(EventID.show_combo_hit);
      if (enemyManager.health > 0) {
        // Random.Range with ints excludes 100, so values 0 to 49 of 0 to 99 give a 50% chance to
        // stagger.
        if (Random.Range(0, 100) < 50) {
          StartCoroutine(takeDamageForce());
        }

      }
      else {
        StopAllCoroutines();
        StartCoroutine(Die());
      }
    }
  }

  IEnumerator Die() {
    enemyManager.hpDisplay.SetActive(false);
    this.PostEvent(EventID.enemy_dead, gameObject);
    // Disabling the collider stops further hits during the dead animation, before the object is
    // pooled once it completes.
    gameObject.GetComponent<BoxCollider2D>().enabled = false;
    enemyManager.isDie = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    PoolingSystem.instance.RemoveEnemy(gameObject, gameObject.name);
  }





  IEnumerator takeDamage() {
    enemyManager.hpDisplay.SetActive(true);
    enemyManager.isTransform = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    enemyManager.hpDisplay.SetActive(false);
    enemyManager.isTransform = false;
    enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
  }

  IEnumerator takeDamageForce() {
    enemyManager.hpDisplay.SetActive(true);
    enemyManager.isTransform = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    enemyManager.hpDisplay.SetActive(false);
    enemyManager.isTransform = false;
    enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
  }
  // Update is called once per frame
  void Update() {
    if (!GameManager.isStopAll) {
      if (enemyManager.isDie == false) {
        Vector3 scale = transform.localScale;
        // When both x positions are equal, the previous facing is kept.
        if (transform.position.x > MainController.Instance.transform.position.x) {
          scale.x = 1;
        }
        else if (transform.position.x < MainController.Instance.transform.position.x) {
          scale.x = -1;
        }
        transform.localScale = scale;
        if (!enemyManager.isTransform) {
          if (Distance() > distanceMax) {
            enemyManager.ske.skeleton.flipX = false;
            enemyManager.ske.timeScale = 1f;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.minSpeed * Time.deltaTime);
          }
          else if (Distance() < distanceMin) {
            enemyManager.ske.timeScale = 1.8f;
            enemyManager.ske.skeleton.flipX = true;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x + distanceMax * transform.localScale.x, transform.position.y, transform.position.z), enemyManager.maxSpeed * Time.deltaTime);
          }
          else {
            // Inside the band, time accumulates until the random delay passes; lastTime starts at
            // 0, so the first attack fires as soon as the band is reached.
            timeStart += Time.deltaTime;
            if (timeStart >= lastTime) {
              StartCoroutine(Attack());
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Measures only horizontal separation, because the target copies this object's own y and z.
  /// </summary>
  float Distance() {
    return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
  }
  IEnumerator Attack() {
    enemyManager.ske.timeScale = 1f;
    enemyManager.ske.skeleton.flipX = false;
    // Set before the first yield so the next Update cannot start a second Attack.
    enemyManager.isTransform = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    enemyManager.ske.state.SetAnimation(0, sauTanCong, false);
    GameObject ga = PoolingSystem.instance.SpawnArrow(posShoot.position, "NocDocRan");
    ga.GetComponent<NocDocRan>().dmg = enemyManager.damage;
    if (transform.position.x > MainController.Instance.transform.position.x) {
      ga.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
    }
    else if (transform.position.x < MainController.Instance.transform.position.x) {
      ga.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
    }
    // Force direction follows facing: with scale.x 1 (enemy right of player) the force is -200,
    // pushing the projectile left toward the player.
    ga.GetComponent<Rigidbody2D>().AddForce(new Vector2(-200f * transform.localScale.x, 0f));
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    float[] listRange = { 3f, 4f, 5f };
    // Picks a new band each attack, for example distanceMax 4 gives a band of 3 to 4, and a new
    // delay of 1 to 3 seconds.
    distanceMax = listRange[Random.Range(0, listRange.Length)];
    distanceMin = distanceMax - 1f;
    timeStart = 0;
    lastTime = Random.Range(1f, 3f);
    enemyManager.isTransform = false;
  }
}
