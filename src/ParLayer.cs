/*
 * Background layer shifted down by the vertical part of delta scaled by yFactor.
 */
using UnityEngine;

public class ParLayer : MonoBehaviour
{
    public float parallaxFactor;
    public float yFactor;

    public void Move(Vector2 delta)
    {
        Vector3 newPos = transform.localPosition;
        newPos.y -= delta.y * yFactor;

        transform.localPosition = newPos;
    }
}
