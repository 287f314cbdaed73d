using UnityEngine;
using System.Collections;

public class Grenade_Controller : MonoBehaviour {

	public GameObject Player,Explosion;
	public AudioClip Grenade_Sound;

	public float firingAngle = 45.0f;
	public float gravity = 9.8f;

	// Use this for initialization
	void Start () {
		Player = GameObject.Find ("PlayerController");
		StartCoroutine (SimulateProjectile ());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	private IEnumerator SimulateProjectile()
	{
		yield return new WaitForSeconds(.05f);
		// Short delay added before Projectile is thrown
		if (Player != null) {
			// Calculate distance to target
			float target_Distance = Vector3.Distance(gameObject.transform.position, Player.transform.position);

			// Calculate the velocity needed to throw the object to the target at specified angle.
			float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

			// Extract the X  Y componenent of the velocity
			float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
			float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

			// Calculate flight time.
			float flightDuration = target_Distance / Vx;

			// Rotate projectile to face the target.
			transform.rotation = Quaternion.LookRotation(Player.transform.position - gameObject.transform.position);

			float elapse_time = 0;

			while (elapse_time < flightDuration)
			{
				// Translate works in local space, so after LookRotation z is toward the target and
				// y is height, with vertical speed falling by gravity each frame.
				gameObject.transform.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);

				elapse_time += Time.deltaTime;

				yield return null;
			}

			// Physics takes over only after the scripted arc ends, so the rigidbody does not fight
			// the manual movement.
			gameObject.AddComponent<Rigidbody> ();
			gameObject.GetComponent<MeshCollider> ().enabled = true;
			StartCoroutine (Explode ());
		}  // Explode function is called after 2.5 seconds
	}

	private IEnumerator Explode(){
		yield return new WaitForSeconds (2.5f);
		Play_Sound (Grenade_Sound); 
		Collider[] col = Physics.OverlapSphere (gameObject.transform.position, 20);

		foreach (Collider Obj in col) {

			if (Obj.gameObject.name == "PlayerController") {
				
				float distance = Vector3.Distance(gameObject.transform.position, Obj.gameObject.transform.position);
				// Damage falls off in 1-unit steps; beyond 7 units nothing is dealt even though
				// the sphere reaches 20.
				if (distance <= 3) {
					Obj.gameObject.GetComponent<playercontroller> ().Damage (40);
				} else if (distance > 3 && distance <= 4) {
					Obj.gameObject.GetComponent<playercontroller> ().Damage (25);
				} else if (distance > 4 && distance <= 5) {
					Obj.gameObject.GetComponent<playercontroller> ().Damage (20);
				} else if (distance > 5 && distance <= 6) {
					Obj.gameObject.GetComponent<playercontroller> ().Damage (15);
				} else if (distance > 6 && distance <= 7) {
					Obj.gameObject.GetComponent<playercontroller> ().Damage (10);
				}

			}
			if (Obj.gameObject.tag == "Enemy") {
				print ("Hit");
				float distance = Vector3.Distance(gameObject.transform.position, Obj.gameObject.transform.position);
				int Damage = 0;
				if (distance <= 3) {
					Damage = 100;
				} else if (distance > 3 && distance <= 4) {
					Damage = 80;
				} else if (distance > 4 && distance <= 5) {
					Damage = 60;
				} else if (distance > 5 && distance <= 6) {
					Damage = 40;
				} else if (distance > 6 && distance <= 7) {
					Damage = 20;
				}

				if (Obj.gameObject.name == "Enemy") {
					Obj.gameObject.GetComponent<Enemy_Controller> ().Damage (Damage);
				} else if (Obj.gameObject.name == "Tank") {
					// Tanks take half damage, minus a further 10 (never below 0) unless this object
					// is tagged Bullet, so at 4 units a grenade deals 80/2-10 = 30.
					if (gameObject.tag == "Bullet") {
						Obj.gameObject.GetComponent<Enemy_vehicleController> ().Damage (Damage / 2);
					} else {
						Obj.gameObject.GetComponent<Enemy_vehicleController> ().Damage (Mathf.Max ((Damage / 2) - 10, 0));
					}
				}
			}
		}
		Explosion.SetActive (true);
		Destroy (gameObject, 1.5f);
	}

	public void Play_Sound(AudioClip AC){
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			gameObject.GetComponent<AudioSource> ().PlayOneShot (AC);
		}
	}
}
