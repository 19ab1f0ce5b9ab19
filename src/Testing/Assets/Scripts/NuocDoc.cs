/*
 * Contact-hazard enemy that dies on touching the player, the ground or a SpawnEnemy object,
 * sending enemyManager.damage to the player as a HitForce message.
 */
using UnityEngine;
using ObServerDispatcher;
using System.Collections;
using Spine.Unity;

public class NuocDoc : MonoBehaviour {
	public EnemyManager enemyManager;
	[SerializeField]
	AudioClip stoneSound;
    [SerializeField]
    AudioSource audioS;
     private void Awake()
    {

        if (SoundManager.Instance.soundOff)
        {
            audioS.mute = true;
        }
    }
    /// <summary>
    /// Resets rotation and resyncs the mute flag each time the pooled object is enabled again.
    /// </summary>
    private void OnEnable()
    {
        audioS.mute = SoundManager.Instance.soundOff;
        transform.localEulerAngles = new Vector3(0,0,0);
    }
    /// <summary>
    /// Mutes its own source and plays the stone sound through SoundManager. Disabling the collider
    /// stops further contacts while the dead animation runs before the object returns to the pool.
    /// </summary>
    IEnumerator Die()
    {
            audioS.mute = true;    
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		this.PostEvent (EventID.enemy_dead, gameObject);
		enemyManager.isDie = true;
			SoundManager.Instance.PlaySound (stoneSound);
			enemyManager.ske.state.SetAnimation(0,enemyManager.dead,false);
			yield return new WaitForSpineAnimationComplete (enemyManager.ske.state.GetCurrent (0));
			PoolingSystem.instance.RemoveEnemy(gameObject ,gameObject.name);

	}
	void OnCollisionEnter2D(Collision2D collider){
		if (collider.gameObject.tag == "Player") {
			collider.gameObject.SendMessage ("HitForce",enemyManager.damage ,SendMessageOptions.DontRequireReceiver);
			StartCoroutine (Die ());
			print ("kill player");
		} else if (collider.gameObject.tag == "ground") {
			StartCoroutine (Die ());
			print ("kill spawn enemy");
		}
        else if (collider.gameObject.tag == "SpawnEnemy")
        {
            StartCoroutine(Die());
            print("kill spawn enemy");
        }
    }
}
