/*
 * Keeps the player's hit points, cuts each hit by the stored armor level, and fails the level once
 * the points run out.
 */
using UnityEngine;

public class playercontroller : MonoBehaviour {

	public static playercontroller Instance;
	public float hitpoints = 100f;
	bool Dead;

	void Start () {
		if (Instance == null) {
			Instance = this;
		}
	}

	public void Damage (int D) {
		// AR holds the armor that Weapon_Purchase.Check_Armor stores: 13, 14 and 15 take 20, 40 and
		// 50 percent off.
		switch (PlayerPrefs.GetInt ("AR", 0)) {
		case 13:
			hitpoints -= D * 0.8f;
			break;
		case 14:
			hitpoints -= D * 0.6f;
			break;
		case 15:
			hitpoints -= D * 0.5f;
			break;
		default:
			hitpoints -= D;
			break;
		}
		// Dead lets Level_Failed fire only once, while later hits keep lowering hitpoints.
		if (hitpoints <= 0 && !Dead) {
			Dead = true;
			Game_Controller.Instance.Level_Failed ();
		}
	}
}
