using UnityEngine;

public class DestroyObject : MonoBehaviour {

    public float destroyTime = 1.5f;

	// Use this for initialization
	void Start () {
        Invoke("DestroyObj", destroyTime);	
	}
	
	// Destroy obj
	void DestroyObj()
    {
        Destroy(gameObject);
    }
}
