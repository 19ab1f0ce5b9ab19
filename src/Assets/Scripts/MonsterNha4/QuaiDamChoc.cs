/*
 * Drives a melee enemy that walks along x toward MainController.Instance and attacks once within
 * enemyManager.distance. Update picks a fast or slow speed from the horizontal distance, then
 * moves or advances the attack timer. Attack, takeDamage and takeDamageForce hold
 * enemyManager.isTransform while their animations play, which pauses movement and new attacks. Hit
 * and HitForce damage through enemyManager, roll a 30% reaction, and on death stop every coroutine
 * before Die returns the object to PoolingSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObServerDispatcher;
using Spine.Unity;

public class QuaiDamChoc : MonoBehaviour {
  public EnemyManager enemyManager;
  public float distanMax;
  private float timeStart;
  private float lastTime;




  void Hit(float dmg) {
    // Hits are ignored after death and while the BiTanCong reaction is current.
    if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong) {
      enemyManager.CaculatorDamage(dmg);
      this.PostEvent(EventID.show_combo_hit);
      if (enemyManager.health > 0) {
        if (Random.Range(0, 100) < 30) {
          StartCoroutine(takeDamage());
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

  void HitForce(float dmg) {
    if (enemyManager.health > 0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong) {
      enemyManager.CaculatorDamage(dmg);
      this.PostEvent(EventID.show_combo_hit);
      if (enemyManager.health > 0) {
        if (Random.Range(0, 100) < 30) {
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
    gameObject.GetComponent<BoxCollider2D>().enabled = false;
    enemyManager.isDie = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.dead, false);
    // Pooling waits until the dead animation completes.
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
    // Knocks the enemy 0.05 units per frame away from the player for five frames, 0.25 units in
    // all.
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
    enemyManager.isTransform = false;
    enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
  }
  // Update is called once per frame
  void Update() {
    if (!GameManager.isStopAll) {
      // Runs even after death and while isTransform is set. Beyond 5 units speed becomes maxSpeed
      // and the animation plays at 1.3×; otherwise speed is minSpeed at normal rate.
      if (Distance() > 5f) {
        enemyManager.speed = enemyManager.maxSpeed;
        enemyManager.ske.timeScale = 1.3f;
      }
      else {
        enemyManager.speed = enemyManager.minSpeed;
        enemyManager.ske.timeScale = 1f;
      }
      if (enemyManager.isDie == false) {
        Vector3 scale = transform.localScale;
        if (transform.position.x > MainController.Instance.transform.position.x) {
          scale.x = 1;
        }
        else if (transform.position.x < MainController.Instance.transform.position.x) {
          scale.x = -1;
        }
        transform.localScale = scale;
        // Movement and attacks also require enemyManager.isMove.
        if (!enemyManager.isTransform && enemyManager.isMove) {
          if (Distance() > enemyManager.distance) {
            // Moves only along x toward the player, keeping its own y and z.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z), enemyManager.speed * Time.deltaTime);
          }
          else {
            // lastTime starts at 0, so the first attack starts on the first frame in range. Attack
            // sets isTransform before yielding, which stops repeat starts.
            timeStart += Time.deltaTime;
            if (timeStart >= lastTime) {
              StartCoroutine(Attack());
            }
          }
        }
      }
    }
  }

  float Distance() {
    // The player's y and z are replaced with this enemy's own, so only the x gap counts: enemy at
    // (3,1), player at (0,4) gives 3.
    return Vector3.Distance(transform.position, new Vector3(MainController.Instance.transform.position.x, transform.position.y, transform.position.z));
  }

  IEnumerator Attack() {
    enemyManager.isTransform = true;
    enemyManager.ske.state.SetAnimation(0, enemyManager.attack, false);
    yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
    enemyManager.ske.state.SetAnimation(0, enemyManager.run, true);
    distanMax = enemyManager.distance;
    enemyManager.isTransform = false;
    timeStart = 0;
    // The next attack waits a random 0 to 1 second once back in range.
    lastTime = Random.Range(0f, 1f);
  }
}
