/*
 * Obstacle that moves left at moveSpeed, set again each frame, and plays the tape sound once when
 * the player first comes within 20 units. On touching the player it disables its collider and
 * deals one damage.
 */
using UnityEngine;

public class Tape : ObstacleBase
{
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private float moveSpeed;
    [SerializeField] private CircleCollider2D col;
    [SerializeField] private Player player;
    [SerializeField] private bool isSound;

    private void Awake()
    {
        // A serialized Rigidbody2D is kept; the lookup only fills an empty field.
        if (!rigid)
        {
            rigid = GetComponent<Rigidbody2D>();
        }

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    void Update()
    {
        if (Vector2.Distance(player.transform.position, transform.position) < 20f && !isSound)
        {
            isSound = true;
            SoundManager.instance.PlaySfx(Sfx.tape);
        }
        rigid.velocity = Vector2.left * moveSpeed;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            col.enabled = false;
            other.gameObject.GetComponent<Player>().GetDamaged(1, "테이프 사고");
        }
    }
}
