/*
 * Drives one grid enemy that acts in turns. Each NextMove call either attacks, once the action
 * counter reaches shootCooldown, or steps one tile, and then sets an icon that previews the next
 * action: shoot, move or wait. Movement heads toward the player along the larger axis or, with
 * randomizedMovement, follows a direction drawn one turn ahead; the step is skipped when a
 * whatStopsMovement collider lies at the target tile. Attacks fire projectile prefabs at the
 * player, diagonally, or along the axes. Touching the player deals 1 damage to the player and
 * kills the enemy, and on death the enemy adds score, shakes the camera, spawns an explosion and
 * destroys itself.
 */
using System;
using Audio;
using Player;
using Systems;
using UnityEngine;

namespace Mobs.EnemyBase
{
    public class BaseEnemy : MonoBehaviour
    {
        private Damagable damagable;
        
        [Header("Enemy Properties")]
        [SerializeField] private bool canMove = true;
        
        [SerializeField] private float moveCoolDown;
        [SerializeField] private float movSpeed = 10f;
        
        [SerializeField] private LayerMask whatStopsMovement;
        [SerializeField] private GameObject deathExplosion;

        [SerializeField] private SpriteRenderer icon;
        [SerializeField] private Sprite waitSymbol;
        [SerializeField] private Sprite shootSymbol, moveSymbol;

        [SerializeField] private bool randomizedMovement;
        
        [SerializeField] private bool ranged;
        [SerializeField] private bool toPlayer;
        [SerializeField] private bool diagonalShooting;
        [SerializeField] private bool horizontalVerticalShooting;
        
        [SerializeField] private float spread;
        /// <summary>
        /// Compared against an int counter in Attack, so 3 fires three projectiles and a fractional
        /// 2.5 also fires three.
        /// </summary>
        [SerializeField] private float bulletCount;
        [SerializeField] private float shootCooldown;
        [SerializeField] private GameObject projectile;
        
        /// <summary>
        /// Counts turns since the last attack. An attack resets it to 0, and it is then incremented
        /// in the same call.
        /// </summary>
        private float actionCounter;
        private float _movTimer;
        private PlayerMovement player;
        private GameManager gameManager;
        private PlaySound playSound;
        /// <summary>
        /// Next direction choice, 1 to 5: up, right, down, left, or towards the player. It is drawn
        /// a turn ahead so SetPreviewPoint can show it; without randomizedMovement it stays 5.
        /// </summary>
        private int random;

        private void Awake()
        {
            damagable = GetComponent<Damagable>();
            playSound = GetComponent<PlaySound>();
            damagable.OnDeath += Death;
        }

        private void Start()
        {
            player = FindObjectOfType<PlayerMovement>();
            gameManager = FindObjectOfType<GameManager>();
            random = randomizedMovement ? UnityEngine.Random.Range(1,6) : 5;
        }
        
        private void Update()
        {
            // Contact means being within 0.25 units. It is checked every frame, not only on turns,
            // and the enemy is lost in exchange for 1 point of player damage.
            if (Vector2.Distance(transform.position, player.transform.position) < 0.25f)
            {
                player.GetComponent<Damagable>().Damage(1);
                GetComponent<Damagable>().Kill();
            }
        }

        /// <summary>
        /// Worked sequence with shootCooldown 3: the turns go move, move, move, attack, and from
        /// then on move, move, attack. With shootCooldown 0, every call attacks.
        /// </summary>
        public void NextMove()
        {
            if (actionCounter >= shootCooldown)
            {
                actionCounter = 0;
                Attack();
            }
            else
            {
                MoveToNextTile();
            }

            actionCounter++;

            // Checked after the increment, so the shoot icon appears on the turn just before the
            // attack.
            if (actionCounter >= shootCooldown)
            {
                icon.sprite = shootSymbol;
            }
            else
            {
                SetPreviewPoint();
            }
        }

        private void Attack()
        {
            // Fires bulletCount projectiles aimed at the player, each turned by i * spread degrees
            // about z. With spread 15 and three bullets the offsets are 0, 15 and 30 degrees, so
            // the fan opens to one side of the aim line instead of centring on it.
            if (toPlayer)
            {
                for (int i = 0; i < bulletCount; i++)
                {
                    playSound.PlayRandomClip(transform.position);
                    GameObject go= Instantiate(projectile, transform.position, Quaternion.identity);
                    go.transform.up = player.transform.position - transform.position;
                    go.transform.Rotate(new Vector3(0f, 0f, i * spread));
                }
            }

            // The aimed, diagonal and axis volleys are independent of one another. With all three
            // enabled, one attack fires bulletCount + 8 projectiles.
            if (diagonalShooting)
            {
                // Directions are built from the enemy's own up and right, so they turn with it.
                // Assigning transform.up uses only the direction, so the longer length of a
                // diagonal sum does not matter.
                ShootSingleBullet(transform.up + transform.right);
                ShootSingleBullet(transform.right + (-transform.up));
                ShootSingleBullet((-transform.up) + (-transform.right));
                ShootSingleBullet((-transform.right) + transform.up);
            }
            if (horizontalVerticalShooting)
            {
                ShootSingleBullet(transform.up);
                ShootSingleBullet(transform.right);
                ShootSingleBullet((-transform.up));
                ShootSingleBullet((-transform.right));
            }
        }

        private void ShootSingleBullet(Vector3 dir)
        {
            // Each projectile restarts the one shared PlaySound source, so of a whole volley only
            // the last clip plays through.
            playSound.PlayRandomClip(transform.position);
            GameObject go = Instantiate(projectile, transform.position, Quaternion.identity);
            go.transform.up = dir;
        }

        private void MoveToNextTile()
        {
            // Without randomizedMovement, every move heads for the player and random is never
            // drawn again.
            if (!randomizedMovement)
            {
                MoveTowardsPlayer();
            }
            else
            {
                switch (random)
                {
                    // Cases 1 to 4 step one unit along the enemy's own up, right, down or left. If
                    // a whatStopsMovement collider lies within 0.3 of the target point, the enemy
                    // stays put that turn.
                    case 1:
                        if (!Physics2D.OverlapCircle(transform.position + transform.up, 0.3f, whatStopsMovement))
                        {
                            transform.position += transform.up;
                        }
                        break;
                    case 2:
                        if (!Physics2D.OverlapCircle(transform.position + transform.right, 0.3f, whatStopsMovement))
                        {
                            transform.position += transform.right;
                        }
                        break;
                    case 3:
                        if (!Physics2D.OverlapCircle(transform.position + (-transform.up), 0.3f, whatStopsMovement))
                        {
                            transform.position += (-transform.up);
                        }
                        break;
                    case 4:
                        if (!Physics2D.OverlapCircle(transform.position + (-transform.right), 0.3f, whatStopsMovement))
                        {
                            transform.position += (-transform.right);
                        }
                        break;
                    case 5:
                        MoveTowardsPlayer();
                        break;
                }
                // The next direction is drawn right after the move and previewed at once. NextMove
                // then calls SetPreviewPoint again, unless the shoot icon is due.
                random = UnityEngine.Random.Range(1, 6);
                SetPreviewPoint();
            }
        }

        private void MoveTowardsPlayer()
        {
            Vector3 direction = player.transform.position - transform.position;
            // The obstacle test uses the rounded step, but the step is taken only when the player
            // is more than one unit away. At a distance of exactly 1 the enemy holds position,
            // while at a diagonal distance of about 1.41 it still moves.
            if (!Physics2D.OverlapCircle(transform.position + RoundVector(direction), 0.3f, whatStopsMovement))
            {
                if (direction.magnitude > 1.0)
                {
                    transform.position += RoundVector(direction);
                }
            }            
        }

        /// <summary>
        /// One step along the larger axis; a tie steps along x. (3,1) gives (1,0), (1,-3) gives
        /// (0,-1), (-2,5) gives (0,1). (0,0) gives zero.
        /// </summary>
        private Vector3 RoundVector(Vector3 vec)
        {
            // Only x and y are replaced, and the input's z passes through to every non-zero
            // result. A z difference between enemy and player would therefore be added to the
            // step.
            if (vec.x >= Mathf.Abs(vec.y) && vec.x > 0)
            {
                vec.y = 0;
                vec.x = 1;
                return vec;
            }

            if (vec.y > Mathf.Abs(vec.x))
            {
                vec.y = 1;
                vec.x = 0;
                return vec;
            }

            if (-vec.x >= Mathf.Abs(vec.y) && vec.x < 0)
            {
                vec.y = 0;
                vec.x = -1;
                return vec;
            }

            if (-vec.y > Mathf.Abs(vec.x))
            {
                vec.y = -1;
                vec.x = 0;
                return vec;
            }

            if (vec.x < vec.y && vec.x == 0 && vec.y > 0)
            {
                vec.y = 1;
                vec.x = 0;
                return vec;
            }

            if (vec.y < 0)
            {
                vec.y = -1;
                vec.x = 0;
                return vec;
            }
            
            return new Vector3(0, 0, 0);
        }
        
        private void Death(object sender, EventArgs e)
        {
            // Each enemy death adds a fixed 192 to the score through the GameManager found in
            // Start.
            gameManager.AddToScore(192);
            CameraShake.CameraShakeStatic.ShakeCam(CameraShake.ShakeIntensity.Low);
            Instantiate(deathExplosion, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        
        private void SetPreviewPoint()
        {
            // Repeats MoveToNextTile's direction cases: moveSymbol when the target tile looks
            // free, waitSymbol when a whatStopsMovement collider lies within 0.2 of it.
            switch (random)
            {
                case 1:
                    if (!Physics2D.OverlapCircle(transform.position + transform.up, 0.2f, whatStopsMovement))
                    {
                        icon.sprite = moveSymbol;
                    }
                    else
                    {
                        icon.sprite = waitSymbol;
                    }
                    break;
                case 2:
                    if (!Physics2D.OverlapCircle(transform.position + transform.right, 0.2f, whatStopsMovement))
                    {
                        icon.sprite = moveSymbol;
                    }
                    else 
                    {
                        icon.sprite = waitSymbol;
                    }
                    break;
                case 3:
                    if (!Physics2D.OverlapCircle(transform.position + (-transform.up), 0.2f, whatStopsMovement))
                    {
                        icon.sprite = moveSymbol;
                    }
                    else 
                    {
                        icon.sprite = waitSymbol;
                    }
                    break;
                case 4:
                    if (!Physics2D.OverlapCircle(transform.position + (-transform.right), 0.2f, whatStopsMovement))
                    {
                        icon.sprite = moveSymbol;
                    }
                    else 
                    {
                        icon.sprite = waitSymbol;
                    }
                    break;
                case 5:
                    // Computed from the player's current position, so the preview can differ from
                    // the step taken later if the player moves in between.
                    Vector3 direction = player.transform.position - transform.position;
                    if (!Physics2D.OverlapCircle(transform.position + RoundVector(direction), 0.2f, whatStopsMovement))
                    {
                        icon.sprite = moveSymbol;
                    }
                    else 
                    {
                        icon.sprite = waitSymbol;
                    }
                    break;
            }
        }
    }
} 
