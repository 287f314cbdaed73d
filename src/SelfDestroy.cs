using UnityEngine;
public class SelfDestroy : MonoBehaviour {

	/// <summary>
	/// Seconds before the object is destroyed.
	/// </summary>
	public float m_time = 1.0f;


    // Use this for initialization
    void Start () {
        // The destruction is scheduled once, at Start.
        Destroy(gameObject, m_time);
	}
}
