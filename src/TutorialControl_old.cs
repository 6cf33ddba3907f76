/*
 * Declares an empty MonoBehaviour with no fields, methods or behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialControl_old : MonoBehaviour {
}
