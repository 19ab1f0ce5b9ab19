/*
 * Drives the player character: keys in Update set the move direction and cycle the attachment in
 * the "Mark" slot, while FixedUpdate either pins the character to the boss or applies joystick
 * movement and a ground check. A Spine event named "combo" chains attack1 into attack2, and
 * attack2 into attack3, when the matching combo flag is set. Nothing runs once isDie is set.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class MainController : CharacterController {

    private static MainController instance;
    /// <summary>
    /// Index into listAmor of the attachment that the next Space press applies.
    /// </summary>
    private int i = 0;
    public MainController() { }
    private string[] listAmor = { "Mark", "Mark2", "Mark3", "Mark4", "Mark5" };
    public static MainController Instance {
        get {
            return instance;
        }
    }

    private void Awake() {
        // Instance returns the MainController whose Awake ran last, and Update calls through it.
        instance = this;
        infoPlayer = GameObject.Find("InfoPlayer");
        
    }

	void HandleEvent (TrackEntry trackEntry, Spine.Event e) {
		if (skeleton.AnimationName == attack1) {
			if (combo2 && e.Data.Name == "combo")
				skeleton.state.SetAnimation(0, attack2, true);
		}
		else if (skeleton.AnimationName == attack2 && combo3 && e.Data.Name == "combo")
			skeleton.state.SetAnimation(0, attack3, true);
	}
	
	void FixedUpdate () {
		if (!isDie) {
            if (isFollowBoss) {
                if (bossFourth != null) {
                    this.gameObject.transform.position = bossFourth.transform.position;
                }
            }
            else {
                MoveJoystick();

                // These checks read isJumping from the previous physics step, because it is
                // refreshed only below.
                if (skeleton.AnimationName == aniState && animComboRun && isJumping)
                    StartCoroutine(waitEnd());


                if (skeleton.AnimationName == aniStateJump && animComboRun && !isJumping)
                    StartCoroutine(waitEndJumpAttack());

                // isJumping is true while a 0.15-unit circle at the foot overlaps the "ground"
                // layer, and then jumAtk is reset to 1.
                isJumping = Physics2D.OverlapCircle(foot.transform.position, .15f, 1 << LayerMask.NameToLayer("ground"));
                if (isJumping) {
                    jumAtk = 1;
                }

            }
        }
	}

	// The keys are read once a frame: a key's down and up last one frame, which a physics step may miss or see twice.
	void Update () {
		if (!isDie && !isFollowBoss) {
            if (Input.GetKeyDown(KeyCode.A)) {
                Instance.SetMoveLeft(true);
            }
            else if (Input.GetKeyDown(KeyCode.D)) {
                Instance.SetMoveLeft(false);
            }

            if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D)) {
                Instance.StopMoving();
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                skeleton.skeleton.SetAttachment("Mark", listAmor[i]);
                i++;
                // After Mark5 is applied at i = 4, i becomes 5 and wraps to 0, so the next press
                // applies Mark again.
                if (i > 4) {
                    i = 0;
                }
            }
        }
	}
}
