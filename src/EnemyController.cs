using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy state machine. Update runs the current state, then picks the next one from the distance to
/// the player.
/// </summary>
public class EnemyController : MonoBehaviour
{
    // FSM
    public EnemyState currentState;

    // ENemy Attibutes
    public float hp;
    public float range;
    public float speed;
    public float attackRange;
    public float attackFinishRange;

    public AudioClip deathClip;

    private bool isAttacking;
    private bool isDamaged;
    private bool hpUpdated;
    private bool chooseDir;

    private bool dead;

    private Vector3 randomDir;

    // Outside Script
    public bool notInRoom;

    // References
    private SpriteRenderer _spriteRenderer;
    private Collider2D _collider;
    private GameObject _player;
    private Animator _animator;
    private AudioManager _audioManager;

    // Start is called before the first frame update
    void Start()
    {
        _player = GameController.player;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
        _collider = GetComponent<Collider2D>();
        // HP scales with depth: a base of 3 becomes 9 on floor 2. This runs once in Start and must
        // not be repeated.
        hp *= GameController.floorNumber + 1;
        _audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    // Update is called once per frame
    void Update()
    {

        switch (currentState)
        {
            // Checks if player is in wandering distance
            case (EnemyState.Idle):
                Idle();
                break;

            // If not in wandering distance, random walk
            case (EnemyState.Wander):
                Wander();
                break;

            // Check if player in chasing distance
            case (EnemyState.Follow):
                Follow();
                break;

            // Attack when near player
            case (EnemyState.Attack):
                Attack();
                break;

            case (EnemyState.Die):
                break;
        }

        // While notInRoom is set, the enemy stays Idle and ignores the player.
        if (notInRoom == false)
        {
            // If the target player is in range (Warning range/ Wandering distance)
            // then enemy follows the player
            if (IsPlayerInRange(range) && currentState != EnemyState.Die)
            {
                currentState = EnemyState.Follow;
            }
            // Otherwise, it just move around
            else if (!IsPlayerInRange(range) && currentState != EnemyState.Die)
            {
                currentState = EnemyState.Wander;
            }

            // Sprite flip logic
            if (_player.transform.position.x < transform.position.x)
            {
                _spriteRenderer.flipX = true;
            }
            else
            {
                _spriteRenderer.flipX = false;
            }

            // When enemy within attack distance, it'll stop chasing
            // and then stanby for awhile, then chase again
            if (Vector3.Distance(transform.position, _player.transform.position) <= attackRange && !isAttacking && currentState != EnemyState.Die)
            {
                currentState = EnemyState.Attack;
            }

            // 2D Spriterenderer order layer
            if (gameObject.transform.position.y < _player.transform.position.y - 0.2f)
            {
                _spriteRenderer.sortingOrder = 2;
            }
            else
            {
                _spriteRenderer.sortingOrder = 0;
            }
        }
        else
        {
            currentState = EnemyState.Idle;
        }

    }

    // Checks if player is in a certain range
    bool IsPlayerInRange(float range)
    {
        return Vector3.Distance(transform.position, _player.transform.position) <= range;
    }

    //Choose A random direction to go untill it finds the player
    IEnumerator ChooseDirection()
    {
        chooseDir = true;
        // Waits 3 to 5 seconds. chooseDir stops a second coroutine from starting in the meantime.
        yield return new WaitForSeconds(Random.Range(3f, 5f));
        randomDir = new Vector3(0, 0, Random.Range(0, 360));
        transform.rotation = Quaternion.Euler(randomDir);
        chooseDir = false;
    }

    // Functions for each Enemy State
    void Idle()
    {
    }

    void Wander()
    {
        if (!chooseDir)
        {
            StartCoroutine(ChooseDirection());

        }
        // Moves along its own right axis.
        transform.position += transform.right * speed * Time.deltaTime;

        if (IsPlayerInRange(range))
        {
            currentState = EnemyState.Follow;
        }
    }

    void Follow()
    {
        // Reference frame is global instead of local
        if (isAttacking == false && isDamaged == false)
        {
            transform.position = Vector2.MoveTowards(transform.position, _player.transform.position, speed * Time.deltaTime);
            
        }
    }

    void Attack()
    {
        if (isAttacking == false && isDamaged == false)
        {
            _animator.SetBool("Attack", true);
            isAttacking = true;
        }
    }

    void StopAttacking()
    {
        // The hit only lands if the player is still within attackRange + attackFinishRange when
        // the attack ends, so stepping back avoids it.
        if (Vector3.Distance(transform.position, _player.transform.position) <= (attackRange + attackFinishRange))
        {
            GameController.DamagePlayer(1);
        }

        _animator.SetBool("Attack", false);
        isAttacking = false;
    }

    // Enemy State
    public void Damaged()
    {
        // Each hit rolls for a crit separately. At 0 hp, Death runs and the damage animation flag
        // is still set.
        hp -= GameController.Strike();
        if (hp <= 0)
        {
            Death();
        }

        _animator.SetBool("Damage", true);
        isDamaged = true;
    }
    /// <summary>
    /// Allows chasing and attacking again after the hit reaction.
    /// </summary>
    public void EndDamage()
    {
        isDamaged = false;
        _animator.SetBool("Damage", false);

    }

    public void Death()
    {
        currentState = EnemyState.Die;

        _animator.SetTrigger("Death");

        // The collider is turned off so a dying enemy takes no more hits.
        _collider.enabled = false;

        _audioManager.PlaySFX(deathClip);
    }

    /// <summary>
    /// Removes the object. Death only starts the animation.
    /// </summary>
    public void Destroy()
    {
        Destroy(gameObject);
    }

    // Takes damage when hit by an attack
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Attack")
        {
            Damaged();
        }
    }
}
