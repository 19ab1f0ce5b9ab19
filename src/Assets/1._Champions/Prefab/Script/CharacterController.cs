/*
 * Drives a player hero built on a Spine skeleton and a Rigidbody2D. It covers joystick movement,
 * single and double jumps, ground and air attack combos, three skills, damage reactions, death and
 * revival, and equipment visuals. Most actions check and set a shared group of flags (isDie,
 * isSkilling, isTransform, isAttacking, combo1-4) to decide whether they may start. backState,
 * HoiSinh and ComboJoystick clear those flags to return the hero to idle. Health shows up as the
 * fill amount of child 1 of infoPlayer, and game-wide effects are sent as ObServerDispatcher
 * events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using ObServerDispatcher;

public abstract class CharacterController :MonoBehaviour
{
	public bool isMove;
	public bool isDie;
	public bool isTransform;
	public GameObject infoPlayer;
	public string namePlayer;

	/// <summary>
	/// Base horizontal speed in units per second; Init adds a percentage of it for each support
	/// item.
	/// </summary>
	[SerializeField]	protected float moveSpeed;
	/// <summary>
	/// Vertical force for Jump, and the speed scale for the scripted arcs in JumpRoutine and
	/// Combo4.
	/// </summary>
	public float jumPower=20;
	public int damage;
	/// <summary>
	/// Step of the ground combo, from 1 to 4; combo() reads it to decide which combo flag the next
	/// press queues, and endAnim advances it.
	/// </summary>
	public int atk = 1;
	/// <summary>
	/// Step of the air combo; NhayTanCong only acts while this is 1, and endAnimJumpAttack moves it
	/// to 2 or 3.
	/// </summary>
	public int jumAtk = 1;
	public int hp;
	public int fullhp;
	public int def;

	public SkeletonAnimation skeleton;
	[Header("--- ANIMATION ---")]
	[SpineAnimation] 		public string idle;
	[SpineAnimation]		public string run;
	[SpineAnimation]		public string die;
	[SpineAnimation]		public string skill1;
	[SpineAnimation]		public string jump;
	[SpineAnimation]		public string jump2;
	[SpineAnimation]		public string skill2;
	[SpineAnimation]		public string skill3;
	[SpineAnimation]		public string BiTanCong;
	[SpineAnimation]		public string BiTanCong2;
	[SpineAnimation]		public string attack1;
	[SpineAnimation]		public string attack2;
	[SpineAnimation]		public string attack3;
	[SpineAnimation]		public string attack4;
	[SpineAnimation]		public string hold1;
	[SpineAnimation]		public string hold2;
	[SpineAnimation]		public string hold3;
	[SpineAnimation]		public string jumpAttack1;
	[SpineAnimation]		public string jumpAttack2;
	[SpineAnimation]		public string jumpAttack3;
	/// <summary>
	/// Set to false while waitEnd or waitEndJumpAttack waits for a combo animation to finish; Jump
	/// needs it true for the first jump branch.
	/// </summary>
	public bool animComboRun = true;

	[SerializeField] AudioClip clipAtk1;
	[SerializeField] AudioClip clipAtk2;
	[SerializeField] AudioClip clipAtk3;
	[SerializeField] AudioClip clipAtk4;
	[SerializeField] AudioClip clipJumpAtk1;
	[SerializeField] AudioClip clipJumpAtk2;
	[SerializeField] AudioClip clipJumpAtk3;
	[SerializeField] AudioClip clipJump1;
	[SerializeField] AudioClip clipJump2;
	[SerializeField] AudioClip clipSkill1;
	[SerializeField] AudioClip clipSkill2;
	[SerializeField] AudioClip clipSkill3;
	[SerializeField] AudioClip clipDie;
	public bool isHold;
	public bool isJumping;
	public bool isAttacking;
	public int countJump;
	/// <summary>
	/// Horizontal bounds for localPosition.x, applied after every joystick move; MoveStartGame
	/// replaces them once the intro walk ends.
	/// </summary>
	public float maxX;
	public float minX;

	/// <summary>
	/// Combo flags: combo1 marks a running first hit, and combo2-4 are queued follow-ups that
	/// endAnim or endAnimJumpAttack use when the current animation completes.
	/// </summary>
	public bool combo1;
	public bool combo2;
	public bool combo3;
	public bool combo4;


	public string aniState;
	public string aniStateJump;

	public bool moveLeft;
	public bool moveRight;

	public bool isSkilling;
	public bool bigDamage;
	public Rigidbody2D rig;
	public GameObject foot;
	public bool doubleJump;
	public bool isComboAttack;
	/// <summary>
	/// Each shake table holds delays in seconds before a camera shake: indexes 0-2 are used by
	/// skill1-3 through SwitchSkillHeroShake, and index 3 by the fourth ground combo hit.
	/// </summary>
	private float[] timeShakeJord = {0.3f, 0.8f, 0.9f, 0.7f};
	private float[] timeShakeRuin = {0.8f, 0.1f, 1.8f, 0.5f};
	private float[] timeShakeBlaze = {0.3f, 0.3f, 1f, 1f};
    private float[] timeShakeKuang = {0.8f, 0.6f, 1f, 1f};
    /// <summary>
    /// Table in use for shakes; SetWeaponHero replaces it with the table of the equipped hero, and
    /// a hero name it does not match keeps these values.
    /// </summary>
    private float[] timeShakeHero = {0.8f, 0.6f, 1f, 1f};

    /// <summary>
    /// Delays in seconds before delayForcfe pushes the body during combo hits 3 and 4; timeAtk1 and
    /// timeAtk2 are not read in this class.
    /// </summary>
    public float timeAtk1, timeAtk2, timeAtk3, timeAtk4;

	public bool isFollowBoss;
	public GameObject bossFourth;
	/// <summary>
	/// Returns to the idle animation unless dead, and clears isTransform so movement and attacks
	/// are allowed again.
	/// </summary>
	public virtual void IdleAnimaton()
	{
		if (!isDie)
		{
			isTransform = false;
			skeleton.AnimationName = idle;

		}
	}


	/// <summary>
	/// Moves right by moveSpeed times the frame time and faces right. When isJumping is false and
	/// the run animation is playing, the animation is switched to jump; when isJumping is true, the
	/// run animation is set.
	/// </summary>
	public virtual void MoveForward()
	{
		if (!isJumping)
        {

			if (skeleton.AnimationName == run)
			{
				skeleton.AnimationName = jump;
			}
			transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
		}
		else
        {
			skeleton.AnimationName = run;
			transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
		}
		// Clamps after the translate, so one frame of movement can never leave the hero outside
		// minX..maxX.
		transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, minX, maxX), transform.localPosition.y, transform.localPosition.z);
		skeleton.skeleton.FlipX = false;
	}

	/// <summary>
	/// Mirror of MoveForward: moves left and flips the skeleton before the same clamp to
	/// minX..maxX.
	/// </summary>
	public virtual void MoveBackward()
	{
		if (!isJumping)
		{

			if (skeleton.AnimationName == run)
			{
				skeleton.AnimationName = jump;
			}
			transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
		}
		else
		{
			skeleton.AnimationName = run;
			transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
		}
		skeleton.skeleton.FlipX = true;
		transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, minX, maxX), transform.localPosition.y, transform.localPosition.z);
	}

	/// <summary>
	/// Handles both jump presses and is blocked by death, skills, hit reactions and any combo flag.
	/// The first branch needs isJumping, animComboRun and no pending double jump, and sets
	/// doubleJump. A later press then takes the second branch, which clears doubleJump, so at most
	/// two impulses are added per cycle.
	/// </summary>
	public virtual void Jump()
	{
		if (!isDie && !isSkilling && !isTransform && !combo1 && !combo2 && !combo3 && !combo4)
		{
			if (isJumping && animComboRun && !doubleJump)
			{
				skeleton.AnimationName = jump;
				SoundManager.Instance.PlaySound(clipJump1);
				
				doubleJump = true;
				rig.AddForce(new Vector2(rig.velocity.x, jumPower));

			}
			else if(doubleJump)
			{
				skeleton.AnimationName = jump2;
				SoundManager.Instance.PlaySound(clipJump2);

				doubleJump = false;
				// Zeroing vertical velocity first makes the second jump height independent of
				// whether the body was rising or falling, at 80% of jumPower.
				rig.velocity = new Vector2(rig.velocity.x, 0);
				rig.AddForce(new Vector2(rig.velocity.x, jumPower * 0.8f));
			}
		}
	}

	public virtual void MoveOnJumping()
	{

	}
	

	/// <summary>
	/// Applies plain damage. While isSkilling is true the hero takes no damage and only shows the
	/// block effect. A hit is also skipped while a BiTanCong or BiTanCong2 reaction is playing,
	/// which gives brief invulnerability. Death is checked in both cases, once hp reaches 0 or
	/// below.
	/// </summary>
	public virtual void Hitted(int damage)
	{
		if (hp > 0)
		{
			if (!isSkilling)
			{
				if (skeleton.AnimationName != BiTanCong2 && skeleton.AnimationName != BiTanCong)
				{
					hp = hp - damage;
					HP();
					// Pooled damage number and blood effect are each handed back to the pool with
					// RemoveObject after 0.5 s.
					GameObject hpPlayer = PoolingSystem.instance.SpawnHP(gameObject.transform.position, damage + "", "hpPlayer");
					PoolingSystem.instance.RemoveObject(hpPlayer, 0.5f, 30);
					GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
					PoolingSystem.instance.RemoveObject(blood, 0.5f, 30);
					// Below 30% fill (for example 250 of 1000 hp gives 0.25), the low-health blood
					// effect event is posted after each hit.
					if (infoPlayer.transform.GetChild(1).GetComponent<Image>().fillAmount < 0.3f)
					{
						this.PostEvent(EventID.blodd_effect);
					}
				}
			}
			else
			{
				SoundManager.Instance.PlaySound(SoundManager.Instance.blockDmg);
				GameObject invu = PoolingSystem.instance.SpawnInvu(gameObject.transform.position, "invulnerable");
				PoolingSystem.instance.RemoveObject(invu, 0.5f, 30);
			}
			if (hp <= 0)
			{
				isDie = true;
				Die();
			}
		}
	}

	/// <summary>
	/// StopAllCoroutines cancels any hit reaction, attack or jump coroutine, so none of them can
	/// call backState or change animations after death.
	/// </summary>
	public virtual void Die()
	{
		StopAllCoroutines();
		StartCoroutine(dead());
	}

	/// <summary>
	/// Fill is hp divided by fullhp as a float: 850 of 1700 gives 0.5. Negative hp after a killing
	/// blow gives a negative value, which the Image treats as empty. A fullhp of 0 would give an
	/// infinite or NaN value rather than an exception.
	/// </summary>
	public virtual void HP()
	{
		infoPlayer.transform.GetChild(1).GetComponent<Image>().fillAmount = (float)hp / fullhp;
	}

	/// <summary>
	/// Scripted jump over a fixed 1.2 s with no physics. Upward speed falls linearly from
	/// jumPower*0.6 to 0 over 0.6 s, then downward speed rises the same way. Each half covers
	/// jumPower*0.18 units, which is 3.6 with jumPower 20. Afterward y is snapped to the starting
	/// value to remove frame-time drift, and backState resets the flags.
	/// </summary>
	public IEnumerator JumpRoutine()
	{
		isJumping = true;
		skeleton.state.SetAnimation(0, jump, false);
		Vector3 pos = this.transform.localPosition;
		float jumpTime = 1.2f;
		float hafl = jumpTime * 0.5f;
		{
			float t = 0;
			while (t < hafl)
			{
				float d = jumPower * (hafl - t);
				this.transform.Translate(d * Time.deltaTime * Vector3.up);
				yield return null;
				t += Time.deltaTime;
			}
		}
		{
			float t = 0;
			while (t < hafl)
			{
				float d = jumPower * t;
				this.transform.Translate(d * Time.deltaTime * Vector3.down);
				yield return null;
				t += Time.deltaTime;
			}
		}
		this.transform.position = new Vector3(this.transform.position.x, pos.y, this.transform.position.z);

		isJumping = false; 
		skeleton.state.SetAnimation(0, idle, true);

		backState();
	}

	/// <summary>
	/// Intro walk: SetMoveLeft(false) also sets moveRight, so MoveJoystick walks the hero right for
	/// 2.5 s. Then the hero stops, the play bounds are set to -10.5..13, and StartGame is posted.
	/// </summary>
	public IEnumerator MoveStartGame()
    {
		SetMoveLeft(false);
		yield return new WaitForSeconds(2.5f);
		this.StopMoving();

		minX = -10.5f;
		maxX = 13;
		this.PostEvent(EventID.StartGame);
	} 
	#region Die
	/// <summary>
	/// Death sequence. It halts the game through GameManager.isStopAll and halves timeScale, so the
	/// scaled 1 s wait takes about 2 real seconds. The camera field of view drops by 1 each frame
	/// until it reaches 40 or less, then rises by 2 each frame until it reaches at least 60. After
	/// that the view is set to exactly 60, time is restored and result_lose is posted.
	/// </summary>
	private IEnumerator dead()
	{
		GameManager.isStopAll = true;
		rig.isKinematic = false;
		SoundManager.Instance.PlaySound(clipDie);
		Time.timeScale = 0.5f;
		isDie = true;
		skeleton.state.SetAnimation(0, die, false);
		do
		{
			Camera.main.GetComponent<Camera>().fieldOfView = Camera.main.GetComponent<Camera>().fieldOfView - 1;
			yield return new WaitForEndOfFrame();
		} while (Camera.main.GetComponent<Camera>().fieldOfView > 40);
		yield return new WaitForSeconds(1);
		do
		{
			Camera.main.GetComponent<Camera>().fieldOfView = Camera.main.GetComponent<Camera>().fieldOfView + 2;
			yield return new WaitForEndOfFrame();
		} while (Camera.main.GetComponent<Camera>().fieldOfView < 60);
		Camera.main.GetComponent<Camera>().fieldOfView = 60;
		Time.timeScale = 1;
		this.PostEvent(EventID.result_lose);
	}

	/// <summary>
	/// Hit reaction: isTransform blocks movement and attacks until the BiTanCong animation on track
	/// 0 completes; after that backState restores control.
	/// </summary>
	private IEnumerator takeDamage()
    {
		isTransform = true;
		skeleton.AnimationName = BiTanCong;
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		skeleton.AnimationName = idle;
		backState();
	}

	private IEnumerator takeDamageBig()
	{
		isTransform = true;
		skeleton.AnimationName = BiTanCong2;
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		skeleton.AnimationName = idle;
		backState();
	}

	/// <summary>
	/// Like takeDamageBig, but it adds a fixed force of (-200, 100), which always pushes left and
	/// up whatever the facing direction.
	/// </summary>
	private IEnumerator takeDamageForce()
	{
		isTransform = true;
		skeleton.AnimationName = BiTanCong2;
		rig.AddForce(new Vector2(-200, 100));
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		skeleton.AnimationName = idle;
		backState();
	}
    #endregion

	/// <summary>
	/// Knockback whose horizontal direction and size come from _x: 1 pushes with 200 to the right,
	/// and -1 with 200 to the left.
	/// </summary>
	private IEnumerator takeDamageSkeleton(float _x)
	{
		isTransform = true;
		skeleton.AnimationName = BiTanCong2;
		
		rig.AddForce(new Vector2(200 * _x, 50));
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		skeleton.AnimationName = idle;
		backState();
	}

	#region Move Joystick

	public virtual void StopMoving()
	{
		moveLeft = false;
		moveRight = false;
	}

	/// <summary>
	/// Always sets exactly one direction: false means move right, not stop; StopMoving clears both.
	/// </summary>
	public virtual void SetMoveLeft(bool moveLeft)
	{
		this.moveLeft = moveLeft;
		this.moveRight = !moveLeft;
	}
    #endregion

    #region Combo Joystick
    /// <summary>
    /// Runs the held joystick direction when the hero is free. While attacking, transforming or in
    /// a hit reaction it only updates facing, so the next move or combo hit points the way the
    /// stick is held. Dead or skilling heroes ignore the stick entirely.
    /// </summary>
    public virtual void MoveJoystick()
	{
		if (!isDie && !isTransform && !isAttacking && !isSkilling)
		{
			if (moveLeft)
			{
				this.MoveBackward();
			}
			else
			if (moveRight)
			{
				this.MoveForward();
			}
			else
			if (isJumping)
			{
				IdleAnimaton();
			} else if(!isJumping && doubleJump)
            {
				skeleton.AnimationName = jump;
            }
		}
		else
		{
			if (!isDie && !isSkilling)
			{
				if (moveLeft)
				{
					skeleton.skeleton.FlipX = true;
				}
				else
				if (moveRight)
				{
					skeleton.skeleton.FlipX = false;
				}
			}
		}
	}

	/// <summary>
	/// Called with isComboAttack as the held attack input. While it is true, combo() runs on every
	/// call. Once it is released and no skill runs, every combo flag and atk are reset, so a combo
	/// needs the button held to chain.
	/// </summary>
	public virtual void ComboJoystick()
	{
		if (isComboAttack && !isSkilling)
		{
			combo();
		}
		else
		{
			if (!isComboAttack && !isSkilling)
			{
				isTransform = false;
				isMove = false;
				animComboRun = true;
				combo1 = false;
				combo2 = false;
				combo3 = false;
				combo4 = false;
				isAttacking = false;
				atk = 1;
                rig.isKinematic = false;
			}
		}
	}
    #endregion

    #region Init Game
    /// <summary>
    /// Builds the battle stats from the selected hero plus each support item. Item values are
    /// percentages of the base hero stats with integer division: item hp 10 on a base of 1000 adds
    /// 100. The final hp equals the summed hp times (1 + 0.007*def); for example, 1000 hp with 100
    /// def gives 1000/0.588 ≈ 1700.
    /// </summary>
    public void Init()
	{
		int temp = 0;
		float moveSpeedSupport = 0;
		temp = Data.heroSelected.hp;
		damage = Data.heroSelected.atk;
		def = Data.heroSelected.def;
		foreach (itemsupport item in Data.missionSelected.itemSupports)
		{
			temp = temp + (item.hp * Data.heroSelected.hp / 100);
			damage = damage + (item.atk * Data.heroSelected.atk / 100);
			def = def + (item.def * Data.heroSelected.def / 100);
			// The speed bonus is a percentage of the current moveSpeed. Running Init twice would
			// grow it again, because the result is added back at the end.
			moveSpeedSupport = moveSpeedSupport + (item.speedatk * this.moveSpeed / 100);
		}
        hp = (int)(temp / (1 - (def * 0.007f / (1 + def*0.007f))));
        fullhp = hp;
		HP();
		moveSpeed += moveSpeedSupport;



		//Character controller
		isTransform = false;
		isMove = false;
		animComboRun = true;
		combo1 = false;
		combo2 = false;
		combo3 = false;
		combo4 = false;
		isAttacking = false;
		moveLeft = false;
		moveRight = false;
		atk = 1;

		
		// The infoPlayer children are used by position: 0 is the portrait Image, 1 is the health
		// fill Image and 2 is the name Text.
		infoPlayer.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Thanh/iconhero/" + Data.heroSelected.id);
		infoPlayer.transform.GetChild(2).GetComponent<Text>().text = namePlayer;

		SetWeapon(Data.heroSelected.id);

		StartCoroutine(MoveStartGame());
	}


	/// <summary>
	/// Revives at half health. It recomputes the maximum from the hero and item hp with the current
	/// def, so 1700 max gives hp 850. It also clears every action flag and restarts idle, without
	/// changing position or moveSpeed.
	/// </summary>
	public void HoiSinh()
    {
		this.isDie = false;
		int temp = 0;

		temp = Data.heroSelected.hp;
		foreach (itemsupport item in Data.missionSelected.itemSupports)
		{
			temp = temp + (item.hp * Data.heroSelected.hp / 100);
		}
        int hpTemp = (int)(temp / (1 - (def * 0.007f / (1 + def * 0.007f))));
		hp = hpTemp/2;
        fullhp = hpTemp;
        HP();
		isTransform = false;
		isMove = false;
		animComboRun = true;
		combo1 = false;
		combo2 = false;
		combo3 = false;
		combo4 = false;
		isAttacking = false;
		moveLeft = false;
		moveRight = false;
		atk = 1;
		isHold = false;
		isFollowBoss = false;
		skeleton.state.SetAnimation(0, idle, true);
	}

	/// <summary>
	/// Common exit from any action: refreshes the health bar, clears every action and combo flag,
	/// resets atk to 1 and returns the body to physics control. It leaves jumAtk and doubleJump
	/// unchanged.
	/// </summary>
	public void backState()
    {
		HP();
		isTransform = false;
		isMove = false;
		animComboRun = true;
		combo1 = false;
		combo2 = false;
		combo3 = false;
		combo4 = false;
		bigDamage = false;
		isAttacking = false;
		moveLeft = false;
		moveRight = false;
		atk = 1;
		isHold = false;
		isFollowBoss = false;
		rig.isKinematic = false;
	}
    #endregion

    #region Attack
    /// <summary>
    /// Charge attack start, allowed only from idle and when no charge is running; it plays hold1
    /// once and then loops hold2.
    /// </summary>
    public virtual void AttackHold1()
    {
		if(skeleton.AnimationName == idle && !isHold)
        {
			StartCoroutine(HoldCoroutine());
        }
    }

	/// <summary>
	/// Release: only acts while the looping hold2 animation is current, plays hold3 and then
	/// returns to idle.
	/// </summary>
	public virtual void AttackHold2()
	{
		if (skeleton.AnimationName == hold2)
		{
			StartCoroutine(HoldCoroutine2());
		}
	}

	IEnumerator HoldCoroutine()
	{
		isHold = true;
		skeleton.state.SetAnimation(0, hold1, false);
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		skeleton.state.SetAnimation(0, hold2, true);
		isHold = false;
	}
	IEnumerator HoldCoroutine2()
	{
		skeleton.state.SetAnimation(0, hold3, false);
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		skeleton.state.SetAnimation(0, idle, true);
	}

	/// <summary>
	/// Slides infoPlayer down by 1.875 every frame through Invoke until its anchored y is -75 or
	/// lower; from y 0 that takes 40 steps.
	/// </summary>
	void MoveInfoPlayer()
    {
		infoPlayer.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 1.875f);
		if(infoPlayer.GetComponent<RectTransform>().anchoredPosition.y > -75f)
        {
			Invoke("MoveInfoPlayer", Time.deltaTime);
        }
    }

	/// <summary>
	/// Same 1.2 s scripted arc as JumpRoutine, without the animation and flag changes, so the
	/// caller keeps control of state.
	/// </summary>
	public IEnumerator Combo4()
	{
		Vector3 pos = this.transform.localPosition;
		float jumpTime = 1.2f;
		float hafl = jumpTime * 0.5f;
		{
			float t = 0;
			while (t < hafl)
			{
				float d = jumPower * (hafl - t);
				this.transform.Translate(d * Time.deltaTime * Vector3.up);
				yield return null;
				t += Time.deltaTime;
			}
		}
		{
			float t = 0;
			while (t < hafl)
			{
				float d = jumPower * t;
				this.transform.Translate(d * Time.deltaTime * Vector3.down);
				yield return null;
				t += Time.deltaTime;
			}
		}
		this.transform.position = new Vector3(this.transform.position.x, pos.y, this.transform.position.z);
	}

	/// <summary>
	/// Samples isSkilling before and after Attack. StartCoroutine runs ActionAttack up to its first
	/// yield at once, so the sound plays only when this call actually started the skill.
	/// </summary>
	public void SkillFirst()
	{
		bool skilling = isSkilling;
		Attack(skill1);
		if (!skilling && isSkilling)
			SoundManager.Instance.PlaySound(clipSkill1);
	}

	public void SkillSecond()
	{
		bool skilling = isSkilling;
		Attack(skill2);
		if (!skilling && isSkilling)
			SoundManager.Instance.PlaySound(clipSkill2);
	}

	public void SkillThird()
	{
		bool skilling = isSkilling;
		Attack(skill3);
		if (!skilling && isSkilling)
			SoundManager.Instance.PlaySound(clipSkill3);
	}

    /// <summary>
    /// Skills start only when isJumping is true and no combo flag is set, on top of the shared
    /// death, skill and hit-reaction checks.
    /// </summary>
    public virtual void Attack(string name)
    {
		if (!isDie && !isSkilling && !isTransform)
		{
			if (isJumping && !combo1 && !combo2 && !combo3 && !combo4)
			{
				StartCoroutine(ActionAttack(name));
			}
		}
    }
	/// <summary>
	/// isSkilling stays true until the animation on track 0 completes. During that time Hitted and
	/// the other hit handlers block damage, and jumps, combos and other skills are refused.
	/// </summary>
	private IEnumerator ActionAttack(string attackName)
	{
		isSkilling = true;
		skeleton.AnimationName = attackName;
		isAttacking = true;
		SwitchSkillHeroShake(attackName);
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		isSkilling = false;
		skeleton.AnimationName = idle;
		isAttacking = false;
	}

	/// <summary>
	/// Starts a camera shake whose delay comes from the current hero table: index 0, 1 or 2 for
	/// skill1, skill2 or skill3. Any other animation name starts no shake.
	/// </summary>
	private void SwitchSkillHeroShake(string _attackName)
	{
		if (_attackName.Equals(skill1))
		{
			StartCoroutine(Shake(timeShakeHero[0]));
			return;
		}else if(_attackName.Equals(skill2))
        {
			StartCoroutine(Shake(timeShakeHero[1]));
			return;
		}else if (_attackName.Equals(skill3))
        {
			StartCoroutine(Shake(timeShakeHero[2]));
			return;
		}
    }

    #endregion

    #region DamageMonster

    private void Hit(int dmg)
    {
		Hitted(dmg);
    }

	/// <summary>
	/// Same damage rules as Hitted. On a hit there is a 50% chance (Random.Range(0, 100) below 50)
	/// to cancel all running coroutines and play the BiTanCong2 reaction.
	/// </summary>
	private void HitBig(int dmg)
	{
		if (hp > 0)
		{
			if (!isSkilling)
			{
				if (skeleton.AnimationName != BiTanCong2 && skeleton.AnimationName != BiTanCong)
				{
					hp = hp - dmg;
					HP();
					GameObject hpPlayer = PoolingSystem.instance.SpawnHP(gameObject.transform.position, dmg + "", "hpPlayer");
					PoolingSystem.instance.RemoveObject(hpPlayer, 0.5f, 30);
					GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
					PoolingSystem.instance.RemoveObject(blood, 0.5f, 30);
					if(UnityEngine.Random.Range(0, 100) < 50)
                    {
						StopAllCoroutines();
						StartCoroutine(takeDamageBig());
					}
					rig.isKinematic = false;
					if (infoPlayer.transform.GetChild(1).GetComponent<Image>().fillAmount < 0.3f)
					{
						this.PostEvent(EventID.blodd_effect);
					}
				}
			}
			else
			{
				SoundManager.Instance.PlaySound(SoundManager.Instance.blockDmg);
				GameObject invu = PoolingSystem.instance.SpawnInvu(gameObject.transform.position, "invulnerable");
				PoolingSystem.instance.RemoveObject(invu, 0.5f, 30);
			}
			if (hp <= 0)
			{
				isDie = true;
				Die();
			}
		}
	}

	/// <summary>
	/// Damage with knockback on every successful hit. Death is checked only inside the damage
	/// branch, so a blocked hit while skilling can never kill.
	/// </summary>
	private void HitForce(int dmg)
	{
		if (hp > 0)
		{
			if (!isSkilling)
			{
				if (skeleton.AnimationName != BiTanCong2 && skeleton.AnimationName != BiTanCong)
				{
					hp = hp - dmg;
					HP();
					GameObject hpPlayer = PoolingSystem.instance.SpawnHP(gameObject.transform.position, dmg + "", "hpPlayer");
					PoolingSystem.instance.RemoveObject(hpPlayer, 0.5f, 30);
					GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
					PoolingSystem.instance.RemoveObject(blood, 0.5f, 30);
					if(hp <= 0)
                    {
						isDie = true;
						Die();
					}
                    else
                    {
						StopAllCoroutines();
						StartCoroutine(takeDamageForce());
					}
					rig.isKinematic = false;
					if (infoPlayer.transform.GetChild(1).GetComponent<Image>().fillAmount < 0.3f)
					{
						this.PostEvent(EventID.blodd_effect);
					}
				}
			}
			else
			{
				SoundManager.Instance.PlaySound(SoundManager.Instance.blockDmg);
				GameObject invu = PoolingSystem.instance.SpawnInvu(gameObject.transform.position, "invulnerable");
				PoolingSystem.instance.RemoveObject(invu, 0.5f, 30);
			}
		}
	}

	/// <summary>
	/// Variant of HitForce that takes both the damage amount and the knockback direction from the
	/// SendDamage value.
	/// </summary>
	private void HitForceSkeleton(SendDamage _sendDmg)
	{
		if (hp > 0)
		{
			if (!isSkilling)
			{
				if (skeleton.AnimationName != BiTanCong2 && skeleton.AnimationName != BiTanCong)
				{
					hp = hp - _sendDmg.dmg;
					HP();
					GameObject hpPlayer = PoolingSystem.instance.SpawnHP(gameObject.transform.position, _sendDmg.dmg + "", "hpPlayer");
					PoolingSystem.instance.RemoveObject(hpPlayer, 0.5f, 30);
					GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.transform.position);
					PoolingSystem.instance.RemoveObject(blood, 0.5f, 30);
					if (hp <= 0)
					{
						isDie = true;
						Die();
					}
					else
					{
						StopAllCoroutines();
						StartCoroutine(takeDamageSkeleton(_sendDmg.x));
					}
					rig.isKinematic = false;
					if (infoPlayer.transform.GetChild(1).GetComponent<Image>().fillAmount < 0.3f)
					{
						this.PostEvent(EventID.blodd_effect);
					}
				}
			}
			else
			{
				SoundManager.Instance.PlaySound(SoundManager.Instance.blockDmg);
				GameObject invu = PoolingSystem.instance.SpawnInvu(gameObject.transform.position, "invulnerable");
				PoolingSystem.instance.RemoveObject(invu, 0.5f, 30);
			}
		}
	}

	/// <summary>
	/// Starts a periodic drain and keeps the given object in bossFourth; isFollowBoss stays true
	/// while the drain runs.
	/// </summary>
	private void HitFollow(GameObject targetFollow)
    {
		StartCoroutine(followBoss());
		bossFourth = targetFollow;
	}

	/// <summary>
	/// Drains 5% of fullhp three times, 1.5 s apart, with integer math: 1700 max loses 85 per tick.
	/// The drain ignores isSkilling and hit reactions, and stops early on death.
	/// </summary>
	private IEnumerator followBoss()
    {
		isFollowBoss = true;
		for(int i = 0; i < 3; i++)
        {
			hp = hp - (fullhp * 5 / 100);
			HP();
			GameObject hpPlayer = PoolingSystem.instance.SpawnHP(gameObject.gameObject.transform.position, (fullhp * 5 / 100) + "", "hpPlayer");
			PoolingSystem.instance.RemoveObject(hpPlayer, 0.5f, 30);
			GameObject blood = PoolingSystem.instance.SpawnBlood(gameObject.gameObject.transform.position);
			PoolingSystem.instance.RemoveObject(blood, 0.5f, 30);
			if (hp <= 0)
			{
				isDie = true;
				Die();
				break;
			}
			yield return new WaitForSeconds(1.5f);
		}
		isFollowBoss = false;
    }


    #endregion
    #region Combo
    /// <summary>
    /// Waits for the current combo animation on track 0, keeping animComboRun false meanwhile, then
    /// lets endAnim start the next queued hit or end the combo.
    /// </summary>
    public IEnumerator waitEnd()
	{
		animComboRun = false;
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		animComboRun = true;
		endAnim();
	}

	/// <summary>
	/// Advances the ground combo. A queued combo2, combo3 or combo4 sets atk to 2, 3 or 4 and plays
	/// the next attack with its sound and a push in the facing direction; hit 4 also shakes the
	/// camera. With nothing queued the combo ends at idle with atk 1. Only one queued flag is used
	/// per call, checked in order 2, 3, 4.
	/// </summary>
	private void endAnim()
	{
		if (combo2)
		{
			combo2 = false;
			atk = 2;
			aniState = attack2;
			skeleton.state.SetAnimation(0, aniState, false);
			SoundManager.Instance.PlaySound(clipAtk2);
			if (!skeleton.skeleton.FlipX)
			{
				rig.AddForce(new Vector2(100, rig.velocity.y));
			}
			else
			{
				rig.AddForce(new Vector2(-100, rig.velocity.y));
			}
		}
		else
		if (combo3)
		{
			combo3 = false;
			atk = 3;
			aniState = attack3;
			skeleton.state.SetAnimation(0, aniState, false);
			SoundManager.Instance.PlaySound(clipAtk3);
			StartCoroutine(delayForcfe(timeAtk3, 100));
		}
		else
		if (combo4)
		{
			combo4 = false;
			atk = 4;
			aniState = attack4;
			skeleton.state.SetAnimation(0, aniState, false);
			SoundManager.Instance.PlaySound(clipAtk4);
			StartCoroutine(Shake(timeShakeHero[3]));
			StartCoroutine(delayForcfe(timeAtk4, 180));
		}
		else
		{
			atk = 1;
			combo1 = false;
			combo2 = false;
			combo3 = false;
			combo4 = false;
			skeleton.state.SetAnimation(0, idle, false);
			isAttacking = false;
			isTransform = false;
		}
	}
	/// <summary>
	/// Ground combo input while isJumping is true. With atk 1, the first press starts attack1 and a
	/// second press queues combo2. With atk 2 or 3, a press queues combo3 or combo4. When isJumping
	/// is false, the press goes to NhayTanCong instead.
	/// </summary>
	public void combo()
	{
		if (!isDie && !isTransform && !isSkilling)
		{
			if (isJumping)
			{
				if (atk == 1)
				{
					if (!combo1)
					{
						isAttacking = true;
						combo1 = true;
						aniState = attack1;
						skeleton.AnimationName = aniState;
						SoundManager.Instance.PlaySound(clipAtk1);
					}
					else
					{
						combo2 = true;
					}
				}
				else
					if (atk == 2)
				{
					combo3 = true;
				}
				else
						if (atk == 3)
				{
					combo4 = true;
				}

			}
			else
			{
				NhayTanCong();
			}
		}
	}
	#endregion


	/// <summary>
	/// Editor-only marker: a blue wire sphere of radius 0.15 around foot.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(foot.transform.position, 0.15f);
	}
	

	/// <summary>
	/// First air attack: zeroes vertical speed and makes the body kinematic so the hero hangs in
	/// place during jumpAttack1. A second press only queues combo2.
	/// </summary>
	void NhayTanCong()
	{
		if (jumAtk == 1)
		{
			if (!combo1)
			{
				rig.velocity = new Vector2(rig.velocity.x, 0);
				isAttacking = true;
				combo1 = true;
				aniStateJump = jumpAttack1;
				skeleton.AnimationName = aniStateJump;
				SoundManager.Instance.PlaySound(clipJumpAtk1);
				rig.isKinematic = true;
			}
			else
			{
				combo2 = true;
			}
		}
	}

	public IEnumerator waitEndJumpAttack()
	{
		animComboRun = false;
		yield return new WaitForSpineAnimationComplete(skeleton.state.GetCurrent(0));
		animComboRun = true;
		endAnimJumpAttack();
	}
	
	/// <summary>
	/// With combo2 queued it plays jumpAttack2 and pushes in the facing direction. Otherwise it
	/// ends the air combo: physics is restored, the body is sent down at speed 3 with jumpAttack3,
	/// and doubleJump is cleared. jumAtk becomes 3, which stops NhayTanCong from acting until
	/// jumAtk is set back to 1.
	/// </summary>
	private void endAnimJumpAttack()
	{
		if (combo2)
		{
			combo2 = false;
			jumAtk = 2;
			aniStateJump = jumpAttack2;
			skeleton.AnimationName = aniStateJump;
			SoundManager.Instance.PlaySound(clipJumpAtk2);
			if (!skeleton.skeleton.FlipX)
			{
				rig.AddForce(new Vector2(100, rig.velocity.y));
			}
			else
			{
				rig.AddForce(new Vector2(-100, rig.velocity.y));
			}
		}
		else
		{
			rig.isKinematic = false;
			jumAtk = 3;
			combo1 = false;
			combo2 = false;
			skeleton.AnimationName = jumpAttack3;
			SoundManager.Instance.PlaySound(clipJumpAtk3);
			doubleJump = false;
			isAttacking = false;
			rig.velocity = new Vector2(rig.velocity.x, -3);
			isTransform = false;
			isAttacking = false;
		}
	}

	/// <summary>
	/// After time seconds, adds force in the facing direction (positive when not flipped). The y
	/// part of the force is the current vertical velocity.
	/// </summary>
	IEnumerator delayForcfe(float time, float force)
	{
		yield return new WaitForSeconds(time);
		if (!skeleton.skeleton.FlipX)
		{
			rig.AddForce(new Vector2(force, rig.velocity.y));
		}
		else
		{
			rig.AddForce(new Vector2(-force, rig.velocity.y));
		}
		yield return null;
	}


    #region Set Weapon
    /// <summary>
    /// Applies each equipped record for the hero. The record type picks weapon or armor, and the
    /// item id must exist in Data.weapons or Data.armors. Afterward, a missing weapon or armor
    /// record restores that hero's default look. A level value that is not a number makes int.Parse
    /// throw before anything else is applied.
    /// </summary>
    private void SetWeapon(string nameHero)
	{
		List<Dictionary<string, object>> temp = Data.GetDictItemEquip(nameHero);
		foreach (Dictionary<string, object> item in temp)
		{
			string namehero = item["id"].ToString();
			string type = item["type"].ToString();
			string itemid = item["itemid"].ToString();
			int levelItem = int.Parse(item["level"].ToString());
			switch (type)
			{
				case "weapon":
					weapon weaponHero = Data.weapons.Find(x => x.itemid == itemid);
					SetWeaponHero(nameHero, weaponHero.itemid);
					break;
				case "armor":
					armor armorHero = Data.armors.Find(x => x.itemid == itemid);
					SetAmorHero(nameHero, armorHero.itemid);
					break;
				default:
					break;
			}
		}

		Dictionary<string, object> weaopn = null;
		weaopn = (temp.Find(x => x["type"].ToString() == "weapon"));
		if (weaopn == null)
		{
			SetWeaponHeroNull(nameHero);
		}
		Dictionary<string, object> amor = null;
		amor = (temp.Find(x => x["type"].ToString() == "armor"));
		if (amor == null)
		{
			SetAmorHeroNull(nameHero);
		}

	}

	/// <summary>
	/// Shows the weapon on the skeleton for the four known hero names and picks that hero's shake
	/// table. Blaze swaps the whole skin, while the others replace named slot attachments.
	/// </summary>
	public void SetWeaponHero(string nameHero, string nameWeapon)
	{
		switch (nameHero)
		{
			case "blaze":
				timeShakeHero = timeShakeBlaze;
				skeleton.skeleton.SetSkin(nameWeapon);
				break;
			case "jord":
				timeShakeHero = timeShakeJord;
				skeleton.skeleton.SetAttachment("axe copy", nameWeapon);
				break;
			case "kuang":
				timeShakeHero = timeShakeKuang;
				skeleton.skeleton.SetAttachment("spearhead", nameWeapon);
				break;
			case "ruin":
				skeleton.skeleton.SetAttachment("B blade", nameWeapon);
				skeleton.skeleton.SetAttachment("blade", nameWeapon);
				timeShakeHero = timeShakeRuin;
				break;

			default:
				break;
		}
	}

	public void SetWeaponHeroNull(string nameHero)
	{
		switch (nameHero)
		{
			case "blaze":
				skeleton.skeleton.SetSkin("Kiem1");
				break;
			case "jord":
				skeleton.skeleton.SetAttachment("axe copy", "axe");
				break;
			case "kuang":
				skeleton.skeleton.SetAttachment("spearhead", "spearhead");
				break;
			case "ruin":
				skeleton.skeleton.SetAttachment("B blade", "blade");
				skeleton.skeleton.SetAttachment("blade", "blade");
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Equips armor visuals. Jord changes the skin and then its attachments, so ArmorJord can
	/// override slots that SetSkin reset.
	/// </summary>
	public void SetAmorHero(string nameHero, string nameAmor)
	{
		switch (nameHero)
		{
			case "blaze":
				skeleton.skeleton.SetAttachment("Mark", nameAmor);
				ArmorBlaze(nameAmor);
				break;
			case "jord":
				skeleton.skeleton.SetSkin(nameAmor);
				ArmorJord(nameAmor);
				break;
			case "kuang":
				ArmorKuang(nameAmor);
				break;
			case "ruin":
				skeleton.skeleton.SetAttachment("Belt", nameAmor);
				ArmorRuin(nameAmor);
				break;

			default:
				break;
		}
	}

	public void SetAmorHeroNull(string nameHero)
	{
		switch (nameHero)
		{
			case "blaze":
				skeleton.skeleton.SetAttachment("Mark", "Mark");
				skeleton.skeleton.SetAttachment("PlateArm", "PlateArm");
				skeleton.skeleton.SetAttachment("PlateArmB", "PlateArmB");
				skeleton.skeleton.SetAttachment("Platedown", "Platedown");
				skeleton.skeleton.SetAttachment("PlatedownB", "PlatedownB");
				break;
			case "jord":
				skeleton.skeleton.SetSkin("shield1");
				skeleton.skeleton.SetAttachment("body", "body");
				skeleton.skeleton.SetAttachment("horn", "horn2");
				skeleton.skeleton.SetAttachment("pauldron", "0");
				skeleton.skeleton.SetAttachment("fur copy", "fur copy");
				break;
			case "kuang":
				skeleton.skeleton.SetAttachment("head", "head");
				skeleton.skeleton.SetAttachment("cape", "cape");
				skeleton.skeleton.SetAttachment("chest", "chest");
				break;
			case "ruin":
				skeleton.skeleton.SetAttachment("Belt", "Belt");
				skeleton.skeleton.SetAttachment("Body", "Body");
				skeleton.skeleton.SetAttachment("dagg", "daggoff");
				skeleton.skeleton.SetAttachment("neck", "neckoff");
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Restores the default look for one equipment type; any type other than weapon or armor is
	/// ignored.
	/// </summary>
	public void WeaponDefault(string nameHero, string type)
	{
		switch (type)
		{
			case "weapon":
				SetWeaponHeroNull(nameHero);
				break;
			case "armor":
				SetAmorHeroNull(nameHero);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Sets all five armor slots for each known armor id. An unknown id leaves the slots as
	/// SetAmorHero left them.
	/// </summary>
	private void ArmorRuin(string nameAmor)
	{
		switch (nameAmor)
		{
			case "Belt":
				skeleton.skeleton.SetAttachment("Body", "Body");
				skeleton.skeleton.SetAttachment("Belt", "Belt");
				skeleton.skeleton.SetAttachment("dagg", "dagg2");
				skeleton.skeleton.SetAttachment("neck", "neckoff");
				skeleton.skeleton.SetAttachment("B belt", "B belt");
				break;
			case "Belt01":
				skeleton.skeleton.SetAttachment("Body", "Body2");
				skeleton.skeleton.SetAttachment("Belt", "Belt");
				skeleton.skeleton.SetAttachment("dagg", "dagg");
				skeleton.skeleton.SetAttachment("neck", "neckoff");
				skeleton.skeleton.SetAttachment("B belt", "B belt");
				break;
			case "Belt1":
				skeleton.skeleton.SetAttachment("Body", "Body2");
				skeleton.skeleton.SetAttachment("Belt", "Belt1");
				skeleton.skeleton.SetAttachment("dagg", "dagg");
				skeleton.skeleton.SetAttachment("neck", "neck");
				skeleton.skeleton.SetAttachment("B belt", "B belt2");
				break;
			case "Belt12":
				skeleton.skeleton.SetAttachment("Body", "Body2");
				skeleton.skeleton.SetAttachment("Belt", "Belt2");
				skeleton.skeleton.SetAttachment("dagg", "dagg2");
				skeleton.skeleton.SetAttachment("neck", "neck");
				skeleton.skeleton.SetAttachment("B belt", "B belt2");
				break;
			case "Belt2":
				skeleton.skeleton.SetAttachment("Body", "Body3");
				skeleton.skeleton.SetAttachment("Belt", "Belt2");
				skeleton.skeleton.SetAttachment("dagg", "dagg");
				skeleton.skeleton.SetAttachment("neck", "neck");
				skeleton.skeleton.SetAttachment("B belt", "B belt2");
				break;
			case "Belt22":
				skeleton.skeleton.SetAttachment("Body", "Body3");
				skeleton.skeleton.SetAttachment("Belt", "Belt2");
				skeleton.skeleton.SetAttachment("dagg", "dagg");
				skeleton.skeleton.SetAttachment("neck", "neckoff");
				skeleton.skeleton.SetAttachment("B belt", "B belt3");
				break;

			default:
				break;
		}
	}

	private void ArmorJord(string nameAmor)
	{
		switch (nameAmor)
		{
			case "shield1":
				skeleton.skeleton.SetSkin("shield1");
				skeleton.skeleton.SetAttachment("body", "body1");
				skeleton.skeleton.SetAttachment("horn", "horn2");
				skeleton.skeleton.SetAttachment("pauldron", "0");
				skeleton.skeleton.SetAttachment("fur copy", "fur copy");
				break;
			case "shield12":
				skeleton.skeleton.SetSkin("shield1");
				skeleton.skeleton.SetAttachment("body", "body1");
				skeleton.skeleton.SetAttachment("horn", "horn");
				skeleton.skeleton.SetAttachment("pauldron", "0");
				skeleton.skeleton.SetAttachment("fur copy", "fur copy");
				break;
			case "shield2":
				skeleton.skeleton.SetSkin("shield2");
				skeleton.skeleton.SetAttachment("body", "body3");
				skeleton.skeleton.SetAttachment("horn", "horn");
				skeleton.skeleton.SetAttachment("pauldron", "pauldron");
				skeleton.skeleton.SetAttachment("fur copy", "fur copy");
				break;
			case "shield22":
				skeleton.skeleton.SetSkin("shield2");
				skeleton.skeleton.SetAttachment("body", "body3");
				skeleton.skeleton.SetAttachment("horn", "horn");
				skeleton.skeleton.SetAttachment("pauldron", "pauldron");
				skeleton.skeleton.SetAttachment("fur copy", "fur copy");
				break;
			case "shield3":
				skeleton.skeleton.SetSkin("shield3");
				skeleton.skeleton.SetAttachment("body", "body2");
				skeleton.skeleton.SetAttachment("horn", "horn2");
				skeleton.skeleton.SetAttachment("pauldron", "pauldron");
				skeleton.skeleton.SetAttachment("fur copy", "0");
				break;
			case "shield31":
				skeleton.skeleton.SetSkin("shield3");
				skeleton.skeleton.SetAttachment("body", "body2");
				skeleton.skeleton.SetAttachment("horn", "horn");
				skeleton.skeleton.SetAttachment("pauldron", "pauldron");
				skeleton.skeleton.SetAttachment("fur copy", "0");
				break;

			default:
				break;
		}
	}

	private void ArmorBlaze(string nameAmor)
	{
		switch (nameAmor)
		{
			case "Mark3":
				skeleton.skeleton.SetAttachment("PlateArm", "PlateArm");
				skeleton.skeleton.SetAttachment("PlateArmB", "PlateArmB");
				skeleton.skeleton.SetAttachment("Platedown", "Platedown");
				skeleton.skeleton.SetAttachment("PlatedownB", "PlatedownB");
				break;
			case "Mark2":
				skeleton.skeleton.SetAttachment("PlateArm", "PlateArm2");
				skeleton.skeleton.SetAttachment("PlateArmB", "PlateArmB2");
				skeleton.skeleton.SetAttachment("Platedown", "Platedown");
				skeleton.skeleton.SetAttachment("PlatedownB", "PlatedownB");
				break;
			case "Mark4":
				skeleton.skeleton.SetAttachment("PlateArm", "PlateArm2");
				skeleton.skeleton.SetAttachment("PlateArmB", "PlateArmB2");
				skeleton.skeleton.SetAttachment("Platedown", "Platedown2");
				skeleton.skeleton.SetAttachment("PlatedownB", "PlatedownB2");
				break;

			default:
				break;
		}
	}

	private void ArmorKuang(string nameAmor)
	{
		switch (nameAmor)
		{
			case "mantleleather":
				skeleton.skeleton.SetAttachment("head", "head");
				skeleton.skeleton.SetAttachment("cape", "cape");
				skeleton.skeleton.SetAttachment("chest", "chest");
				break;
			case "mantlemagic":
				skeleton.skeleton.SetAttachment("head", "head2");
				skeleton.skeleton.SetAttachment("cape", "cape2");
				skeleton.skeleton.SetAttachment("chest", "chest1");
				break;
			case "mantleangle":
				skeleton.skeleton.SetAttachment("head", "head3");
				skeleton.skeleton.SetAttachment("cape", "cape3");
				skeleton.skeleton.SetAttachment("chest", "chest2");
				break;

			default:
				break;
		}
	}
    #endregion

    #region Shake Camera When Attack

    /// <summary>
    /// Camera shake after a delay of _time seconds. For 0.7 s the camera's y jitters randomly
    /// within ±0.05 around the CameraFollow position. The damper stays 1 for the first 75% and then
    /// falls linearly to 0: at 0.6 s (86%), 4*0.857-3 = 0.43 gives a damper of 0.57.
    /// </summary>
    private IEnumerator Shake(float _time)
    {
		yield return new WaitForSeconds(_time);
		float elapsed = 0.0f;
		float duration = 0.7f;
		float magnitude = 0.05f;

		while (elapsed < duration)
        {
			elapsed += Time.deltaTime;
			float percentComplete = elapsed / duration;
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			float y = UnityEngine.Random.value * 2.0f - 1.0f;
			y *= magnitude * damper;
			Camera.main.transform.position = new Vector3(CameraFollow.Instace.transform.position.x,
														CameraFollow.Instace.transform.position.y + y,
														CameraFollow.Instace.transform.position.z);
			yield return null;
		}
    }
    #endregion


   

}
