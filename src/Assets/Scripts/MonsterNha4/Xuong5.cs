/*
 * Drives a melee enemy that walks along x toward MainController.Instance and attacks when within
 * distanMax. Update faces and moves only while neither dead nor enemyManager.isTransform. Attack
 * picks one of two attack animations and rerolls distanMax and the attack delay. Hit and HitForce
 * damage through enemyManager and roll a 20% reaction. On death they stop every coroutine before
 * Die returns the object to PoolingSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;
using Spine.Unity;

public class Xuong5 : MonoBehaviour {
  public EnemyManager enemyManager;
  public float distanMax;
  private float timeStart;
  private float lastTime;
  private float rota;
  Vector3 tg;
  [SpineAnimation] public string attack2;
  [SpineAnimation] public string rising;

  // Update is called once per frame
  void Update() {
    if (!GameManager.isStopAll) {
      // The isTransform check also freezes facing during attacks and reactions.
      if (enemyManager.isDie == false && !enemyManager.isTransform) {
        Vector3 scale = transform.localScale;
        if (transform.position.x > MainController.Instance.transform.position.x) {
          scale.x = 1;
        }
        else if (transform.position.x < MainController.Instance.transform.position.x) {
          scale.x = -1;
        }
        transform.localScale = scale;
        if (enemyManager.isMove) {
          // Approaches at minSpeed until within distanMax, then advances the attack timer instead
          // of moving.
          if (Distance() > distanMax) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.minSpeed * Time.deltaTime);
          }
          else {
            timeStart += Time.deltaTime;
            // lastTime starts at 0, so the first attack starts on the first frame in range. Attack
            // sets isTransform before yielding, so no second attack starts during it.
            if (timeStart >= lastTime) {
              StartCoroutine(Attack());
            }
          }
        }
      }
    }
  }

  float Distance() {
    // Only the x gap counts, since the player's y and z are replaced with this enemy's own.
    return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
  }

  IEnumerator Attack() {
    string[] listAtk = { attack2, enemyManager.attack };
    enemyManager.isTransform = true;
    // Integer Random.Range excludes the length, so the index is 0 or 1 with equal chance.
    enemyManager.ske.state.SetAnimation(0, listAtk[Random.Range(0, listAtk.Length)], false);
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    // Next approach range: with enemyManager.distance 2, distanMax lands between 1.5 and 3.
    distanMax = Random.Range(enemyManager.distance - 0.5f, enemyManager.distance + 1f);
    enemyManager.isTransform = false;
    timeStart = 0;
    // After that, an attack waits 0.5 to 1 second in range.
    lastTime = Random.Range(0.5f, 1f);
  }

  void Hit(float dmg) {
    // Hits are ignored after death and while BiTanCong is the current animation.
    if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong) {
      enemyManager.CaculatorDamage(dmg);
      this.PostEvent(EventID.show_combo_hit);
      if (enemyManager.health > 0) {
        // Values 0..19 out of 0..99 give a 20% chance of a reaction.
        if (Random.Range(0, 100) < 20) {
          StartCoroutine(takeDamage());
        }

      }
      else {
        StopAllCoroutines();
        StartCoroutine(Die());
      }
    }
  }

  void HitForce(float dmg) {
    if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong) {
      enemyManager.CaculatorDamage(dmg);
      this.PostEvent(EventID.show_combo_hit);
      if (enemyManager.health > 0) {
        if (Random.Range(0, 100) < 20) {
          StartCoroutine(takeDamageForce());
        }

      }
      else {
        // Stopping coroutines first keeps an Attack or reaction from overriding the dead state
        // afterwards.
        StopAllCoroutines();
        StartCoroutine(Die());
      }
    }
  }

  IEnumerator Die() {
    enemyManager.hpDisplay.SetActive(false);
    this.PostEvent(EventID.enemy_dead, gameObject);

    gameObject.GetComponent<BoxCollider2D>().enabled = false;
    enemyManager.isDie = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    // Pooling waits until the dead animation completes.
    PoolingSystem.instance.RemoveEnemy(gameObject, gameObject.name);
  }





  IEnumerator takeDamage() {
    enemyManager.hpDisplay.SetActive(true);
    enemyManager.isTransform = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    enemyManager.hpDisplay.SetActive(false);
    // Restores normal animation speed before resuming the run loop.
    enemyManager.ske.timeScale = 1f;
    enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    enemyManager.isTransform = false;
  }

  IEnumerator takeDamageForce() {
    enemyManager.hpDisplay.SetActive(true);
    enemyManager.isTransform = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.BiTanCong, false);
    // Pushes 0.05 units per frame away from the player for five frames, 0.25 units in all.
    if (transform.position.x > MainController.Instance.transform.position.x) {
      for (int i = 0; i < 5f; i++) {
        gameObject.transform.position += new Vector3(0.05f, 0f, 0f);
        yield return new WaitForEndOfFrame();
      }
    }
    else {
      for (int i = 0; i < 5f; i++) {
        gameObject.transform.position -= new Vector3(0.05f, 0f, 0f);
        yield return new WaitForEndOfFrame();
      }
    }
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    enemyManager.hpDisplay.SetActive(false);
    enemyManager.ske.timeScale = 1f;
    enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    enemyManager.isTransform = false;
  }
}
