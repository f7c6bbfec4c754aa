using System;
using Mobs.EnemyBase;
using UnityEngine;

/// <summary>
/// Steps one tile a key press. Every step is a turn: the enemies then make their moves.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public event EventHandler OnPlayerMove;

    [SerializeField] private LayerMask whatStopsMovement;
    [SerializeField] private PlayerAvatar playerAvatar;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            Step(Vector3.up, playerAvatar.DashUp);
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            Step(Vector3.left, playerAvatar.DashLeft);
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            Step(Vector3.down, playerAvatar.DashDown);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            Step(Vector3.right, playerAvatar.DashRight);
        }
    }

    /// <summary>
    /// A blocked tile (0.3 radius, as the enemies check) does nothing, and is no turn.
    /// </summary>
    private void Step(Vector3 direction, Action dash)
    {
        if (Physics2D.OverlapCircle(transform.position + direction, 0.3f, whatStopsMovement)) return;

        transform.position += direction;
        dash();
        OnPlayerMove?.Invoke(this, EventArgs.Empty);
        foreach (var enemy in FindObjectsOfType<BaseEnemy>())
        {
            enemy.NextMove();
        }
    }
}
