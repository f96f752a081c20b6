using TMPro;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [SerializeField] private Player player;
    [SerializeField] private Monster monster;
    [SerializeField] private GameObject endPanel;
    [SerializeField] private TMP_Text endText;
    [SerializeField] private string clearText;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Stops time and lets the monster's Died sequence, on unscaled time, call ShowEnd.
    /// </summary>
    public void GameOver(string cause)
    {
        Time.timeScale = 0;
        endText.text = cause;
        monster.Died(player.transform.position.x);
    }

    public void GameClear()
    {
        Time.timeScale = 0;
        endText.text = clearText;
        monster.Clear();
        ShowEnd();
    }

    public void ShowEnd()
    {
        endPanel.SetActive(true);
        Debug.Log(endText.text);
    }
}
