using UnityEngine;

/// <summary>
/// Follows the target and hands each frame's camera movement to every ParLayer.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private ParLayer[] layers;

    void Update()
    {
        Vector2 delta = target.position - transform.position;
        transform.position = target.position;
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i].Move(delta);
        }
    }
}
