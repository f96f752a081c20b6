/*
 * Obstacle that moves left at moveSpeed and plays the ruler sound once, the first time the player
 * comes within 20 units. On contact with the player it disables its collider and deals one damage.
 */
using UnityEngine;

public class Ruler : ObstacleBase
{
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private float moveSpeed;
    [SerializeField] private CircleCollider2D col;
    [SerializeField] private Player player;
    [SerializeField] private bool isSound;

    private void Awake()
    {
        if (!rigid)
        {
            rigid = GetComponent<Rigidbody2D>();
        }

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    void Update()
    {
        // Setting the velocity every frame overrides other forces and keeps the speed constant.
        rigid.velocity = Vector2.left * moveSpeed;
        if (Vector2.Distance(player.transform.position, transform.position) < 20f && !isSound)
        {
            isSound = true;
            SoundManager.instance.PlaySfx(Sfx.ruler);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            col.enabled = false;
            other.gameObject.GetComponent<Player>().GetDamaged(1, "자 살");
        }
    }
}
