/*
 * Obstacle that lunges right with an impulse when the player's microphone loudness reaches 3 while
 * the player is within 20 units. It then waits reMoveTime seconds before it can lunge again. On
 * touching the player it disables its collider first, so the hit counts once, deals one damage and
 * fades out before deactivating.
 */
using DG.Tweening;
using UnityEngine;

public class Bird : ObstacleBase
{
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private BoxCollider2D col;
    [SerializeField] private GetMicrophone playerMicrophone;
    [SerializeField] private float reMoveTime;
    private float curTime;
    [SerializeField] private bool canMove;
    [SerializeField] private float moveForce;
    
    [SerializeField] private float fadeTime;

    private void Awake()
    {
        playerMicrophone = GameObject.FindGameObjectWithTag("Player").GetComponent<GetMicrophone>();
        curTime = 0;
        canMove = true;
    }

    void Update()
    {
        if (!canMove)
        {
            // curTime only runs while canMove is false. For example, with reMoveTime 2 the bird
            // can lunge again about two seconds after its last push.
            curTime += Time.deltaTime;
        }
        if (!canMove && curTime >= reMoveTime)
        {
            curTime = 0;
            canMove = true;
        }
        
        if (canMove && playerMicrophone.loudness >= 3 && Vector2.Distance(playerMicrophone.transform.position, transform.position) < 20)
        {
            canMove = false;
            rigid.AddForce(Vector2.right * moveForce, ForceMode2D.Impulse);
        }
    }
        
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            col.enabled = false;
            other.gameObject.GetComponent<Player>().GetDamaged(1, "");
            GetComponent<SpriteRenderer>().DOFade(0, fadeTime).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
