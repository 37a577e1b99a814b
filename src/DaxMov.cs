/*
 * Moves the player by copying stored movement input into the Rigidbody2D velocity each
 * FixedUpdate, while dash, attack and death flags block or override that step. Dash and attack
 * share canDash, which is restored only when neither an attack nor the dash cooldown is running.
 * The stats toggle flips GameController.showFullStats, which GameController's Update reads to pick
 * the stats text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;


public class DaxMov : MonoBehaviour
{
    private Rigidbody2D _rigidbody;
    private Vector2 _movementInput;


    public bool died;
    private bool isDashing;
    private bool isAttacking;
    private bool canDash = true;
    private bool isDashCoolingDown;
    private bool flipped;
    private SpriteRenderer _spriteRenderer;
    private Collider2D _collider;
    private PolygonCollider2D _attackCollider;
    private AudioManager _audioManager;

    [SerializeField] private GameObject AttackObject;
    private int numeroDeCorazones;

    // Dash
    [Header("Dash")]
    [SerializeField] private float _dashSpeedMultiplier;
    [SerializeField] private float _dashCooldown;

    // Animacion
    [Header("Animacion")]
    private Animator _animator;

    /// <summary>
    /// Needs an object tagged Audio with an AudioManager, and an assigned AttackObject carrying a
    /// PolygonCollider2D. The attack hitbox starts disabled, so it hits only after OnAttack enables
    /// it.
    /// </summary>
    void Awake()
    {
        died = false;
        _audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        _collider = GetComponent<Collider2D>();
        _rigidbody = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _attackCollider = AttackObject.GetComponent<PolygonCollider2D>();

        _attackCollider.enabled = false;
    }

    void FixedUpdate()
    {
        // While dashing, the velocity set by OnDash is left alone, so the dash keeps its speed
        // until DashCd zeroes it.
        if (!isDashing && !died)
        {
            _rigidbody.velocity = _movementInput;
            if (_movementInput.x < 0)
            {
                // Facing is a mirrored x scale of magnitude 5. Zero horizontal input keeps the
                // last facing, which OnDash reads through flipped.
                transform.localScale = new Vector3(-5, 5, 5);
                flipped = true;
            }
            else if (_movementInput.x > 0)
            {
                transform.localScale = new Vector3(5, 5, 5);
                flipped = false;
            }
        }
    }

    void Update()
    {
        // Each press of G switches the body collider between enabled and disabled through
        // DisableCollider.
        if (Input.GetKeyDown(KeyCode.G))
        {
            DisableCollider();
        }
    }

    private void OnMove(InputValue inputValue)
    {
        if (!died)
        {
            // Input is scaled by speed here, so _movementInput is already a velocity. During a
            // dash it is stored and used once the dash ends.
            _movementInput = inputValue.Get<Vector2>() * GameController.MoveSpeed;

            if (_movementInput.magnitude > 0)
            {
                _animator.SetBool("isWalking", true);
            }
            else
            {
                _animator.SetBool("isWalking", false);
            }
        }
    }

    void OnDash()
    {
        if (canDash && !died)
        {
            _audioManager.PlaySFX(_audioManager.dash);
            isDashing = true;
            canDash = false;
            // With no movement input the dash follows the facing direction. For example, MoveSpeed
            // 6 and a multiplier of 3 give a velocity of (-18, 0) when flipped.
            if (_movementInput.magnitude == 0)
            {
                if (flipped)
                {
                    _rigidbody.velocity = new Vector2(-1, 0) * GameController.MoveSpeed * _dashSpeedMultiplier;
                }
                else
                {
                    _rigidbody.velocity = new Vector2(1, 0) * GameController.MoveSpeed * _dashSpeedMultiplier;
                }
            }
            else
            {
                // Normalizing drops the speed already folded into _movementInput, so diagonal and
                // straight dashes both reach MoveSpeed times the multiplier.
                _rigidbody.velocity = _movementInput.normalized * GameController.MoveSpeed * _dashSpeedMultiplier;
            }
            _animator.SetBool("isDashing", true);
        }
    }

    /// <summary>
    /// Ends a dash by stopping the body, then holds canDash false for _dashCooldown seconds. Until
    /// this runs, isDashing stays true and FixedUpdate ignores movement input.
    /// </summary>
    IEnumerator DashCd()
    {
        _animator.SetBool("isDashing", false);
        isDashing = false;
        isDashCoolingDown = true;
        _rigidbody.velocity = Vector2.zero;
        yield return new WaitForSeconds(_dashCooldown);
        isDashCoolingDown = false;
        // An attack still running keeps dashing blocked until EndOfAttack.
        canDash = !isAttacking;
    }

    /// <summary>
    /// Blocked during a dash, after death and while an attack is already running. isAttacking stays
    /// true until EndOfAttack clears it.
    /// </summary>
    void OnAttack()
    {
        if (!isDashing && !died && !isAttacking)
        {
            isAttacking = true;
            canDash = false;

            _audioManager.PlaySFX(_audioManager.slash);

            _attackCollider.enabled = true;

            _animator.SetTrigger("isAttacking");
        }
    }

    public void DisableAttackCollider()
    {
        _attackCollider.enabled = false;
    }

    private void DisableCollider()
    {
        if (_collider.enabled)
        {
            _collider.enabled = false;
        }
        else
        {
            _collider.enabled = true;
        }
    }

    public void EndOfAttack()
    {
        isAttacking = false;
        // Dashing comes back here only if the dash cooldown has already ended; otherwise DashCd
        // restores it when its wait finishes.
        canDash = !isDashCoolingDown;
    }

    /// <summary>
    /// Zeroing the stored input as well as the velocity leaves nothing to move the body, since died
    /// also blocks FixedUpdate and OnMove.
    /// </summary>
    public void Dying()
    {
        died = true;
        _rigidbody.velocity = Vector2.zero;
        _movementInput = Vector2.zero;
    }

    /// <summary>
    /// EndGame saves the highest floor and loads the MainMenu scene.
    /// </summary>
    public void Died()
    {
        GameController.EndGame();
    }

    /// <summary>
    /// Also frees and shows the cursor while the full stats are shown, and locks and hides it again
    /// when they are hidden.
    /// </summary>
    private void OnShowStats()
    {
        if (GameController.showFullStats)
        {
            GameController.showFullStats = false;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
        else
        {
            GameController.showFullStats = true;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
