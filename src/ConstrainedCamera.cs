/*
 * Each late update eases this object toward the target position plus offset, clamped per axis to
 * the min–max box; the blend fraction smoothing × deltaTime, such as 5 × 0.02 = 0.1, sets the
 * speed.
 */
using UnityEngine ;

public class ConstrainedCamera : MonoBehaviour {

	public Transform target ;
	public Vector3 offset ;
	public Vector3 min ;
	public Vector3 max ;

	public float smoothing = 5 ;

	void LateUpdate () {

		Vector3 pos = target.position + offset ;

		pos.x = Mathf.Clamp(pos.x, min.x, max.x);
		pos.y = Mathf.Clamp(pos.y, min.y, max.y);
		pos.z = Mathf.Clamp(pos.z, min.z, max.z);


		transform.position = Vector3.Lerp ( transform.position , pos , smoothing * Time.deltaTime ) ;

	}
	
}
