/*
 * Obstacle that, when the player enters its trigger, resizes its collider to colSize and falls
 * with gravity scale 5. Once it is falling, any Platform it enters is deactivated with the
 * broken-floor sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Paper : ObstacleBase
{
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private BoxCollider2D col;
    private bool isCrash;
    [SerializeField] private Vector2 colSize;
    private void Awake()
    {
        isCrash = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            col.size = colSize;
            isCrash = true;
            rigid.gravityScale = 5;
        }
        if (other.CompareTag("Platform"))
        {
            if (isCrash)
            {
                other.GetComponent<Platform>().Remove();
                SoundManager.instance.PlaySfx(Sfx.brokenFloor);
            }
        }
    }
}
