/*
 * Empty MonoBehaviour base that the obstacle components share as a common type.
 */
using UnityEngine;

public class ObstacleBase : MonoBehaviour
{
}
