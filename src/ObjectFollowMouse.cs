/*
 * While the left mouse button is held, the object eases toward the cursor and stays at z -5.
 */
using UnityEngine;

public class ObjectFollowMouse : MonoBehaviour 
{
	public float moveSpeed = 0.5f;                

	private Vector3 mousePosition;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

        if (Input.GetMouseButton(0))
        {
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Each frame the object covers moveSpeed of the remaining distance, so 0.5 halves the
            // gap every frame.
            transform.position = Vector2.Lerp (transform.position, mousePosition, moveSpeed) ;
            transform.position = new Vector3(transform.position.x, transform.position.y, -5f);
        }
	}
}
