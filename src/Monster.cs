/*
 * Chaser that moves right from Awake and plays the spawn sound in Start. Died runs it past x,
 * hides the player, runs it back and shows the end screen; Clear stops it and slides it away.
 */
using DG.Tweening;
using UnityEngine;

public class Monster : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rigid;

    [SerializeField] private float moveSpeed;

    private void Awake()
    {
        rigid.velocity = Vector2.right * moveSpeed;
    }

    void Update()
    {
        
    }

    private void Start()
    {
        SoundManager.instance.PlaySfx(Sfx.spawnMonster);
    }

    public void Died(float x)
    {
        GetComponent<Animator>().SetTrigger("Dead");
        rigid.velocity = Vector2.zero;
        // SetUpdate(true) runs these tweens on unscaled time, so they play even while the time
        // scale is zero.
        transform.DOMoveX(x + 2, 1).SetUpdate(true).OnComplete(() =>
        {
            GameObject.FindGameObjectWithTag("Player").SetActive(false);
            transform.DOMoveX(x - 20, 1).SetUpdate(true).OnComplete(() =>
            {
                GameManager.instance.ShowEnd();
            });
        });
    }

    public void Clear()
    {
        rigid.velocity = Vector2.zero;
        transform.DOMoveX(transform.position.x - 20, 1).SetUpdate(true);

    }

}
