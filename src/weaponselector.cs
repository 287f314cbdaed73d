using UnityEngine;

public class weaponselector : MonoBehaviour {

	public static weaponselector Instance;
	// The player's weapon models, named as in the shop; only those equipped there are carried.
	public GameObject[] Weapons;
	public int Current_Weapon;

	void Start () {
		if (Instance == null) {
			Instance = this;
		}
		Current_Weapon = Weapons.Length - 1;
		Switch_Weapon ();
	}

	bool Equipped (int i) {
		return PlayerPrefs.GetString ("Status: " + Weapons [i].name) == "Equipped";
	}

	public void Switch_Weapon () {
		for (int i = 1; i <= Weapons.Length; i++) {
			if (Equipped ((Current_Weapon + i) % Weapons.Length)) {
				Current_Weapon = (Current_Weapon + i) % Weapons.Length;
				break;
			}
		}
		for (int i = 0; i < Weapons.Length; i++) {
			Weapons [i].SetActive (i == Current_Weapon && Equipped (i));
		}
	}
}
