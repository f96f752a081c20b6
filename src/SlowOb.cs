using UnityEngine;

/// <summary>
/// Slows the player while the player is inside the trigger; it is not derived from ObstacleBase.
/// </summary>
public class SlowOb : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<Player>().isSlow = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Any exit clears the flag, even if the player is still inside another slow zone.
            other.GetComponent<Player>().isSlow = false;
        }
    }
}
