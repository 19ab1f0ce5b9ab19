/*
 * Drives a melee enemy that chases the player along the x axis, attacks when close and reacts to
 * damage. Each frame Update picks a speed from the horizontal distance, mirrors the sprite to face
 * the player, then moves until within distanMax, after which timeStart counts up to lastTime and
 * Attack starts. Hit and HitForce apply damage through enemyManager and sometimes start a stagger.
 * Attack and the stagger coroutines raise enemyManager.isTransform, which pauses the movement
 * logic in Update until they finish. Die sets isDie, disables the collider and returns the object
 * to the pool after one second.
 */
using UnityEngine;
using ObServerDispatcher;
using System.Collections;
using Spine.Unity;

public class Assassin : MonoBehaviour {

	public EnemyManager enemyManager;
	/// <summary>
	/// Seconds spent within reach since the last attack; Update starts Attack once this reaches
	/// lastTime, and Attack resets it to 0.
	/// </summary>
	float timeStart;
	float lastTime;
	/// <summary>
	/// Reach at which the enemy stops chasing and attacks; Attack rolls a new value after each
	/// swing.
	/// </summary>
	public float distanMax;

	void Hit(float dmg)
	{
		// While the stagger clip is playing the hit is ignored, so a staggered enemy takes no
		// damage until BiTanCong ends.
		if(enemyManager.health>0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
		{
			if(enemyManager.ske.AnimationName != enemyManager.BiTanCong)
			{
				enemyManager.CaculatorDamage(dmg);
				this.PostEvent(EventID.show_combo_hit);
			}
			if(enemyManager.health >0)
			{
				// Random.Range on ints excludes the upper bound, giving 0..99, so 30 of 100 values
				// start a stagger.
				if(Random.Range(0,100)<30)
				{
					StartCoroutine(takeDamage());
				}
			}
			else
			{
				// Stops any running Attack or stagger coroutine so it cannot later switch the
				// animation back to run on a dead enemy.
				StopAllCoroutines();
				StartCoroutine(Die());
			}

		}

	}
	void HitForce(float dmg)
	{
		if(enemyManager.health>0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
		{
			if(enemyManager.ske.AnimationName != enemyManager.BiTanCong)
			{
				enemyManager.CaculatorDamage(dmg);
				this.PostEvent(EventID.show_combo_hit);
			}
			if(enemyManager.health >0)
			{
				if(Random.Range(0,100)<30)
				{
					StartCoroutine(takeDamageForce());
				}
			}
			else
			{
				StopAllCoroutines();
				StartCoroutine(Die());
			}

		}

	}
	IEnumerator Die()
	{
		enemyManager.hpDisplay.SetActive(false);
		this.PostEvent(EventID.enemy_dead,gameObject);
		gameObject.GetComponent<BoxCollider2D>().enabled =false;
		enemyManager.isDie =true;
		enemyManager.ske.state.SetAnimation(0,enemyManager.dead,false);
		yield return new WaitForSeconds(1);
		PoolingSystem.instance.RemoveEnemy(gameObject,gameObject.name);
	}
	IEnumerator takeDamage()
	{
		enemyManager.hpDisplay.SetActive(true);
		enemyManager.isTransform =true;
		enemyManager.ske.state.SetAnimation(0,enemyManager.BiTanCong,false);
		yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
		enemyManager.hpDisplay.SetActive(false);
		enemyManager.isTransform =false;
		enemyManager.ske.state.SetAnimation(0,enemyManager.run,true);
	}
	IEnumerator takeDamageForce()
	{
		enemyManager.hpDisplay.SetActive(true);
		enemyManager.isTransform =true;
		enemyManager.ske.state.SetAnimation(0,enemyManager.BiTanCong,false);
		// Knockback is away from the player: five frames of 0.05 give a 0.25 unit push, applied
		// while the stagger clip plays.
		if(transform.position.x > MainController.Instance.transform.position.x)
		{
			for (int i = 0; i < 5; i++) {
				
				gameObject.transform.position +=new Vector3(0.05f,0,0);
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			for (int i = 0; i < 5; i++) {
				gameObject.transform.position +=new Vector3(-0.05f,0,0);
				yield return new WaitForEndOfFrame();
			}
		}
		yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
		enemyManager.hpDisplay.SetActive(false);
		enemyManager.isTransform =false;
		enemyManager.ske.state.SetAnimation(0,enemyManager.run,true);
	}
	// Update is called once per frame
	void Update () {
		if (!GameManager.isStopAll)
		{
			// Distance is horizontal only; for example, enemy x=8 and player x=2 gives 6, which is
			// over 5, so the enemy runs at maxSpeed with faster animation.
			if(Distance() > 5)
			{
				enemyManager.speed = enemyManager.maxSpeed;
				enemyManager.ske.timeScale = 1.3f;
			}
			else
			{
				enemyManager.speed = enemyManager.minSpeed;
				enemyManager.ske.timeScale = 1;
			}
			if (!enemyManager.isDie && enemyManager.isTransform == false && enemyManager.isMove)
			{
				
				Vector3 direction = transform.localScale;
				// scale.x is 1 when the enemy is right of the player and -1 when left; equal x
				// keeps the previous facing.
				if (transform.position.x  > MainController.Instance.transform.position.x)
				{
					direction.x = 1f;
				}
				else if (transform.position.x < MainController.Instance.transform.position.x)
				{
					direction.x = -1f;
				}

				transform.localScale = direction;
				if (Distance() > distanMax) {
					transform.position = Vector3.MoveTowards(transform.position,
					new Vector3(MainController.Instance.transform.position.x,transform.position.y,
						transform.position.z),
					enemyManager.speed * Time.deltaTime);
				} else {
					timeStart+=Time.deltaTime;
					if(timeStart >= lastTime)
					{
						StartCoroutine(Attack());
					}
					
				}
			}

		}
	}
	float Distance()
	{
		return Vector3.Distance(transform.position,new Vector3(MainController.Instance.transform.position.x,transform.position.y,transform.position.z));
	}
	IEnumerator Attack()
	{
		enemyManager.isTransform =true;
		enemyManager.ske.state.SetAnimation(0,enemyManager.attack,false);
		yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
		enemyManager.ske.state.SetAnimation(0,enemyManager.run,true);
		// With enemyManager.distance = 2, the next reach is between 1.5 and 3, so consecutive
		// attacks start from varying ranges.
		distanMax = Random.Range(enemyManager.distance-0.5f, enemyManager.distance + 1);
		enemyManager.isTransform =false;
		timeStart =0;
		// Wait before the next attack is between 0 and 1 second of time spent within reach.
		lastTime=Random.Range(0,1f);

	}
}
