/*
 * Obstacle that moves along moveVec at moveSpeed once the player is to its left and closer than
 * distance, until it strikes a Platform and stops for good. Hitting the player deals one damage
 * and disables its collider; only the first platform hit plays the scissor sound.
 */
using UnityEngine;

public class Scissors : ObstacleBase
{
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private CompositeCollider2D col;
    [SerializeField] private Player player;
    [SerializeField] private float distance;
    [SerializeField] private Vector2 moveVec;
    [SerializeField] private float moveSpeed;
    [SerializeField] private bool isCrash;
    void Awake()
    {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        }
        if (!rigid)
        {
            rigid = GetComponent<Rigidbody2D>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // isCrash is checked first, so a stopped scissors never restarts, even with the player
        // close.
        if (isCrash)
        {
            rigid.velocity = Vector2.zero;
            return;
        }
        if (player.transform.position.x < transform.position.x)
        {
            
            if (Vector2.Distance(player.transform.position, transform.position) < distance)
            {
                // Velocity is only set while in range and is not reset when the player leaves that
                // range.
                rigid.velocity = moveVec * moveSpeed;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Player>().GetDamaged(1, "꼬치가 되다");
            col.enabled = false;
        }

        else if (other.gameObject.CompareTag("Platform"))
        {
            if (!isCrash)
            {
                SoundManager.instance.PlaySfx(Sfx.scissor);
            }
            isCrash = true;
            rigid.velocity = Vector2.zero;
        }
    }
}
