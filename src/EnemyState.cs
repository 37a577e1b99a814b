/// <summary>
/// The states of EnemyController's state machine.
/// </summary>
public enum EnemyState
{
    Idle,
    Wander,
    Follow,
    Attack,
    Die
}
