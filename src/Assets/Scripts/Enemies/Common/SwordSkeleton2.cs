/*
 * Sends this enemy's damage and position to any collider not tagged Enemy as it enters the
 * trigger.
 */
using UnityEngine;
using Spine.Unity;
public class SwordSkeleton2 : MonoBehaviour {

	public EnemyManager enemyManager;

	void OnTriggerEnter2D(Collider2D collider) {
		if(collider.tag !="Enemy")
		{
			
			SendDamage data = new SendDamage(enemyManager.damage,
				enemyManager.CaculatorPosition());
			collider.SendMessage("HitForceSkeleton", data,SendMessageOptions.DontRequireReceiver);
			
		}
	}
}
