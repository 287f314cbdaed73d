using UnityEngine;

public class Enemy_Controller : MonoBehaviour {

	public bool Active;
	public bool Alert;
	[HideInInspector] public bool Dead;
	public GameObject Grenade;
	public float Throw_Time = 5f;
	int Health = 100;
	float Throw_Timer;

	// A shot was heard: the soldier wakes at once.
	public void Active_Enemy () {
		Active = true;
	}

	public void Alert_Enemy () {
		if (!Alert && !Dead) {
			Invoke ("Alert_Attack", 1f);
		}
	}

	void Alert_Attack () {
		Alert = true;
	}

	void Update () {
		// A woken soldier throws a grenade every Throw_Time seconds; Grenade_Controller aims it at
		// the player.
		if ((Active || Alert) && !Dead) {
			Throw_Timer += Time.deltaTime;
			if (Throw_Timer >= Throw_Time) {
				Throw_Timer = 0;
				Instantiate (Grenade, transform.position, Quaternion.identity);
			}
		}
	}

	public void Damage (int D) {
		if (!Dead) {
			Health -= D;
			if (Health <= 0) {
				Dead = true;
				gameObject.tag = "Untagged";
				Game_Controller.Instance.Kill_Count ();
			}
		}
	}
}
