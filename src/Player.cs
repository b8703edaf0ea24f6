/*
 * Drives the player in a platform-hopping game. Jump launches the player off the platform it
 * stands on, and OnTriggerEnter2D decides from the other object's layer whether the player lands,
 * collects an item, bounces on a spring, rides a wing, gains a shield or dies. Each of these steps
 * switches the Rigidbody2D mode, the collider state and the transform parent together.
 * isPlayerOnPlatform, isDying, springEnabled and wingJumping decide which steps are allowed.
 * ResetPlayer must run before play, because it records the start position and sets the static
 * current player that ReloadCurrentPlayerData writes to.
 */
using System.Collections;
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;

public class Player : MonoBehaviour
{
    public Transform parent;
    public Vector2 velocity;
    public float torque;

    [Header("Sounds")]
    public AudioSource jumpSound;
    public AudioSource springJumpSound;
    public AudioSource wingJumpSound;
    public AudioSource spikeGameoverSound;
    public AudioSource gameoverSound;
    public AudioSource goldSound;
    public AudioSource shieldSound;
    public AudioSource enemyFallSound;
    public AudioSource platfromHitSound;

    public Color color;
    public float pitch;

    public Animator animator;

    [Header("Particles")]
    public ParticleSystem destroyParticle;
    public ParticleSystem wingParticle;
    public ParticleSystem enemyDestroyParticle;
    public ParticleSystem rubyParticle;



    public SpriteRenderer sprite;
    public SmoothFollow smoothFollow;

    public Rigidbody2D rb;
    public Collider2D collider2d;

    public Transform leftRayPoint, rightRayPoint;
    public Platform basePlatform, lastStandPlatform;

    /// <summary>
    /// SpringJump applies this impulse straight up, unlike the sideways velocity that Jump uses.
    /// </summary>
    private Vector2 SPRING_JUMP_FORCE = new Vector2(0, 95);
    private float wingJumpHeight = 12.0f;

    private Vector3 shieldBgRotation = new Vector3(0, 0, 1);

    /// <summary>
    /// This is captured on the first ResetPlayer call only, so every later reset puts the player
    /// back at that first position.
    /// </summary>
    private Vector3 playerInitialPosition;

    public bool isPlayerOnPlatform = true;
    private bool init;

    public Wing wing;
    private bool wingJumping;
    /// <summary>
    /// Set when a wing ride starts and cleared on the next platform contact, so that landing counts
    /// even on the platform the player last stood on.
    /// </summary>
    private bool wasWingEnabled;

    public bool isDying;
    public bool springEnabled;
    private bool isSound;

    /// <summary>
    /// ResetPlayer assigns this, and it is static so ReloadCurrentPlayerData can reach the instance
    /// without a reference.
    /// </summary>
    private static Player currentPlayer;

    private int menuJumpAnimHash = Animator.StringToHash("menu_payer_idle");
    private int menuIdleAnimHash = Animator.StringToHash("layout_button");
    private int jumpAnimTriggerHash = Animator.StringToHash("menu_jump");

    public void PlayJumpAnim()
    {
        // With int arguments Random.Range excludes the maximum, so the first trigger always comes
        // after 2 seconds. SetTrigger then reschedules itself every 4 seconds.
        Invoke("SetTrigger", Random.Range(2, 3));
    }

    public void CancelJumpAnim()
    {
        // Stopping the chain of self-rescheduling invokes first keeps a pending trigger from
        // overriding the forced idle state.
        CancelInvoke("SetTrigger");
        animator.Play(menuIdleAnimHash);
    }

    private void SetTrigger()
    {
        animator.SetTrigger(jumpAnimTriggerHash);
        Invoke("SetTrigger", Random.Range(4, 5));
    }


    /************ SHIELD mk:1 ************/

    public Transform shieldBg;
    public bool shieldActivated;

    private bool isMouseDown;

    private Vector2 tempV2;
    private Vector3 tempV3;

    private bool isShieldFaded;

    private SpriteRenderer shieldRenderer;
    /// <summary>
    /// Makes Update start only one ShieldBlink at a time; the coroutine clears this flag when its
    /// wait ends.
    /// </summary>
    private bool isCouroutineRunning;

    /// <summary>
    /// Counts seconds since the shield was picked up. DeactivateShield and each new pickup reset it
    /// to 0.
    /// </summary>
    private float shieldTimer;

    private WaitForSeconds shieldBlinkWait = new WaitForSeconds(0.2f);
    private Color shieldNormalColor = new Color(1, 1, 1, 1);
    private Color shieldFadedColor = new Color(1, 1, 1, 0.2f);


    private void Awake()
    {
        shieldRenderer = shieldBg.GetComponent<SpriteRenderer>();
    }

    public static Player GetCurrentPlayer()
    {
        return currentPlayer;
    }

    public static void ReloadCurrentPlayerData(Character character) 
    {
        // Needs ResetPlayer to have run first, since currentPlayer is null until then. The
        // character's colour and pitch go both into the fields that ResetPlayer reapplies and
        // straight into the particle, the sounds and the sprite.
        currentPlayer.color = character.color;
        currentPlayer.pitch = character.pitch;
        currentPlayer.destroyParticle.startColor = character.color;
        currentPlayer.gameoverSound.pitch = character.pitch;
        currentPlayer.jumpSound.pitch = character.pitch;
        currentPlayer.sprite.sprite = character.sprite;
    }

    public void ResetPlayer()
    {
        if (!init)
        {
            init = true;
            playerInitialPosition = transform.position;
        }

        lastStandPlatform = basePlatform;

        // The body stays kinematic on the base platform until Jump makes it dynamic.
        rb.isKinematic = true;
        rb.bodyType = RigidbodyType2D.Kinematic;
        transform.parent = parent;
        transform.position = playerInitialPosition;
        transform.localRotation = Quaternion.identity;
        isPlayerOnPlatform = true;

        sprite.enabled = true;

        currentPlayer = this;

        DeactivateShield();

        wing.SetActive(false);
        isDying = false;

        destroyParticle.startColor = color;

        // Caches whether sound mode is on.
        ChangeSound();
    }

    public void ChangeSound() 
    {
        isSound = SoundManager.CheckMode(SoundMode.Sound);
    }

    public void OnEnd() 
    {
        isPlayerOnPlatform = false;
    }

    /// <summary>
    /// Performs one blink step: it flips the shield between full alpha and 0.2 alpha, waits 0.2 s,
    /// then clears the running flag so Update can start the next step. Blinking begins at 5 s and
    /// the pickup's timeout is 7 s, which gives about ten flips.
    /// </summary>
    public IEnumerator ShieldBlink()
    {
        Debug.Log("accessed coroutine");
        if (isShieldFaded)
        {
            shieldRenderer.color = shieldNormalColor;
            isShieldFaded = false;
        }
        else
        {
            shieldRenderer.color = shieldFadedColor;
            isShieldFaded = true;
        }

        yield return shieldBlinkWait;

        isCouroutineRunning = false;

        Debug.Log("ended coroutine");
    }



    private void Update()
    {
        // Once vertical velocity turns negative, past the top of a jump, the collider switched off
        // at launch comes back on and the spring state ends. Landings and hazards therefore
        // register only while falling.
        if (rb.velocity.y < 0)
        {
            if (springEnabled)
            {
                springEnabled = false;
            }

            collider2d.enabled = true;
        }

        if (shieldActivated)
        {
            shieldTimer = shieldTimer + Time.deltaTime;

            //5 sec mark will be passed to blink 
            if (shieldTimer > 5.0f)
            {
                if (!isCouroutineRunning)
                {
                    StartCoroutine(ShieldBlink());
                    isCouroutineRunning = true;
                }
            }

        }


    }

    public void Jump()
    {
        if(isPlayerOnPlatform && !isDying)
        {
            rb.bodyType = RigidbodyType2D.Kinematic;
            // The collider stays off while the player rises; Update turns it back on during the
            // descent.
            collider2d.enabled = false;
            isPlayerOnPlatform = false;
            lastStandPlatform.hasPlayerStand = false;
            lastStandPlatform.pointSensor.SetActive(false);
            rb.isKinematic = false;
            transform.parent = this.parent;
            rb.gravityScale = 5.0f;
            // The push mirrors the platform's side. From a Left platform the velocity is applied
            // as it is, with negative torque; from a Right platform x is negated and torque is
            // positive. Any other side value adds no force.
            if(lastStandPlatform.side == Direction.Left)
            {
                rb.AddForce(velocity, ForceMode2D.Impulse);
                rb.AddTorque(- this.torque, ForceMode2D.Impulse);
            }
            else if(lastStandPlatform.side == Direction.Right)
            {
                rb.AddForce(new Vector2(-velocity.x, velocity.y), ForceMode2D.Impulse);
                rb.AddTorque(this.torque, ForceMode2D.Impulse);
            }

            // The enemy on the platform being left is sent Move(false).
            if (lastStandPlatform.enemy.IsActive())
            {
                lastStandPlatform.enemy.Move(false);
            }

            SoundManager.Play(jumpSound);
            BackgroundManager.Refresh();
        }
    }



    private void SpringJump()
    {
        // Four single-point additions, so a spring is worth 4 points.
        StatManager.AddScore(1);
        StatManager.AddScore(1);
        StatManager.AddScore(1);
        StatManager.AddScore(1);

        collider2d.enabled = false;
        springEnabled = true;
        // Gravity scale 2 here is lower than the 5 that Jump sets.
        rb.gravityScale = 2.0f;
        rb.isKinematic = true;
        rb.bodyType = RigidbodyType2D.Kinematic;
        transform.parent = this.parent;
        transform.rotation = Quaternion.identity;
        rb.isKinematic = false;
        // Torque is the side's integer value times -2 times torque, so its sign and size follow
        // the enum's underlying numbers.
        rb.AddTorque((int) lastStandPlatform.side * torque * -2, ForceMode2D.Impulse);
        rb.AddForce(SPRING_JUMP_FORCE, ForceMode2D.Impulse);
        lastStandPlatform.hasPlayerStand = false;

        SoundManager.Play(springJumpSound);
        BackgroundManager.Refresh();
    }

    private void WingJump()
    {
        // A second wing pickup during a ride does nothing.
        if (!wingJumping)
        {
            wing.SetActive(true);

            // Six single-point additions, so a wing is worth 6 points.
            StatManager.AddScore(1);
            StatManager.AddScore(1);
            StatManager.AddScore(1);
            StatManager.AddScore(1);
            StatManager.AddScore(1);
            StatManager.AddScore(1);

            SoundManager.Play(wingJumpSound);
            StartCoroutine(WingEnumerator());
        }
    }

    private IEnumerator WingEnumerator()
    {
        wasWingEnabled = true;
        wingJumping = true;
        collider2d.enabled = false;
        rb.isKinematic = true;
        rb.bodyType = RigidbodyType2D.Kinematic;
        // The horizontal target is 2 units toward whichever side of x = 0 the player is on. The
        // vertical target is 13 units above the current local height.
        float forceX = transform.position.x < 0 ? -2 : 2;
        var destination = new Vector3(forceX, transform.localPosition.y + 13f, 0);

        var start = transform.localPosition;

        // t grows by deltaTime / 0.8, so the movement takes about 0.8 s. The loop exits once t
        // passes 1, so the last frame may stop short, and the position is set to destination
        // afterwards.
        for (float t = 0f; t <= 1.0f; t += Time.deltaTime / 0.8f) 
        {
            transform.localPosition = Vector3.Lerp(start, destination, t);
            yield return null;
        }

        wingParticle.transform.position = transform.position;
        wingParticle.Play();
        wing.SetActive(false);

        transform.position = destination;
        wingJumping = false;
        rb.isKinematic = false;
        collider2d.enabled = true;
        // After a wing ride gravity scale is 1, lower than after a jump or a spring.
        rb.gravityScale = 1;
        lastStandPlatform.hasPlayerStand = false;
        BackgroundManager.Refresh();
    }

    private void DeactivateShield()
    {
        shieldTimer = 0;
        shieldActivated = false;
        shieldBg.gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        int otherLayer = other.gameObject.layer;

        // A layer 20 contact plays the hit sound even outside active play, because this check
        // comes before the gate below.
        if (otherLayer == 20)
        {
            SoundManager.Play(platfromHitSound);
        }

        // Outside play, contacts are ignored unless GameplayPanel.clickToStart is set.
        if (!GameManager.IsPlay() && !GameplayPanel.clickToStart)
        {
            return;
        }

        // No contact counts during a spring or wing ride or while dying.
        if (springEnabled || wingJumping || isDying) return;

        if (otherLayer == 11 || otherLayer == 18)
        {
            // With a shield, a layer 18 hit uses up the shield and makes that Enemy fall instead
            // of killing the player. A layer 11 hit kills even with a shield.
            if (shieldActivated && otherLayer == 18)
            {
                // Cancels the 7 s timeout from the pickup, because the shield is removed right
                // now.
                CancelInvoke("DeactivateShield");
                DeactivateShield();

                SoundManager.Play(enemyFallSound);

                Enemy enemy = other.GetComponent<Enemy>();
                enemy.Fall();
                return;
            }
            else
            {
                GameEndWithDestroyParticle();
                return;
            }

        }
        else if (otherLayer == 22)
        {
            // With a shield, a layer 22 hit uses up the shield, drops the enemy of the last
            // platform stood on, and hides the Spike if the object has one.
            if (shieldActivated && otherLayer == 22)
            {
                CancelInvoke("DeactivateShield");
                DeactivateShield();
                SoundManager.Play(spikeGameoverSound);
                lastStandPlatform.enemy.Fall();
                Spike spike = other.GetComponent<Spike>();
                if (spike != null && spike.IsActive())
                {
                    spike.SetActive(false);
                }
                return;
            }
            else
            {
                GameEndWithDestroyParticle();
                return;
            }
        }
        else if (otherLayer == 12)
        {
            SpringJump();
            return;
        }
        else if (!isDying && otherLayer == 9)
        {
            SoundManager.Play(goldSound);
            StoreManager.AddBalance(1);
            rubyParticle.transform.position = other.transform.position;
            rubyParticle.Play();
            other.gameObject.SetActive(false);
        }
        else if (otherLayer == 17)
        {
            SoundManager.Play(shieldSound);
            other.gameObject.SetActive(false);
            // A second pickup while shielded cancels the older timeout so only the new 7 s timeout
            // remains. Timer and blink state reset below, so blinking starts again at 5 s.
            if (shieldActivated)
            {
                CancelInvoke("DeactivateShield");
            }
            shieldBg.gameObject.SetActive(true);
            shieldActivated = true;
            shieldRenderer.color = shieldNormalColor;
            isShieldFaded = false;
            shieldTimer = 0;
            isCouroutineRunning = false;
            Invoke("DeactivateShield", 7f);
        }
        else if (!isPlayerOnPlatform && otherLayer == 16)
        {
            rb.isKinematic = true;
            rb.bodyType = RigidbodyType2D.Kinematic;
            collider2d.enabled = false;
            transform.rotation = Quaternion.identity;
            wing.SetActive(true);
            other.gameObject.SetActive(false);
            WingJump();
        }

        if (!isDying && !isPlayerOnPlatform && otherLayer == 10)
        {
            // The Platform is looked up on the collider's grandparent, so a layer 10 collider must
            // sit two levels below its Platform.
            Platform platform = other.transform.parent.transform.parent.GetComponent<Platform>();
            if (platform != null)
            {
                // Touching a platform already marked used ends the game.
                if (platform.used)
                {
                    GameEndWithDestroyParticle();
                    return;
                }

                // Because && binds tighter than ||, this landing runs for a platform other than
                // the last one, or for any platform right after a wing ride. Touching the same
                // platform otherwise skips the landing but still updates lastStandPlatform below.
                if (lastStandPlatform != null && !lastStandPlatform.Equals(platform) || wasWingEnabled)
                {
                    FreezePlayer(platform);

                    // Two rays of 1 unit point down from the edge points. If either ray hits
                    // nothing, GameEndForRayCast ends the game.
                    RaycastHit2D leftHit = Physics2D.Raycast(leftRayPoint.position, VECTOR.V2_DOWN, 1f);
                    RaycastHit2D rightHit = Physics2D.Raycast(rightRayPoint.position, VECTOR.V2_DOWN, 1f);
                    var leftIsValid = leftHit.collider ? true : false;
                    var rightIsValid = rightHit.collider ? true : false;

                    if (!leftIsValid || !rightIsValid)
                    {
                        GameEndForRayCast(leftIsValid, rightIsValid);
                        return;
                    }

                    if (platform.enemy.IsActive())
                    {
                        platform.enemy.Move(true);
                    }

                    // The platform moves and is marked used, so touching it again kills the
                    // player, and the landing scores 1.
                    platform.Move(true, 0);
                    platform.used = true;

                    StatManager.AddScore(1);

                    // The ruby on the platform starts falling. The spring, wing and spike
                    // colliders below are switched off so they cannot trigger after the landing.
                    if (platform.ruby.IsActive())
                    {                       
                        platform.ruby.rb.isKinematic = false;
                    }

                    if (platform.spring.IsActive())
                    {
                        platform.spring.collider2d.enabled = false;
                    }

                    if (platform.wing.IsActive())
                    {
                        platform.wing.collider2D.enabled = false;
                    }

                    if (platform.spike.IsActive())
                    {
                        platform.spike.collider2D.enabled = false;
                    }

                }
                // Cleared on every airborne platform contact, whether or not it counted as a
                // landing.
                wasWingEnabled = false;
                lastStandPlatform = platform;
            
            }
        }
    }

    public void GameEndForRayCast(bool leftRayCast, bool rightRayCast)
    {
        // The isDying guard makes each death handler act only once.
        if (!isDying)
        {
            SoundManager.Play(platfromHitSound);
            SoundManager.Play(gameoverSound);
            isDying = true;

            smoothFollow.Follow(false);
            rb.isKinematic = false;

            tempV2 = VECTOR.V2_0;
            var torque = 0f;

            // With the left ray missing, the player is pushed by (-10, 10) with torque -5; with
            // the right ray missing the push is mirrored. If both miss, the left case is used.
            if (!leftRayCast)
            {
                tempV2.x = -10f;
                tempV2.y = 10f;
                torque = -5f;
            }
            else if (!rightRayCast)
            {
                tempV2.x = 10f;
                tempV2.y = 10f;
                torque = 5f;
            }

            rb.AddTorque(torque, ForceMode2D.Impulse);
            rb.AddForce(tempV2, ForceMode2D.Impulse);

            lastStandPlatform.enemy.Move(false);

            // GameManager.End is called 1 second later.
            AppController.WaitAction(() => GameManager.End(true), 1.0f);

            Debug.Log("DEAD 1");
        }
    }

    public void GameEndWithDestroyParticle()
    {
        if (!isDying)
        {

            SoundManager.Play(gameoverSound);
            isDying = true;

            smoothFollow.Follow(false);
            // The sprite is hidden and the body frozen, while the destroy particle plays at the
            // player's position.
            sprite.enabled = false;
            rb.isKinematic = true;
            rb.bodyType = RigidbodyType2D.Kinematic;
            destroyParticle.transform.position = transform.position;
            destroyParticle.Play();

            lastStandPlatform.enemy.Move(false);

            if (shieldActivated)
            {
                shieldBg.gameObject.SetActive(false);
            }

            AppController.WaitAction(() => GameManager.End(true), 1.0f);
            Debug.Log("DEAD 2");
        }
    }

    /// <summary>
    /// Parents the player to the platform so it moves along with it. Local x and z are kept, and
    /// local y is set to 0.4.
    /// </summary>
    private void FreezePlayer(Platform platform)
    {
        rb.isKinematic = true;
        isPlayerOnPlatform = true;
        platform.hasPlayerStand = true;
        transform.parent = platform.transform;
        transform.rotation = Quaternion.identity;
        tempV3.x = transform.localPosition.x;
        tempV3.y = 0.4f;
        tempV3.z = transform.localPosition.z;
        transform.localPosition = tempV3;
    }
}
