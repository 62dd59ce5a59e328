/*
 * Moves the player with a CharacterController: walking relative to the player's facing, a ground
 * check, jump buffering with a short coyote window, stronger gravity when jump is released, timed
 * footstep sounds, and slowing inside glue traps.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    private CharacterController controller;
    private AudioSource source;

    [SerializeField] private LayerMask groundLayers;

    private float moveSpeed = 6;
    private float jumpStrength = 7.5f;
    private float gravityStrength = 15;
    private float coyoteTimerLength = 0.1f;
    private float jumpInputTimerLength = 0.2f;

    private bool isGrounded;

    private Vector3 velocity;

    private float coyoteTimer = -1;
    private float jumpInputTimer = -1;

    private float footstepTimer;

    private void Awake()
    {
        controller = GetComponent<CharacterController>();
        source = GetComponent<AudioSource>();
    }

    private void Update()
    {
        var moveDirection = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
        // Normalizing keeps diagonal speed equal to straight speed.
        moveDirection = transform.TransformDirection(moveDirection).normalized;

        velocity.x = moveDirection.x * moveSpeed;
        velocity.z = moveDirection.z * moveSpeed;

        // The player is not grounded while rising, so the check cannot cancel a jump in its first
        // frames.
        isGrounded = Physics.CheckSphere(transform.position - (Vector3.up/2), 0.2f, groundLayers) && velocity.y < 0.1f;

        if (isGrounded && velocity.y < 0.01f)
        {
            // A small downward speed keeps the controller pressed to the ground; each grounded
            // frame reopens the 0.1 second coyote window.
            velocity.y = -1;
            coyoteTimer = Time.time + coyoteTimerLength;
        }

        if (Input.GetButtonDown("Jump"))
        {
            jumpInputTimer = Time.time + jumpInputTimerLength;
        }

        // A jump needs both windows open, so pressing jump up to 0.2 seconds before landing, or
        // within 0.1 seconds of leaving a ledge, still jumps.
        if (Time.time < jumpInputTimer && Time.time < coyoteTimer)
        {
            Jump();
        }

        if (!isGrounded || velocity.y > 0)
        {
            // Gravity triples while jump is not held or the controller did not move vertically in
            // its last step, giving shorter hops.
            velocity.y -= gravityStrength * Time.deltaTime * ((Input.GetButton("Jump") == false || controller.velocity.y == 0) ? 3 : 1);
        }

        controller.Move(velocity * Time.deltaTime);

        if(controller.velocity.magnitude >= 0.2f && isGrounded && Time.time >= footstepTimer)
        {
            AudioManager.Manager.Play("Footstep", source);
            footstepTimer = Time.time + 0.2f;
        }
    }

    private void Jump()
    {
        velocity.y = jumpStrength;

        // Clearing both timers keeps one press from jumping twice.
        coyoteTimer = -1;
        jumpInputTimer = -1;
    }

    //Glue traps effect here.
    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Glue Trap")
        {
            moveSpeed = 0.5f;  
            jumpStrength = 1.5f;
        }
       
    }

    //Remove effect here
    private void OnTriggerExit(Collider other)
    {
        moveSpeed = 6;
        jumpStrength = 7.5f;
        
    }


}
