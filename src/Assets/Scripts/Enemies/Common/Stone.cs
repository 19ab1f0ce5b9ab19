/*
 * Drives a rolling stone hazard that moves left toward a fixed point and is removed on reaching x
 * -9.3, on touching the player, or when its health runs out. Its AudioSource mute follows
 * SoundManager.soundOff on Awake and on every OnEnable, so reused pooled stones pick up the
 * current setting. Die mutes that source, plays stoneSound through SoundManager, and returns the
 * object to the pool after the dead clip ends. Hits never stagger it and only show the health bar
 * for half a second.
 */
using UnityEngine;
using ObServerDispatcher;
using System.Collections;
using Spine.Unity;
public class Stone : MonoBehaviour {

	public EnemyManager enemyManager;
	[SerializeField]
	AudioClip stoneSound;
	[SerializeField]
	AudioSource audioS;

	void Awake()
	{
		if(SoundManager.Instance.soundOff){
			audioS.mute = true;
		}
	}

	void OnEnable() {
		// Runs on every enable, covering objects reactivated from the pool after Awake has already
		// run.
		audioS.mute = SoundManager.Instance.soundOff;
	}

	// Update is called once per frame
	void Update () {
		if (!GameManager.isStopAll)
		{
			if (!enemyManager.isDie)
			{
				if (enemyManager.isMove)
				{
					// The stone is removed at x -9.3, before it reaches the target x of -10.
					if (transform.position.x <= -9.3f) {
						StartCoroutine(Die());
						// Die sets isDie before its first yield, so the next Update skips this
						// branch and Die is not started again.
						return;
					} else if (transform.position != new Vector3(-10f, -0.324f, 0)) {
						// Rolls toward a fixed point at minSpeed regardless of where the player
						// is.
						transform.position = Vector3.MoveTowards(transform.position,
						new Vector3(-10f, -0.324f, 0),
						enemyManager.minSpeed * Time.deltaTime);
					}
				}
			}
		}
	}
	IEnumerator Die()
	{
		// Mutes this stone's own source; the break sound is played through SoundManager instead.
		audioS.mute = true;
		gameObject.GetComponent<BoxCollider2D>().enabled =false;
		this.PostEvent(EventID.enemy_dead,gameObject);
		enemyManager.isDie =true;
		SoundManager.Instance.PlaySound(stoneSound);
		enemyManager.ske.state.SetAnimation(0,enemyManager.dead,false);
		yield return new WaitForSpineAnimationComplete(enemyManager.ske.state.GetCurrent(0));
		PoolingSystem.instance.RemoveEnemy(gameObject,gameObject.name);
	}
	void OnTriggerEnter2D(Collider2D collider) {
		if(collider.tag=="Player")
		{
			// Passes this stone's damage to the player's HitForce; DontRequireReceiver keeps the
			// call from raising an error if nothing handles it.
			collider.SendMessage("HitForce",enemyManager.damage,SendMessageOptions.DontRequireReceiver);
			StartCoroutine(Die());
			print("kill player");
		}
	}
	void Hit(float dmg)
	{
		if(enemyManager.health>0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
		{
			enemyManager.CaculatorDamage(dmg);
			this.PostEvent(EventID.show_combo_hit);
			if(enemyManager.health >0)
			{
				// Unlike the other enemies there is no chance roll; every surviving hit only
				// flashes the health bar.
				StartCoroutine(takeDamage());
			}
			else
			{
				StopAllCoroutines();
				StartCoroutine(Die());
			}
		}
	}
	void HitForce(float dmg)
	{
		if(enemyManager.health>0 && enemyManager.ske.AnimationName != enemyManager.BiTanCong)
		{
			enemyManager.CaculatorDamage(dmg);
			this.PostEvent(EventID.show_combo_hit);
			if(enemyManager.health >0)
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
	IEnumerator takeDamage()
	{
		enemyManager.hpDisplay.SetActive(true);
		// Health bar stays visible for half a second after each hit.
		yield return new WaitForSeconds(0.5f);
		enemyManager.hpDisplay.SetActive(false);
	}
	IEnumerator takeDamageForce()
	{
		enemyManager.hpDisplay.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		enemyManager.hpDisplay.SetActive(false);
	}
	float Distance()
	{
		return Vector3.Distance(transform.position,MainController.Instance.transform.position);
	}
}
