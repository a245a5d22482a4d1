using UnityEngine;

public class SelfDestruct : MonoBehaviour {

    public int seconds;

	// Use this for initialization
	void Start () {
        // Lifetime counts from Start. Zero destroys the object at the end of this frame.
        Destroy(gameObject, seconds); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
