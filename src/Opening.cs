using UnityEngine;

/// <summary>
/// Ends the menu's opening after openingTime seconds, so the menu starts reading the voice.
/// </summary>
public class Opening : MonoBehaviour
{
    [SerializeField] private MenuManager menuManager;
    [SerializeField] private float openingTime;

    void Start()
    {
        Invoke(nameof(EndOpening), openingTime);
    }

    void EndOpening()
    {
        menuManager.isOpening = false;
    }
}
