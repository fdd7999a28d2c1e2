/*
 * An empty MonoBehaviour component that adds no behaviour of its own.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
}
