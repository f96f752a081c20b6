/*
 * Obstacle that waits a tenth of a second after the player touches it, then disables its collider
 * and fades its sprite over removeTime seconds before deactivating itself.
 */
using DG.Tweening;
using UnityEngine;

public class Hide : ObstacleBase
{
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private BoxCollider2D col;
    [SerializeField] private float removeTime;
    
    void Remove()
    {
        col.enabled = false;
        transform.GetComponent<SpriteRenderer>().DOFade(0,removeTime).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
    
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Invoke(nameof(Remove), 0.1f);
        }
    }
}
