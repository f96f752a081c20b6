using UnityEngine;

/// <summary>
/// Runs right while the voice is at least voiceLevel and stands still when it is quieter.
/// </summary>
public class Player : MonoBehaviour
{
    [SerializeField] private GetMicrophone microphone;
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private float voiceLevel;
    [SerializeField] private float moveSpeed;
    [SerializeField] private float slowSpeed;
    [SerializeField] private int hp;
    private bool isDead;

    // Set by SlowOb while the player is inside it.
    public bool isSlow;

    void Update()
    {
        if (microphone.loudness < voiceLevel)
        {
            rigid.velocity = Vector2.zero;
            return;
        }

        rigid.velocity = Vector2.right * (isSlow ? slowSpeed : moveSpeed);
    }

    /// <summary>
    /// The hit that takes the last hp ends the run with its cause, once.
    /// </summary>
    public void GetDamaged(int damage, string cause)
    {
        if (isDead)
        {
            return;
        }

        hp -= damage;
        if (hp <= 0)
        {
            isDead = true;
            GameManager.instance.GameOver(cause);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Finish"))
        {
            GameManager.instance.GameClear();
        }
    }
}
