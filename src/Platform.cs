using UnityEngine;

public class Platform : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hides the platform instead of destroying it, so a crushing Paper can call this again without
    /// error.
    /// </summary>
    public void Remove()
    {
        gameObject.SetActive(false);
    }
}
