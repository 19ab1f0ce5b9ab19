/*
 * Sends the boss's damage and CaculatorPosition result to any Player-tagged collider entering the
 * trigger.
 */
using UnityEngine;

public class SwordBoss5 : MonoBehaviour {
  public boss5 bossManager;
  private void OnTriggerEnter2D(Collider2D collider) {
    if (collider.tag == "Player") {
      SendDamage sendDamage = new SendDamage(bossManager.damage, bossManager.CaculatorPosition());

      collider.SendMessage("HitForceSkeleton", sendDamage, SendMessageOptions.DontRequireReceiver);
    }
  }
}
