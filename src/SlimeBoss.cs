/*
 * Runs a boss that waits until its Room becomes the camera's current room, closes the doors, then
 * jumps toward the player in a loop. StartJump sets the Jump animator flag, Jump and FinishJump
 * start and stop the leap, and EnableJump rearms it after jumpCooldown. Hits landing mid-jump or
 * during the damage state are ignored. Destroy opens the room's TransitionController when the boss
 * is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlimeBoss : MonoBehaviour
{
    public float hp = 20;
    public float jumpForce = 30f;
    public float jumpCooldown = 5f;
    public float jumpHeight = 2f;

    private bool canJump = true;

    private Room room;
    private TransitionController transitionController;
    

    private Rigidbody2D rb;
    private Transform transform;
    private static Transform playerTransform;
    private Vector3 playerDirection;
    private Animator animator;

    private bool isJumping, isDamaged, bossActive, doorsClosed;

    private SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        playerTransform = GameController.player.transform;
        // GetComponentInParent checks this object first, so this field gets the boss's own
        // Transform.
        transform = GetComponentInParent<Transform>();
        animator = GetComponentInParent<Animator>();
        room = GetComponentInParent<Room>();
        transitionController = room.GetComponentInChildren<TransitionController>();
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Health scales with the floor: 20 on floor 0, 60 on floor 2.
        hp *= GameController.floorNumber + 1;
    }

    // Update is called once per frame
    void Update()
    {

        if (bossActive)
        {
            // Jump in certain Cooldown
            if (!isJumping && canJump && bossActive)
            {
                StartJump();

            }

            // Sprite flip logic
            if (playerTransform.position.x < transform.position.x)
            {
                spriteRenderer.flipX = true;
            }
            else
            {
                spriteRenderer.flipX = false;
            }

            // 2D Spriterenderer order layer
            if (gameObject.transform.position.y < playerTransform.position.y - 0.2f)
            {
                // Drawn in front of the player when more than 0.2 below it. For example, player at
                // y 1 and boss at y 0.7 gives order 2.
                spriteRenderer.sortingOrder = 2;
            }
            else
            {
                spriteRenderer.sortingOrder = 0;
            }
        }
        else
        {
            // Runs every frame until bossActive is set, so several BossActive coroutines start
            // during the delay. doorsClosed limits CloseDoors to one call.
            if (room == CameraController.instance.currRoom)
            {
                StartCoroutine(BossActive());
            }
        }
    }

    IEnumerator BossActive()
    {

        yield return new WaitForSeconds(0.4f);

        if (!doorsClosed)
        {
            doorsClosed = true;
            room.CloseDoors();
        }
        yield return new WaitForSeconds(0.4f);
        bossActive = true;

    }

    /// <summary>
    /// Stores the player's position now, so Jump leaps at where the player was when the jump began,
    /// not where they are later.
    /// </summary>
    void StartJump()
    {
        // When we're about to jump, we play the jump animation
        playerDirection = playerTransform.position;
        canJump = false;
        animator.SetBool("Jump", true);
    }
    void Jump()
    {
        // We calculate the direction to jump. Then, we apply the force
        isJumping = true;
        Vector2 dir = (playerDirection - transform.position).normalized;
        rb.velocity = dir * jumpForce;
    }

    void FinishJump()
    {
        // When jumping finished, we stop the boss and reset the cooldown
        isJumping = false;
        rb.velocity = Vector2.zero;
        animator.SetBool("Jump", false);
        // canJump stays false during the cooldown, so Update cannot start another jump until
        // EnableJump runs.
        Invoke(nameof(EnableJump), jumpCooldown);
    }

    void EnableJump()
    {
        canJump = true;
    }

    void Damaged()
    {
        // Ignoring hits while isDamaged limits damage to one per damage state; FinishDamage clears
        // it.
        if (!isJumping && !isDamaged)
        {
            animator.SetBool("Damaged", true);
            isDamaged = true;
            hp -= GameController.Strike();
            if(hp <= 0)
            {
                Death();
            }
        }
    }

    void FinishDamage()
    {
        animator.SetBool("Damaged", false);
        isDamaged = false;
    }

    void Death()
    {
        animator.SetTrigger("Death");
    }

    void Destroy()
    {
        // Object.Destroy takes effect at the end of the frame, so the next line still runs.
        Destroy(this.gameObject);
        transitionController.Open();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Attack")
        {
            Damaged();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            GameController.DamagePlayer(2);
        }
    }
}
