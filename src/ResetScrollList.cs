/*
 * Snaps the content RectTransform back to startPos each time the object is enabled.
 */
using UnityEngine;

public class ResetScrollList : MonoBehaviour
{

    public RectTransform content;
    public Vector2 startPos;

    void Start()
    {
    }


    void OnEnable()
    {
        content.anchoredPosition = startPos;
    }
}
