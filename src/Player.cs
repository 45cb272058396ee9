/*
 * Drives a 2D platformer hero from keyboard input or from its public movement and attack methods,
 * using Unity's Update and LateUpdate. Update reads input, feeds the animator, runs the spinning
 * skill's vertical motion, smooths horizontal velocity, applies wall sliding and gravity, and
 * tracks landings. LateUpdate then hands the finished velocity to Controller2D.Move. Attacks spend
 * resources through PowerManager and spawn NinjaBullet prefabs, picking the prefab from skill
 * levels cached by updateSkillLevel. The isPlaying flag blocks movement and jumping; Kill and
 * GameFinish clear it, and Start and RespawnAt set it.
 */
using UnityEngine;

[RequireComponent (typeof (Controller2D))]
public class Player : MonoBehaviour
{
    /// <summary>
    /// Set by the first Player to run Awake; any later Player destroys its own GameObject.
    /// </summary>
    public static Player instance = null;

    public bool GodMode;
    [Header("Moving")]
    public float moveSpeed = 3;
    /// <summary>
    /// Smoothing times passed to SmoothDamp in Update: the ground value while colliding below, the
    /// air value otherwise.
    /// </summary>
    float accelerationTimeAirborne = .2f;
    float accelerationTimeGrounded = .1f;
    /// <summary>
    /// Air jumps remaining. An air jump decrements first and fires only if the result is still
    /// above zero. With numberOfJumpMax 2: ground jump, then 2→1 fires, then 1→0 does not. With 1,
    /// no air jump is possible.
    /// </summary>
    private int numberOfJumpLeft = 0;
    public GameObject JumpEffect;

    /// <summary>
    /// Read only in Start, where they are turned into gravity and jump velocities, so changes after
    /// Start have no effect.
    /// </summary>
    [Header("Jump")]
    public float maxJumpHeight = 3;
    public float minJumpHeight = 1;
    public float timeToJumpApex = .4f;
    public int numberOfJumpMax = 1;

    /// <summary>
    /// For each wall vector, x is applied away from the wall (times -wallDirX) and y is the upward
    /// speed. Jump uses Climb when input points at the wall, Off with no horizontal input, and Leap
    /// otherwise.
    /// </summary>
    [Header("Wall Slide")]
    public Vector2 wallJumpClimb;
    public Vector2 wallJumpOff;
    public Vector2 wallLeap;
    public float wallSlideSpeedMax = 3;
    public float wallStickTime = .25f;
    /// <summary>
    /// Countdown during a wall slide. While it is positive, horizontal velocity is pinned to zero.
    /// </summary>
    float timeToWallUnstick;
    public GameObject slideWallEffectRight;
    public GameObject slideWallEffectLeft;

    public float speed = 10f;

    public AudioSource soundFx;

    [Header("Health")]
	public int maxHealth;
	public int Health { get; private set; }
    private bool isPlayedLandSound = false;

    [Header("Option")]
    public bool allowMeleeAttack = false;
    public bool allowRangeAttack = false;
    public bool allowSlideWall = false;
    public bool isAutoRun = false;

    [Header("Rang Attack")]
    public NinjaBullet[] dartPrefabs;
    public Transform firePoint;

    [Header("Skill Attack 1")]
    public NinjaBullet[] LightBallPrefabs;

    [Header("Skill Attack 2")]
    public GameObject ninjaRotationObject;

    [Header("Skill Attack 3")]
    public NinjaBullet[] dragonRecallPrefabs;
    /// <summary>
    /// Vertical destination of the spinning skill. _autoMove sets its y and _handleRotationMoving
    /// moves toward it.
    /// </summary>
    public Vector3 targetPos;

    /// <summary>
    /// Blocks MoveLeft, MoveRight and Jump when false.
    /// </summary>
    public bool isPlaying { get; private set; }
    public bool isFinish { get; set; }
    /// <summary>
    /// True while SkillAttack2 is active. It suspends gravity and stops the skill being started
    /// again.
    /// </summary>
    private bool _isUsingSkillRotation = false;

    /// <summary>
    /// Computed in Start from the jump settings.
    /// </summary>
    float gravity;
    float maxJumpVelocity;
    float minJumpVelocity;
	[HideInInspector]
	public Vector3 velocity;
    float velocityXSmoothing;

    bool isFacingRight;
    // start at wall left or right + direction
    bool wallSliding;
    /// <summary>
    /// -1 when touching a wall on the left, otherwise 1, including when no wall is touched.
    /// </summary>
    int wallDirX;

    Vector2 input;

    [HideInInspector]
    public Controller2D controller;
    Animator anim;
    public Transform playerSpriteObject;
    public GameObject playerImage;
    public GameObject swordRangeArea;
    public NinjaBullet swordSecondSlashPrefab;

    private int _skill1Level;
    private int _swordLevel;
    private int _shurikenLevel;

    private int _meleeAttackIndex = 1;

    void Awake()
    {
        // The Animator is fetched without RequireComponent, so it must be on the same GameObject.
        controller = GetComponent<Controller2D>();
        anim = GetComponent<Animator>();

        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Kinematics: h = ½·g·t² gives g, v = g·t gives max speed, v² = 2·g·h gives min speed.
        // Example with height 3, apex 0.4 s and min height 1: gravity = -6/0.16 = -37.5,
        // maxJumpVelocity = 15, minJumpVelocity = √75 ≈ 8.66.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);

        isFacingRight = playerSpriteObject.localScale.x > 0;

        Health = maxHealth;

        numberOfJumpLeft = numberOfJumpMax;

        isPlaying = true;

        swordRangeArea.SetActive(false);

        ControllerInput.instance.initController();

        updateSkillLevel();
    }

    /// <summary>
    /// Attacks read these cached values, so call this again whenever WeaponManager levels change.
    /// </summary>
    public void updateSkillLevel()
    {
        _skill1Level = WeaponManager.instance.getSkill1Level();
        _swordLevel = WeaponManager.instance.getSwordLevel();
        _shurikenLevel = WeaponManager.instance.getShurikenLevel();
    }

    // Update is called once per frame
    void Update()
    {

        // Input and animation run before velocity is updated, so the animator sees the previous
        // frame's vertical velocity and collisions.
        HandleInput();

        HandleAnimation();

        _handleRotationMoving();

        wallDirX = controller.collisions.left ? -1 : 1;

        float targetVelocityX = input.x * moveSpeed;
        // Eases horizontal speed toward input times moveSpeed. Grounded it gets there in about 0.1
        // s, airborne about 0.2 s.
        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, controller.collisions.below ? accelerationTimeGrounded : accelerationTimeAirborne);

        wallSliding = false;
        // A slide needs the option on, a side contact, no floor contact and downward motion.
        // Rising along a wall is not a slide.
        if (allowSlideWall && (controller.collisions.left || controller.collisions.right) && !controller.collisions.below && velocity.y < 0)
        {
            wallSliding = true;

            if (!soundFx.isPlaying)
            {
                soundFx.Play();
            }

            if (controller.collisions.right && !slideWallEffectRight.activeSelf)
            {
                slideWallEffectRight.SetActive(true);
            }

            if (controller.collisions.left && !slideWallEffectLeft.activeSelf)
            {
                slideWallEffectLeft.SetActive(true);
            }

            // Caps fall speed. With wallSlideSpeedMax 3, a velocity.y of -8 becomes -3.
            if (velocity.y < -wallSlideSpeedMax)
            {
                velocity.y = -wallSlideSpeedMax;
            }

            // The first slide frame finds the timer at zero and fills it. Afterwards, holding away
            // from the wall counts it down, and any other input refills it.
            if (timeToWallUnstick > 0)
            {
                velocityXSmoothing = 0;
                velocity.x = 0;

                if (input.x != wallDirX && input.x != 0)
                {
                    timeToWallUnstick -= Time.deltaTime;
                }
                else
                {
                    timeToWallUnstick = wallStickTime;
                }
            }
            else
            {
                timeToWallUnstick = wallStickTime;
            }

        }
        else
        {
            if (soundFx.isPlaying)
            {
                soundFx.Stop();
            }

            if (slideWallEffectRight.activeSelf)
            {
                slideWallEffectRight.SetActive(false);
            }

            if (slideWallEffectLeft.activeSelf)
            {
                slideWallEffectLeft.SetActive(false);
            }
        }

		// Gravity is skipped during the spinning skill, which moves vertically by MoveTowards
		// instead.
		if (!_isUsingSkillRotation)
		{
			velocity.y += gravity * Time.deltaTime;
		}

        // Plays the land sound once per touchdown. The flag clears only after leaving the ground.
        if (controller.collisions.below && !isPlayedLandSound) {
            isPlayedLandSound = true;
            SoundManager.instance.playLand();
        } else {
            if (!controller.collisions.below && isPlayedLandSound) {
                isPlayedLandSound = false;
            }
        }
    }

    void LateUpdate()
    {
        // Runs after Update has built this frame's velocity. input is passed along too, so a
        // downward input from FallDown reaches the controller.
        controller.Move(velocity * Time.deltaTime, input, false);

        // Zeroing y on floor or ceiling contact stops gravity from piling up while standing and
        // stops upward motion at a ceiling.
        if (controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }
    }

    /// <summary>
    /// With isExplode an explosion effect and sound play; otherwise a small effect plays.
    /// </summary>
    public void showHurt(bool isExplode = false) {
        SoundManager.instance.playHeroHu();
        if (isExplode) {
            EffectManager.instance.showExplosionEffect(playerSpriteObject.transform.position);
            SoundManager.instance.playExplosion();
        }
        else {
            EffectManager.instance.showFloodEffectSmall(playerSpriteObject.transform.position);
        }
        anim.SetTrigger("hurt");
    }

    public void showDead() {
        anim.SetTrigger("dead");
        SoundManager.instance.playHeroDie();
        StopMove();
    }

    /// <summary>
    /// Lifts the player to y 10, keeping x and z, and clears vertical speed so no earlier fall
    /// carries over.
    /// </summary>
    public void restorePosition() {
        transform.position = new Vector3(transform.position.x, 10, transform.position.z);

        // reset velocity.y
        velocity.y = 0;

        anim.SetTrigger("backtoidle");
    }

    /// <summary>
    /// The hitbox stays on for 0.25 s. Invoke finds _hideSwordRangeArea by name, so renaming that
    /// method breaks the timer.
    /// </summary>
    public void showSwordRangeArea() {
        swordRangeArea.SetActive(true);
        Invoke("_hideSwordRangeArea", 0.25f);
    }

    private void _hideSwordRangeArea() {
        swordRangeArea.SetActive(false);
    }

    void HandleInput()
    {
        // No keyboard handling at all while GameManager says the game is not playing.
        if (!GameManager.instance.isPlayingGame())
            return;
        if (isAutoRun) {
            MoveRight();
        } else {
            // Left wins when both directions are held. StopMove runs only on the frame a direction
            // key is released while neither direction is held.
            if ((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)))
            {
                MoveLeft();
            }
            else if ((Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)))
            {
                MoveRight();
            }
            else if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
            {
                StopMove();
            }
        }

        // falldown when on de Platform
        if (Input.GetKeyDown(KeyCode.S))
        {
            // Sets input to (0, -1) for Controller2D. Releasing S clears all input, horizontal
            // included.
            FallDown();
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            StopMove();
        }

        // Pressing starts a full jump and releasing calls JumpOff, which gives variable jump
        // height.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            Jump();
        }

        if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            JumpOff();
        }

        // 0.4 s is the melee cooldown before allowMeleeAttack turns back on.
        if (Input.GetKeyDown(KeyCode.Q)) {
            MeleeAttack(0.4f);
        }

        if (Input.GetKeyDown(KeyCode.W)) {
            RangeAttack();
        }
        if (Input.GetKeyDown(KeyCode.E)) {
            SkillAttack1();
        }
    }

    private void _handleRotationMoving() {
        if (_isUsingSkillRotation) {
            float step = speed * Time.deltaTime;

            // x is pinned to the current position, so only y moves toward the target. With speed
            // 10 that is 10 units per second.
            targetPos = new Vector3(transform.position.x, targetPos.y, targetPos.z);
            transform.position = Vector3.MoveTowards(transform.position, targetPos, step);
        }
    }

    /// <summary>
    /// Called every 0.5 s during SkillAttack2. It toggles target y: 3 becomes -3, and any other
    /// value becomes 3. The x written here is replaced in _handleRotationMoving.
    /// </summary>
    private void _autoMove() {
        float posX = transform.position.x;
        float newPosX = posX + 1;
        float posY = 3;
        if (targetPos.y == 3) {
            posY = -3;
        }
        targetPos = new Vector3(newPosX, posY, transform.position.z);
    }

    public void MeleeAttack(float skillDelay) {
        // allowMeleeAttack is both the option and the cooldown flag. It is cleared here and
        // restored by _turnOnMeleeAttack after skillDelay.
        if (allowMeleeAttack) {

            showSwordRangeArea();
            SoundManager.instance.playSwordAttack();

            ScoreManager.instance.increaseSwordFire();

            allowMeleeAttack = false;

            string animationName = "melee_attack";
            int animationIndex = 0;
            // velocity.y below 0.1 gives "melee_attack", above 0.1 gives "melee_attack1", and
            // exactly 0.1 picks either at random.
            if (velocity.y < 0.1f) {
                animationIndex = 0;
            }
            else if (velocity.y > 0.1f) {
                animationIndex = 1;
            }
            else
            {
                animationIndex = _getMeleeAttackIndex();
            }
            if (animationIndex > 0) {
                animationName += animationIndex;
            }

            // stop jump animation when melee_attack
            if (anim.GetBool("apex_jump")) {
                // An attack during an air jump forces the Jump state and clears sprite rotation
                // before the attack trigger.
                anim.Play("Jump");
                _resetPlayerRotation();
            }

            anim.SetTrigger(animationName);

            Invoke("_turnOnMeleeAttack", skillDelay);

            // Extra slashes by sword level: 6–9 gives 1, 10–12 gives 2, 13–16 gives 3, 17 and up
            // gives 4.
            if (_swordLevel > 16) {
                _fireSwordSecondRanges(4);
            }
            else if (_swordLevel > 12) {
                _fireSwordSecondRanges(3);
            }
            else if (_swordLevel > 9) {
                _fireSwordSecondRanges(2);
            }
            else if (_swordLevel > 5) {
                _fireSwordSecondRanges(1);
            }

            StatisticManager.numOfSword ++;
        }
    }

    private void _fireSwordSecondRanges(int numOfSword = 1)
    {
        float _throwDuration = 0.15f;
        // Staggers slashes 0.15 s apart. Three slashes fire at 0, 0.15 and 0.3 s.
        for (int i = 0; i < numOfSword; i++) {
            Invoke("_fireSwordSecond", _throwDuration * i);
        }
    }
    
    private void _fireSwordSecond()
    {
        SoundManager.instance.playFireLight();

        Vector2 direction = playerSpriteObject.transform.localScale.x > 0 ? Vector2.right : Vector2.left;

        // fire bullet
        NinjaBullet newBullet = Instantiate(swordSecondSlashPrefab, firePoint.position, Quaternion.identity);
        newBullet.initialize(direction, Vector2.zero);

        // Level 6 slashes get a 0.5 s timed destroy. Higher levels get no timed destroy here.
        if (_swordLevel < 6) {
            Destroy(newBullet.gameObject, 0.3f);
        }
        else if (_swordLevel < 7) {
            Destroy(newBullet.gameObject, 0.5f);
        }
    }

    void _resetPlayerRotation() {
        playerSpriteObject.transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    int _getMeleeAttackIndex() {
        // The integer Random.Range excludes its max, so this returns 0 or 1.
        _meleeAttackIndex = Random.Range(0, 2);
        return _meleeAttackIndex;
    }

    void _turnOnMeleeAttack() {
        allowMeleeAttack = true;
    }

    public void RangeAttack() {
        // && short-circuits, so no shuriken is spent while range attacks are disabled.
        if (allowRangeAttack && PowerManager.instance.decreaseShuriken(1)) {
            SoundManager.instance.playDart(0);

            ScoreManager.instance.increaseShurikenFire();

            anim.SetTrigger("range_attack");

            Vector2 direction = playerSpriteObject.transform.localScale.x > 0 ? Vector2.right : Vector2.left;

            // Integer division: levels 4 and 5 both pick dart 2. dartPrefabs needs at least
            // _shurikenLevel/2 + 1 entries.
            int dartIndex = _shurikenLevel / 2;
            // fire bullet
            NinjaBullet newBullet = Instantiate(dartPrefabs[dartIndex], firePoint.position, Quaternion.identity);
            newBullet.initialize(direction, Vector2.zero);

            StatisticManager.numOfShurikenFire ++;
        }
    }

    public void SkillAttack1() {
        // Costs 10 power. Like RangeAttack, it does nothing while allowRangeAttack is false.
        if (allowRangeAttack && PowerManager.instance.decreasePower(10)) {
            SoundManager.instance.playFireLight();

            ScoreManager.instance.increaseSkillAttack1();

            anim.SetTrigger("range_attack");

            Vector2 direction = playerSpriteObject.transform.localScale.x > 0 ? Vector2.right : Vector2.left;

            int powerIndex = _skill1Level / 2;

            // fire bullet
            NinjaBullet newBullet = Instantiate(LightBallPrefabs[powerIndex], firePoint.position, Quaternion.identity);
            newBullet.initialize(direction, Vector2.zero);

            StatisticManager.numOfSkill1 ++;
        }
    }

    public void SkillAttack2() {
        // Ignored while the spin is already running, so the 40 power is not spent twice.
        if (_isUsingSkillRotation)
            return;
        
        if (PowerManager.instance.decreasePower(40)) {
            SoundManager.instance.playFireLight();

            playerImage.SetActive(false);
            ninjaRotationObject.SetActive(true);

            // Clears any pending timers before new ones are scheduled. The spin retargets at once
            // and then every 0.5 s, and lasts WeaponManager's current skill-2 time.
            CancelInvoke("_endOfSkillAttack2");
            CancelInvoke("_autoMove");

            velocity.y = 0;
            _isUsingSkillRotation = true;
            GodMode = true;
            GameCanvasHandler.instance.hideController();

            InvokeRepeating("_autoMove", 0f, 0.5f);

            Invoke("_endOfSkillAttack2", WeaponManager.instance.getSkill2TimerCurrent());

            StatisticManager.numOfSkill2 ++;
        }
    }

    void _endOfSkillAttack2() {
        // Jump runs first, and its possible air-jump decrement is then overwritten by refilling
        // the jump count.
        Jump();
        numberOfJumpLeft = numberOfJumpMax;

        CancelInvoke("_autoMove");

        playerImage.SetActive(true);
        ninjaRotationObject.SetActive(false);

        _isUsingSkillRotation = false;
        GodMode = false;
        GameCanvasHandler.instance.showController();
    }

    public void SkillAttack3() {
        // Costs 60 power and is not gated by allowRangeAttack. It always fires the first
        // dragonRecallPrefabs entry.
        if (PowerManager.instance.decreasePower(60)) {
            SoundManager.instance.playDragonRecall();

            anim.SetTrigger("range_attack");

            Vector2 direction = playerSpriteObject.transform.localScale.x > 0 ? Vector2.right : Vector2.left;

            // fire bullet
            NinjaBullet newBullet = Instantiate(dragonRecallPrefabs[0], firePoint.position, Quaternion.identity);
            newBullet.initialize(direction, Vector2.zero);

            StatisticManager.numOfSkill3 ++;
        }
    }

    public bool isGodMode()
    {
        // return true if is immortal
        return GodMode;
    }

	/// <summary>
	/// Negates the sprite's x scale. Facing is read back from the sign, never toggled on its own.
	/// </summary>
	void Flip()
	{
		playerSpriteObject.localScale = new Vector3 (
            playerSpriteObject.localScale.x * -1,
            playerSpriteObject.localScale.y,
            playerSpriteObject.localScale.z
		);
		isFacingRight = playerSpriteObject.localScale.x > 0;
	}
    
    /// <summary>
    /// Flips only on a change of direction. The camera call and walk sound run on every call, so
    /// every frame while the key is held.
    /// </summary>
    public void MoveLeft()
    {
        if (isPlaying)
        {
            input = new Vector2(-1, 0);
            if(isFacingRight)
            {
                Flip();
            }

            // flip Camera
            PlayerCamera.instance.changeFace(false);

            SoundManager.instance.playWalk();
		}
	}

	public void MoveRight()
	{
        if (isPlaying)
        {
            input = new Vector2(1, 0);
            if (!isFacingRight)
            {
                Flip();
            }

            // flip Camera
            PlayerCamera.instance.changeFace(true);

            SoundManager.instance.playWalk();
        }
    }

    public void StopMove()
    {
        input = Vector2.zero;
    }

    public void FallDown()
    {
        input = new Vector2(0, -1);
    }

	/// <summary>
	/// Wall jumps take priority, then ground jumps, then air jumps. Wall jumps leave
	/// numberOfJumpLeft untouched.
	/// </summary>
	public void Jump()
	{
        if (!isPlaying)
            return;

		if (wallSliding) {
			// Example on a right wall (wallDirX 1) with input.x 1: velocity.x = -wallJumpClimb.x,
			// pushing left and up.
			if (wallDirX == input.x) {
				velocity.x = -wallDirX * wallJumpClimb.x;
				velocity.y = wallJumpClimb.y;
			}
			else if (input.x == 0) {
				velocity.x = -wallDirX * wallJumpOff.x;
				velocity.y = wallJumpOff.y;
                Flip();
			}
			else {
				velocity.x = -wallDirX * wallLeap.x;
				velocity.y = wallLeap.y;
                Flip();
            }
		}
		else if (controller.collisions.below)
		{
			// A full-height jump. It can later be cut short by JumpOff.
			velocity.y = maxJumpVelocity;

            StatisticManager.numOfJump ++;

            // add jump effect
            if (JumpEffect != null) {
                Instantiate(JumpEffect, playerSpriteObject.position, playerSpriteObject.rotation);
            }

            // sound during JUMP
            SoundManager.instance.playJump();

            numberOfJumpLeft = numberOfJumpMax;
		}
        else
        {
            // decrease jump
            numberOfJumpLeft --;
            // Air jumps use the lower minJumpVelocity, not the full jump speed.
            if (numberOfJumpLeft > 0)
            {
                // update velocity.y
                velocity.y = minJumpVelocity;

                // Handle Tutorial manager
                if (Config.isTutorial)
                {
                    TutorialManager.instance.fireFinishStep(1);
                }

                // update animation
                anim.SetBool("apex_jump", true);

                StatisticManager.numOfJumpApex ++;

                // add jump effect
                if (JumpEffect != null)
                {
                    Instantiate(JumpEffect, playerSpriteObject.position, playerSpriteObject.rotation);
                }

                // sound during JUMP
                SoundManager.instance.playJump();
            }
        }
	}

    public int getNumOfJumpLeft()
    {
        return numberOfJumpLeft;
    }

    /// <summary>
    /// Only lowers upward speed. A player already falling or rising slower than minJumpVelocity is
    /// unaffected.
    /// </summary>
    public void JumpOff()
    {
        if (velocity.y > minJumpVelocity) {
			velocity.y = minJumpVelocity;
		}
    }

	/// <summary>
	/// Replaces velocity. The Vector2 converts with z = 0.
	/// </summary>
	public void SetForce(Vector2 force)
	{
		velocity = force;
	}

	public void AddForce(Vector2 force)
	{
		velocity += new Vector3 (force.x, force.y, 0);
	}

	/// <summary>
	/// Undoes Kill: restores isPlaying, health and physics, resets the animator, and re-enables
	/// every BoxCollider2D and CircleCollider2D on this object.
	/// </summary>
	public void RespawnAt(Vector2 pos)
	{
		transform.position = pos;
		isPlaying = true;
		Health = maxHealth;
		ResetAnimation ();

		//activate all collider
		BoxCollider2D[] boxColls = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D c in boxColls) {
			c.enabled = true;
		}

		CircleCollider2D[] circleColls = GetComponents<CircleCollider2D> ();
		foreach (CircleCollider2D c in circleColls) {
			c.enabled = true;
		}

		controller.HandlePhysic = true;
	}

    /// <summary>
    /// Besides the animator parameters, this refills numberOfJumpLeft on every grounded frame.
    /// </summary>
    void HandleAnimation()
    {
        // get input float for animator
        anim.SetFloat("speed", Mathf.Abs(input.x));

        anim.SetFloat("height_speed", velocity.y);

        anim.SetBool("isGrounded", controller.collisions.below);
        // Reads back the value just set, so this follows controller.collisions.below.
        if (anim.GetBool("isGrounded"))
        {
            // stop apex jump
            anim.SetBool("apex_jump", false);

            // reset numjump
            numberOfJumpLeft = numberOfJumpMax;
        }

        // get facedirection for animator input X
        anim.SetFloat("face_direction", input.x);


        anim.SetBool("isWall", wallSliding);
    }

    /// <summary>
    /// Puts the animator in a grounded, idle, non-wall state before the reset trigger.
    /// </summary>
    void ResetAnimation()
    {
        anim.SetBool("apex_jump", false);
        anim.SetFloat("speed", 0);
        anim.SetFloat("height_speed", 0);
        anim.SetBool("isGrounded", true);
        anim.SetBool("isWall", false);
        anim.SetTrigger("reset");
    }

    /// <summary>
    /// Clears input and isPlaying so later moves and jumps are ignored.
    /// </summary>
    public void GameFinish()
    {
        StopMove();
        isPlaying = false;
        anim.SetTrigger("finish");
    }

    /// <summary>
    /// Runs only once per life, since it clears isPlaying. It launches the player up at 7 and turns
    /// off controller physics until RespawnAt.
    /// </summary>
    public void Kill()
    {
        if (isPlaying)
        {
            isPlaying = false;
            StopMove();
            soundFx.Stop();
            anim.SetTrigger("dead");
            SetForce(new Vector2(0, 7));
            Health = 0;
            controller.HandlePhysic = false;
        }
    }

    public float getX()
    {
        return transform.position.x;
    }
}
