/*
 * Obstacle that plays the cutter sound and fires the Drag animation trigger once, while the player
 * is still to its left and within 10 units; isDrag stops it from firing again. Hitting the player
 * deals one damage, disables the collider and sinks the object to y = -10 over two seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Cutter : ObstacleBase
{
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private BoxCollider2D col;
    [SerializeField] private Animator anim;
    [SerializeField] private bool isDrag;
    [SerializeField] private Player player;
    [SerializeField] private Vector2 size;
    void Awake()
    {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        }
    }

    void Update()
    {
        // Only an approach from the left counts; once the player's x is at or past the cutter's,
        // no trigger fires.
        if (player.transform.position.x < transform.position.x)
        {
            if (Vector2.Distance(player.transform.position, transform.position) < 10f && !isDrag)
            {
                SoundManager.instance.PlaySfx(Sfx.cutter);
                anim.SetTrigger("Drag");
                isDrag = true;
            }
        }    
    }

    /// <summary>
    /// Called by the drag animation's event; it resizes the collider to match the drag pose.
    /// </summary>
    void Drag()
    {
        col.size = size;
    }
    
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Player>().GetDamaged(1, "반갈죽");
            col.enabled = false;
            transform.DOMoveY(-10, 2);
        }
    }
}
