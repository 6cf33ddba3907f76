/*
 * Declares an empty component with no fields or callbacks.
 */
using UnityEngine;

public class Log : MonoBehaviour
{
}
