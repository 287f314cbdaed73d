using UnityEngine;

public class Rotar_Rotator : MonoBehaviour {

	public float X, Y, Z;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Angles apply per frame, so at 60 fps Y=1 turns 60 degrees a second.
		gameObject.transform.Rotate (X , Y, Z);
	}
}
