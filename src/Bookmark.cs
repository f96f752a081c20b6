/*
 * Obstacle that plays the book sound once, the first time the player comes within 20 units. On
 * contact with the player it deals one damage with a death message and then disables its collider,
 * so the contact does not repeat.
 */
using UnityEngine;

public class Bookmark : ObstacleBase
{
    [SerializeField] private BoxCollider2D col;
    [SerializeField] private bool isSound;
    [SerializeField] private Player player;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    private void Update()
    {
        if (Vector2.Distance(player.transform.position, transform.position) < 20f && !isSound)
        {
            isSound = true;
            SoundManager.instance.PlaySfx(Sfx.book);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Player>().GetDamaged(1, "갈피를 못 잡고 사망");
            col.enabled = false;
        }
    }
}
