/*
 * Declares no members, so it adds nothing beyond MonoBehaviour.
 */
using UnityEngine;

public class WheelBehaviour : MonoBehaviour
{
}
