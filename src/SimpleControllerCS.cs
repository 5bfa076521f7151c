/*
 * Moves a physics-driven character left and right from device tilt on mobile or from the
 * Horizontal axis on desktop, and starts a timed jump on a click or touch. Update only records
 * clicks, while FixedUpdate reads input, sets the velocity, flips the sprite to face the motion,
 * plays the run or stop clip and launches the jump when moving with canJump set. Jumped then
 * forces a downward velocity after 0.2 s, and EnabledJumped allows jumping again 0.5 s later.
 * While the dead sprite is enabled, the body is pinned at the height recorded at Start.
 */
using UnityEngine;
using System.Collections;
public class SimpleControllerCS : MonoBehaviour 
{
	public SpriteRenderer dead;
	public Transform groundCheck;
	public LayerMask whatIsGround;

	public float maxspeed = 4;
	public float jumpforce = 558f;

	[HideInInspector]
	public bool lookingRight = true;
    /// <summary>
    /// Speed actually applied; Boink sets it to 0 and Revive restores maxspeed.
    /// </summary>
    protected float trueMaxSpeed = 4f;
	private Rigidbody rb2d;
    private Animator anim;

    public string runClip = "DogRunningLeft";
    public string stopClip = "DogStopAnimation";

    public tk2dSpriteAnimator animator;
    private tk2dSpriteAnimationClip runAnimation;
    private tk2dSpriteAnimationClip stopAnimation;

	private bool isGrounded;
    public bool isMobile;

    protected float horvalue;

	// Use this for initialization
	void Start () 
	{
        // Any device type other than Desktop counts as mobile and uses tilt.
        isMobile = SystemInfo.deviceType == DeviceType.Desktop ? false : true;
        trueMaxSpeed = maxspeed;
		rb2d = GetComponent<Rigidbody>();
		rb2d.freezeRotation = true;

        runAnimation = animator.GetClipByName(runClip);
        stopAnimation = animator.GetClipByName(stopClip);

        // Starting height, reused as the pinned height while dead.
        groundValue = gameObject.transform.position.y;
	}

    void Update()
    {
        // A click is kept until the next physics step, which may not run on the click's frame.
        if (Input.GetMouseButtonDown(0))
            clicked = true;
    }

    /// <summary>
    /// Must be true for a jump to start; this class sets it true only at the end of EnabledJumped,
    /// so the first jump relies on a value set outside Start.
    /// </summary>
    public bool canJump;

    private bool clicked;

    public float groundValue;

    private Vector2 MoveDog(float hor)
    {
        if (isMobile)
        {
            // Tilt within ±0.1 is a dead zone with no horizontal speed. Beyond it, the speed is
            // tilt times twice trueMaxSpeed, so a tilt of 0.3 with speed 4 gives 2.4. Exactly ±0.1
            // matches neither test and returns the raw acceleration's x and y.
            if (Input.acceleration.x > -0.1f && Input.acceleration.x < 0.1f)
            {
                return new Vector2(0, rb2d.velocity.y);
            }
            else if (Input.acceleration.x < -0.1f || Input.acceleration.x > 0.1f)
            {
                return new Vector2(Input.acceleration.x * (trueMaxSpeed * 2), rb2d.velocity.y);
            }
            return Input.acceleration;
        }
        else
        {
            return new Vector2(hor * trueMaxSpeed, rb2d.velocity.y);
        }
    }

    private void MoveDirection(float hor)
    {
        // Flips when the facing doesn't match the sign of the tilt or of the horizontal axis.
        if ((isMobile == true && Input.acceleration.x > 0 && !lookingRight) || (Input.acceleration.x < 0 && lookingRight))
        {
            Flip();
        }
        else if ((hor > 0 && !lookingRight) || hor < 0 && lookingRight)
        {
            // Flip the player
            Flip();
        }
    }

    protected bool isJumping = false;


    void FixedUpdate() 
	{
		if (dead.enabled == true)
		{
            canJump = false;
            rb2d.position = new Vector2(rb2d.position.x,groundValue);
            rb2d.velocity = new Vector2(0, 0);
			return;
		}
		// Cache the horizontal input.

        float hor = Input.GetAxis("Horizontal");

        // Move the character

        rb2d.velocity = MoveDog(hor);

        isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.15f, whatIsGround);

        horvalue = hor;

        MoveDirection(hor);

        // A jump needs horizontal motion, so after Boink zeroes the speed no jump can start.
        if (rb2d.velocity.x != 0)
        {

            animator.Play(runAnimation);

            if (canJump == true)
            {


                if (clicked || Input.touchCount > 0)
                {
                    canJump = false;
                    isJumping = true;
                    // jumpforce is set directly as the vertical velocity, not applied as a force.
                    rb2d.velocity = new Vector2(hor * trueMaxSpeed, jumpforce);
                    StartCoroutine(Jumped());
                } 
            }
        }
        else
        {
            animator.Play(stopAnimation);
        }

        // Cleared every physics step, so one click gives at most one jump.
        clicked = false;
    }


    private IEnumerator Jumped()
    {
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(EnabledJumped());

        // Keeps the current horizontal input while forcing the body downward, ending the jump's
        // rise after 0.2 s.
        rb2d.velocity = new Vector2(horvalue * trueMaxSpeed, -15);
    }

    private IEnumerator EnabledJumped()
    {
        yield return new WaitForSeconds(0.5f);

        canJump = true;
        isJumping = false;
    }


	public void Boink()
	{
        trueMaxSpeed = 0f;
	}

	public void Revive()
	{
        trueMaxSpeed = maxspeed;
	}

	
	public void Flip()
	{
		// Switch the way the player is labelled as facing.
		lookingRight = !lookingRight;
		
		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
}
