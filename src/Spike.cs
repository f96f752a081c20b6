/*
 * Obstacle that shows a random sprite from sprites and plays the spike sound the first time the
 * player comes within 20 units. On contact with the player it deals one damage and disables its
 * collider.
 */
using UnityEngine;

public class Spike : ObstacleBase
{
    [SerializeField] private CompositeCollider2D col;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private Player player;
    [SerializeField] private bool isSound;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        // Random.Range with int bounds excludes the maximum, so each index from 0 to Length-1 can
        // be picked.
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
    }

    private void Update()
    {
        if (Vector2.Distance(player.transform.position, transform.position) < 20f && !isSound)
        {
            isSound = true;
            SoundManager.instance.PlaySfx(Sfx.spike);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Player>().GetDamaged(1, "열 번 찍어 안넘어가는 낙서 없다");
            col.enabled = false;
        }
    }
}
