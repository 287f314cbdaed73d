using UnityEngine;

public class WeaponController : MonoBehaviour {

	// Projectile prefabs, each with a Rigidbody; AILook picks one by index.
	public GameObject[] WeaponLists;
	public float Force = 2500f;
	public float Reload_Time = 0.5f;
	float Next_Launch;

	public void LaunchWeapon (int index) {
		// AILook calls this on every frame it faces its target, so a launch waits out the reload.
		if (Time.time >= Next_Launch) {
			Next_Launch = Time.time + Reload_Time;
			GameObject Rocket = Instantiate (WeaponLists [index], transform.position, transform.rotation);
			Rocket.GetComponent<Rigidbody> ().AddForce (Rocket.transform.forward * Force);
		}
	}
}
