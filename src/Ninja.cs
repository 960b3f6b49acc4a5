/*
 * Drives a character that runs along +x. Each Update while playing and alive, it aligns, checks
 * the ground, and only after the gameplay position is reached runs the speed, jump, throw, slope,
 * float, velocity-cap and stuck checks in a fixed order. Ground contact comes from two short
 * raycasts against "Ground"-tagged colliders, and that same test refreshes the platform jump
 * multiplier. A small state machine (Grounded, Jumping, Floating, Falling) decides what a tap or a
 * held touch does. Animator bools are written as whole sets with one true, and sounds are played
 * alongside.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]
public class Ninja : FollowObject {

    public ThrowingStar ThrowingStarRef;

    public float MoveToGameplayPositonSpeed;

    public bool DrawDebug;
    public InputController InputControllerRef;
    public SoundsEngineController SoundEngineControllerRef;

    public float MaxJumpVelocity = 5.0f;
    public bool DoubleJump = true;
    public bool Invincible;
    public bool Alive;

    /// <summary>
    /// _jumpMultiplier is set to JumpMultiplierOnGroundTouch whenever a platform is touched, then
    /// drops by JumpMultiplierDecreaseRate each gameplay update down to a floor of 1.
    /// </summary>
    public float JumpMultiplierDecreaseRate = 0.1f;
    public float JumpMultiplierOnGroundTouch = 2.0f;

    public float JumpPower;
    public float DoubleJumpPower;

    public float MaxSpeed;
    public float MinSpeed;
    public float Acceleration;
    public float CurrentSpeed;


    /// <summary>
    /// In seconds: a touch held at least TouchHoldLength becomes a float instead of a tap, and
    /// reaching MaxHoldTime ends the hold.
    /// </summary>
    public float TouchHoldLength;
    public float MaxHoldTime;
    public Rigidbody2D Rigidbody { get;set; }
    protected Collider2D _collider;
    protected float _distanceToGround;
    protected bool _run;
    protected Vector3 _pos;
    /// <summary>
    /// Counts updates spent Jumping or Falling; it gates both landing detection and the double
    /// jump.
    /// </summary>
    protected float _jumpCount;
    protected bool _fingureDown;
    protected float _fingureDownLength;
    protected bool _gamePlayPosReached;
    protected float _lerpVal;

    protected Vector2 _startPos;
    protected float _stayPos;

    protected float _initialDownwardsFoce;
    protected float _jumpMultiplier;
    protected NinjaState CurrentState;

    protected GroundedState _currentGroundedState;

    /// <summary>
    /// Candidate slope state and how many CalculateSudoGroundedState calls in a row have proposed
    /// it.
    /// </summary>
    protected GroundedState _sudoGroundedState;
    protected int _sudoGroundedStateCounter;

    protected float _lasyY;

    protected int _stuckCount;

    protected Vector3 _lastPosition;

    protected enum GroundedState
    {
        Flat = 0,
        Downhill,
        Uphill,
    }
        
    protected enum NinjaState
    {
        Grounded = 0,
        Jumping,
        Floating,
        Falling,
    }


    //Animation
    protected Animator _animator;

    protected enum IdelState
    {
        NotReadyToIdeal = 0,
        ReadyToIdel,
        FinishedIdeling,
    }

    protected float _shootCounter;
    protected IdelState _idealState;

    public void Start()
    {
        gameObject.SetActive(true);
        Rigidbody = GetComponent<Rigidbody2D>();
        _collider = GetComponent<Collider2D>();
        // Half the collider height plus a 0.05 margin, so the ground rays reach just past the
        // bottom; e.g. extents.y 0.5 gives rays 0.55 long.
        _distanceToGround = GetComponent<Collider2D>().bounds.extents.y + 0.05f;

        _animator = GetComponent<Animator>();

        SetStartPosition();
        Restart();
    }

    protected void SetStartPosition()
    {
        var mainCamera = Camera.main.GetComponent<MyCamera>();
        // Puts the character 2 units in from the camera position minus half of GetSize().x,
        // keeping the current height; e.g. camera x 10 and GetSize().x 20 give x 2.
        var startPos = new Vector2(mainCamera.transform.position.x - mainCamera.GetSize().x/2 + 2, transform.position.y);
        transform.position = startPos;
        _startPos = startPos;
    }

    public void Restart(bool fallIn = false)
    {
        // With fallIn the character restarts 5 units above the start point. The Falling state lets
        // GroundCheck count airborne updates and register the landing.
        Vector2 add = fallIn ? new Vector2(0, 5) : new Vector2();
        CurrentState = NinjaState.Falling;
        transform.position = _startPos + add;
        Rigidbody.velocity = new Vector2(0, 0);
        _collider.isTrigger = false;
        ShouldFollow = false;
        Alive = true;
        _gamePlayPosReached = false;
        _shootCounter = 0.0f;
        _idealState = IdelState.ReadyToIdel;
        //Animation
        SetFallingAnimation();
    }

    public void Update()
    {
        if(Globals.GameState == Globals.State.PLAYING)
        {
            if (Alive)
            {
                if (DrawDebug)
                {
                    DrawDebugLines();
                }
                // Align must come first because it sets _gamePlayPosReached on the first playing
                // update, and that flag gates the remaining checks.
                Align();
                GroundCheck();
                if (_gamePlayPosReached)
                {
                    UpdateVelocity();
                    DecreaseJumpMultiplier();
                    HandleJumpInput();
                    HandleThrowInput();
                    CheckRunningUpHill();
                    CheckFloatingTime();
                    LockJumpMaxVelocity();
                    CheckForStuck();
                }
            }
        }
        else if(Globals.GameState == Globals.State.MENU && IsGrounded() && _idealState == IdelState.ReadyToIdel)
        {
            // Idling is set once per Restart: ReadyToIdel turns into FinishedIdeling the first
            // menu update the character is grounded.
            _idealState = IdelState.FinishedIdeling;
            SetIdleAnimation();
        }
        
    }

    public bool IsAtStartPos()
    {
        // Only checks that vertical velocity is exactly zero; position is not compared.
        return Rigidbody.velocity.y == 0;
    }

    protected void CheckForStuck()
    {
        // An unchanged position on more than 3 consecutive calls pushes the body down once and
        // restarts the count; e.g. the 4th identical position applies the force.
        if(_lastPosition == transform.position)
        {
            _stuckCount++;
            if(_stuckCount > 3)
            {
                _stuckCount = 0;
                Rigidbody.AddForce(Vector2.down * 5,ForceMode2D.Force);
                Debug.Log("Apply downward force to unstuck player");
            }
        }
        else
        {
            _stuckCount = 0;
        }
        _lastPosition = transform.position;
    }

    protected void LockJumpMaxVelocity()
    {
        // Caps only upward speed; falling speed is left alone.
        if(Rigidbody.velocity.y > MaxJumpVelocity)
        {
            Rigidbody.velocity = new Vector2(Rigidbody.velocity.x, MaxJumpVelocity);
        }
    }

    protected void CheckRunningUpHill()
    {
        if(IsGrounded())
        {
            if(CurrentState != NinjaState.Jumping)
            {
                // Angles come in 2-degree steps. An angle of 70 or more (other than 90) proposes
                // Uphill, which halves speed within MinSpeed..MaxSpeed. An angle above 0 and below
                // 50 proposes Flat. The values 0, 50 to 68 and 90 change nothing. A proposal takes
                // effect only after CalculateSudoGroundedState has seen it 20 calls in a row.
                float angle = FindCollisionAngle();
                if (angle >= 70.0f && angle != 90.0f && _currentGroundedState != GroundedState.Uphill)
                {
                    if (CalculateSudoGroundedState(GroundedState.Uphill))
                    {
                        _currentGroundedState = GroundedState.Uphill;
                        AlterSpeed(0.5f);
                        Debug.Log("Running Up hill");
                    }
                }
                else if (angle > 0 && angle < 50.0f && _currentGroundedState != GroundedState.Flat)
                {
                    if (CalculateSudoGroundedState(GroundedState.Flat))
                    {
                        _currentGroundedState = GroundedState.Flat;
                        Debug.Log("Running flat");
                    }
                }
            }

            _lasyY = transform.position.y;
        }
    }

    /// <summary>
    /// Sweeps a 0.45 ray rotated from straight down in 2-degree steps and returns the first angle
    /// whose ray hits no Ground-tagged collider. E.g. hits from 0 through 70 and none at 72 return
    /// 72, and a miss at 0 returns 0. If every step through 88 hits, the result is 90.
    /// </summary>
    protected float FindCollisionAngle()
    {
        float increments = 0;
        while (increments < 90)
        {
            Vector2 vector = Vector2.down.Rotate(increments);
            if(DrawDebug)
            {
                Debug.DrawLine(transform.position, new Vector2(transform.position.x, transform.position.y) + vector * 0.45f, Color.red, 0.01f);
            }
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, vector, 0.45f);
            bool hit = false;
            foreach (RaycastHit2D hitData in hits)
            {
                if (hitData.collider.tag.Contains("Ground"))
                {
                    increments += 2;
                    hit = true;
                    break;
                }
            }
            if(!hit)
            {
                return increments;
            }
        }
        return 90.0f;
    }

    protected void AlterSpeed(float ration)
    {
        // Scales speed by the given ratio, then clamps it into MinSpeed..MaxSpeed; e.g. 8 at 0.5
        // with MinSpeed 5 becomes 5.
        CurrentSpeed = CurrentSpeed * ration;
        if(CurrentSpeed > MaxSpeed)
        {
            CurrentSpeed = MaxSpeed;
        }
        else if(CurrentSpeed < MinSpeed)
        {
            CurrentSpeed = MinSpeed;
        }
    }

    protected bool CalculateSudoGroundedState(GroundedState state)
    {
        if (_sudoGroundedState == state)
        {
            _sudoGroundedStateCounter++;

            if (_sudoGroundedStateCounter >= 20)
            {
                return true;
            }
        }
        else
        {
            // A new candidate restarts the count at 1, so the 20th consecutive call with one state
            // returns true, and later calls keep returning true. Jumps set the counter to 0, which
            // requires 20 fresh calls.
            _sudoGroundedStateCounter = 1;
        }
        _sudoGroundedState = state;
        return false;
    }

    protected void DrawDebugLines()
    {
        Debug.DrawLine(transform.position, new Vector2(transform.position.x, transform.position.y - _distanceToGround), Color.red,0.01f);

        Vector2 pos = transform.position;

        // Draws the same two rays IsGrounded casts: straight down and along the 154-degree
        // direction, both _distanceToGround long.
        Vector2 dir = MyMathf2D.GetDirection(154.0f);
        Vector2 newpos = dir * _distanceToGround;
        newpos = pos + newpos;

        Debug.DrawLine(transform.position, newpos, Color.yellow, 0.1f);
    }

    protected void GroundCheck()
    {
        // Floating updates are not counted. A landing registers only after more than 2 counted
        // airborne updates, so the updates right after take-off, when the rays may still reach
        // ground, do not count as landing.
        if(CurrentState == NinjaState.Jumping || CurrentState == NinjaState.Falling)
        {
            _jumpCount ++;
        }

        if (IsGrounded() && _jumpCount > 2.0f)
        {
            _jumpCount = 0.0f;
            CurrentState = NinjaState.Grounded;
            SoundEngineControllerRef.PlayThudSound();
            SetRunAnimation();
            Debug.Log("THUD");
        }
    }

    protected void DecreaseJumpMultiplier()
    {
        // Decay is per update; e.g. 2.0 at a rate of 0.1 reaches the floor of 1 after 10 updates.
        _jumpMultiplier -= JumpMultiplierDecreaseRate;
        if(_jumpMultiplier < 1)
        {
            _jumpMultiplier = 1.0f;
        }
    }

    protected void UpdateVelocity()
    {
        // Acceleration is added once per update, then clamped. Only x velocity is overwritten, so
        // gravity and jumps keep control of y.
        CurrentSpeed += Acceleration;
        if (CurrentSpeed > MaxSpeed)
        {
            CurrentSpeed = MaxSpeed;
        }

        if(CurrentSpeed < MinSpeed)
        {
            CurrentSpeed = MinSpeed;
        }
        Rigidbody.velocity = new Vector2(CurrentSpeed, Rigidbody.velocity.y);
    }

    protected void HandleThrowInput()
    {
        // _shootCounter is a one-second cooldown counted down in frame time; a throw needs
        // IsThrowUp while it is at or below 0.
        if(_shootCounter > 0)
        {
            _shootCounter -= Time.deltaTime;
        }

        if(InputControllerRef.IsThrowUp && _shootCounter <= 0)
        {
            _shootCounter = 1.0f;
            // The star gets the runner's x velocity through SetInitialSpeed and spawns 0.4 units
            // ahead on x.
            ThrowingStar throwingStar = GameObject.Instantiate<ThrowingStar>(ThrowingStarRef).GetComponent<ThrowingStar>();
            throwingStar.SetInitialSpeed(Rigidbody.velocity.x);
            throwingStar.transform.position = transform.position + new Vector3(0.4f, 0.0f);
            SetThrowAnimation();
        }
    }

    protected void HandleJumpInput()
    {
        // The hold is timed before the press is read, so the press frame starts at 0. A hold
        // reaching TouchHoldLength floats once: gravity goes off and vertical speed is zeroed. The
        // Falling state blocks this, so after a float ends no new float starts until the next
        // landing.
        if(_fingureDown)
        {
            _fingureDownLength += Time.deltaTime;
            if(_fingureDownLength >= TouchHoldLength && CurrentState != NinjaState.Floating && CurrentState != NinjaState.Falling)
            {
                CurrentState = NinjaState.Floating;
                if(DrawDebug)
                {
                    Debug.Log("Floating");
                }
                gameObject.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
                Rigidbody.velocity = new Vector2(Rigidbody.velocity.x, 0.0f);
                SetFloatAnimation();
            }
        }
        if(InputControllerRef.IsJumpDown)
        {
            _fingureDown = true;
            _fingureDownLength = 0.0f;
            
        }
        else if(InputControllerRef.IsJumpUp)
        {
            // A release shorter than TouchHoldLength is a tap. From Grounded it jumps; otherwise
            // it double-jumps if DoubleJump is still set and more than 10 airborne updates have
            // passed since the last jump.
            if(_fingureDownLength < TouchHoldLength)
            {
                if(CurrentState == NinjaState.Grounded)
                {
                    if(DrawDebug)
                    {
                        Debug.Log("Jumping");
                    }
                    // Downward speed at take-off boosts the jump: the multiplier is 1 + 2 x |vy|,
                    // capped at 2. E.g. vy -0.3 gives 1.6, and vy -1 or faster gives 2. The
                    // platform _jumpMultiplier is then added, not multiplied.
                    float multiplier = Rigidbody.velocity.y < 0 ? 1.0f + (Rigidbody.velocity.y * -1.0f * 2.0f) : 1.0f;
                    multiplier = multiplier > 2.0f ? 2 : multiplier;

                    _jumpCount = 0.0f;
                    CurrentState = NinjaState.Jumping;
                    Rigidbody.velocity = new Vector2(Rigidbody.velocity.x, Rigidbody.velocity.y + (JumpPower * multiplier) + _jumpMultiplier);
                    DoubleJump = true;

                    _sudoGroundedStateCounter = 0;

                    //Animation
                    SetJumpAnimation();
                }
                else
                {
                    if(DoubleJump && _jumpCount > 10.0f)
                    {
                        if(DrawDebug)
                        {
                            Debug.Log("Double Jump");
                        }
                        _jumpCount = 0.0f;
                        CurrentState = NinjaState.Jumping;
                        DoubleJump = false;
                        _sudoGroundedStateCounter = 0;


                        // Upward speed is kept, downward speed is dropped, and here the platform
                        // multiplier scales the sum; e.g. vy 1, DoubleJumpPower 4 and multiplier
                        // 1.5 give 7.5.
                        float currentJumpDirection = Rigidbody.velocity.y > 0.0f ? Rigidbody.velocity.y : 0.0f;
                        Rigidbody.velocity = new Vector2(Rigidbody.velocity.x, (currentJumpDirection + DoubleJumpPower) * _jumpMultiplier);

                        //Animation
                        SetDoubleJumpAnimation();
                    }
                }
            }
            else
            {
                // Releasing a long hold only ends a float; in other states it just clears the
                // hold.
                if(CurrentState == NinjaState.Floating)
                {
                    SetNinjaToFalling();
                }
            }
            _fingureDownLength = 0.0f;
            _fingureDown = false;
        }
    }

    public bool IsGrounded()
    {
        List<RaycastHit2D> list = new List<RaycastHit2D>();
        // Two rays of _distanceToGround length are cast: straight down and along
        // MyMathf2D.GetDirection(154.0f).
        list.AddRange(Physics2D.RaycastAll(transform.position, -Vector2.up, _distanceToGround));
        list.AddRange(Physics2D.RaycastAll(transform.position, MyMathf2D.GetDirection(154.0f),_distanceToGround));

        bool hitDetected = false;
        RaycastHit2D firstHit = new RaycastHit2D();
        foreach (RaycastHit2D hit in list)
        {
            // Every Ground-tagged hit is passed on, so each call made while touching a tag
            // containing "Platfrom" restores _jumpMultiplier. That makes IsGrounded a call with
            // side effects, and Update reaches it more than once per frame.
            if (hit.collider.gameObject.tag.Contains("Ground"))
            {
                if(!hitDetected)
                {
                    firstHit = hit;
                }
                else
                {
                    if (hit.collider.transform.position.y > firstHit.transform.position.y)
                    {
                        firstHit = hit;
                    }
                }
                hitDetected = true;
                CheckAndApplyPlatformJumpMultiplier(hit.collider.gameObject.tag);
            }
        }
        return hitDetected;
    }

    protected void CheckAndApplyPlatformJumpMultiplier(string tag)
    {
        if(tag.Contains("Platfrom"))
        {
            _jumpMultiplier = JumpMultiplierOnGroundTouch;
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Bumping anything whose tag lacks "Ground" halves speed, clamped by AlterSpeed.
        if(!collision.gameObject.tag.Contains("Ground"))
        {
            AlterSpeed(0.5f);
        }
    }

    public void IncreaseMaxSpeed(float byAmount)
    {
        MaxSpeed += byAmount;
    }

    public void Kill()
    {
        // Unless Invincible, death makes the circle collider a trigger and kicks the body up and
        // to the right. It also restores gravity that a float may have turned off. Setting the
        // global state to DYING stops the PLAYING branch of Update; Restart turns the collider
        // back to solid.
        if(!Invincible)
        {
            Debug.Log("Player Dead");
            DoubleJump = false;
            Rigidbody.AddForce(new Vector2(10.0f, 150.0f));
            GetComponent<CircleCollider2D>().isTrigger = true;
            Alive = false;
            _fingureDown = false;
            _jumpCount = 0.0f;
            CurrentState = NinjaState.Grounded;
            _sudoGroundedState = GroundedState.Flat;
            ShouldFollow = false;
            Rigidbody.gravityScale = 1.0f;
            Globals.GameState = Globals.State.DYING;
        }
    }

    protected void Align()
    {
        _pos = Rigidbody.position;
        // On the first PLAYING call the current x is stored in _stayPos, the follow offset is
        // computed, following starts and speed begins at MinSpeed. In any other state x snaps back
        // to the start x and the flag clears, so the next PLAYING call repeats this.
        if (Globals.GameState == Globals.State.PLAYING)
        {
            if (!_gamePlayPosReached)
            {
                Debug.Log("Gameplay position reached");
                _gamePlayPosReached = true;
                _stayPos = _pos.x;
                FollowingCamera.CalculateOffset(this);
                ShouldFollow = true;
                SetRunAnimation();
                CurrentSpeed = MinSpeed;
                Rigidbody.MovePosition(_pos);
            }
        }
        else
        {
            _pos.x = _startPos.x;
            _stayPos = 0;
            _gamePlayPosReached = false;
            Rigidbody.MovePosition(_pos);
        }
    }

    protected void CheckFloatingTime()
    {
        // A hold past MaxHoldTime ends once, so landing while still holding starts no new float.
        if(_fingureDown && _fingureDownLength >= MaxHoldTime)
        {
            _fingureDown = false;
            SetNinjaToFalling();
        }
    }

    public void SetNinjaToFalling()
    {
        // Restores the gravity that floating set to zero.
        CurrentState = NinjaState.Falling;
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 1.0f;
    }

    protected void SetThrowAnimation()
    {
        SoundEngineControllerRef.PlayThrowingSound();
    }

    protected void SetIdleAnimation()
    {
        // Writes the bools only when Idling is not already set, so repeated calls change nothing.
        if(!_animator.GetBool("Idling"))
        {
            _animator.SetBool("Idling", true);
            _animator.SetBool("Jumping", false);
            _animator.SetBool("Double Jump", false);
            _animator.SetBool("Running", false);
            _animator.SetBool("Floating", false);
            _animator.SetBool("Falling", false);
        }
    }

    protected void SetJumpAnimation()
    {
        SoundEngineControllerRef.PlayJumpSound();
        _animator.SetBool("Idling", false);
        _animator.SetBool("Jumping", true);
        _animator.SetBool("Double Jump", false);
        _animator.SetBool("Running", false);
        _animator.SetBool("Floating", false);
        _animator.SetBool("Falling", false);
    }

    protected void SetDoubleJumpAnimation()
    {
        SoundEngineControllerRef.PlayJumpSound();
        _animator.SetBool("Idling", false);
        _animator.SetBool("Jumping", false);
        _animator.SetBool("Double Jump", true);
        _animator.SetBool("Running", false);
        _animator.SetBool("Floating", false);
        _animator.SetBool("Falling", false);
    }

    protected void SetFallingAnimation()
    {
        _animator.SetBool("Jumping", false);
        _animator.SetBool("Double Jump", false);
        _animator.SetBool("Running", false);
        _animator.SetBool("Floating", false);
        _animator.SetBool("Idling", false);
        _animator.SetBool("Falling", true);
    }

    protected void SetRunAnimation()
    {
        _animator.SetBool("Idling", false);
        _animator.SetBool("Jumping", false);
        _animator.SetBool("Double Jump", false);
        _animator.SetBool("Running", true);
        _animator.SetBool("Floating", false);
        _animator.SetBool("Falling", false);
    }
    protected void SetFloatAnimation()
    {
        SoundEngineControllerRef.PlayFloatSound();
        _animator.SetBool("Idling", false);
        _animator.SetBool("Jumping", false);
        _animator.SetBool("Double Jump", false);
        _animator.SetBool("Running", false);
        _animator.SetBool("Floating", true);
        _animator.SetBool("Falling", false);
    }

    public bool AtMaxSpeed()
    {
        // True once speed has reached the current MaxSpeed, which IncreaseMaxSpeed can raise.
        return CurrentSpeed >= MaxSpeed;
    }
}
