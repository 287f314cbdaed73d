/*
 * Connects on-screen buttons to gameplay. Button handlers set or toggle public flags such as Fire,
 * Mele, Reload, Aim and Grenade_Throw. Update refreshes the health bar, grenade count and aim
 * sliders every frame from PlayerPrefs and playercontroller.Instance. Pause, Resume and
 * Settings_Btn change Time.timeScale and the panels and call Integration_Manager. Restart, Next
 * and Home set LoadLvl_Val and start Load_Level, which loads that scene index asynchronously while
 * filling the loading bar. Start registers the first instance as the static Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_Controller : MonoBehaviour {

	public static UI_Controller Instance;

	public Button Grenade_Btn, Medkit_Btn, Switch_Btn;
	public Text H_Text;
	public Text Grenade_Count;
	public Image Health_Bar;
	public bool Fire, Mele, Reload, Aim, Grenade_Throw;
	public bool Aim_Chk, Crouch_Chk;
	public GameObject Loading_Screen, Settings_Panel;
	private AsyncOperation asyn;
	public Slider Loading_Bar;
	public Slider Aim_X, Aim_Y;

	int LoadLvl_Val;
	// Use this for initialization
	void Start () {
		// Only the first instance registers, and a later one still runs but cannot be reached
		// through Instance.
		if (Instance == null) {
			Instance = this;
		}

		if(PlayerPrefs.GetInt("Music",1)==1){
			GetComponent<AudioSource> ().Play ();
		}
		Time.timeScale = 1.0f;

		// With no default, GetInt returns 0 for a missing key, so a fresh save starts with the
		// grenade button disabled.
		if (PlayerPrefs.GetInt ("Grenades_Count") <= 0) {
			Grenade_Btn.interactable = false;
		}

		if (PlayerPrefs.GetInt ("MD", 0) == 0) {
			Medkit_Btn.interactable = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Grenade_Count.text = PlayerPrefs.GetInt ("Grenades_Count").ToString();
		Aim_X.value = PlayerPrefs.GetFloat ("X_Val", 0.4f);
		Aim_Y.value = PlayerPrefs.GetFloat ("Y_Val", 0.4f);
		if (PlayerPrefs.GetInt ("Grenades_Count", 2) <= 0) {
			Grenade_Btn.interactable = false;
		}
		// Dividing by 100 maps 0–100 hitpoints to the 0–1 fill range; for example, 60 gives 0.6.
		Health_Bar.fillAmount = (playercontroller.Instance.hitpoints / 100);
		H_Text.text = ((int)playercontroller.Instance.hitpoints).ToString() + "%";
		if (playercontroller.Instance.hitpoints < 40f) {
			H_Text.color = new Color (1, 0, 0,1);
		} else {
			H_Text.color = new Color (1, 1, 1, 1);
		}

		// Negative hitpoints would otherwise show as a negative percentage, so the label is forced
		// to "0" without the % sign.
		if (playercontroller.Instance.hitpoints < 0) {
			H_Text.text = "0";
		}
	}
	public void Switch_Weapon(){
		weaponselector.Instance.Switch_Weapon();
	}
	public void Fire_Weapon(){
		// When Lvl is above 0, firing wakes every enemy that has an Enemy_Controller, so a single
		// shot alerts all of them.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		if (Game_Controller.Instance.Lvl > 0 && enemies.Length > 0) {
			foreach (GameObject enemy in enemies) {
				if(enemy.GetComponent<Enemy_Controller>()){
					enemy.GetComponent<Enemy_Controller>().Active_Enemy();
				}
			}
		}
		Fire = true;
	}
	public void Stop_Fire_Weapon(){
		Fire = false;
	}
	public void Mele_Attack(){
		Mele = true;
	}
	public void Stop_Mele_Attack(){
		Mele = false;
	}
	/// <summary>
	/// Aim and Aim_Chk flip together, but Stop_Aim_Weapon clears only Aim. Aim_Chk stays set, so
	/// the next press turns aiming off rather than on.
	/// </summary>
	public void Aim_Weapon(){
		if (Aim_Chk == false) {
			Aim = true;
			Aim_Chk = true;
		} else {
			Aim = false;
			Aim_Chk = false;
		}
	}
	public void Crouch(){
		if (Crouch_Chk == false) {
			Crouch_Chk = true;
		} else {
			Crouch_Chk = false;
		}
	}

	public void Stop_Aim_Weapon(){
		Aim = false;
	}
	public void Relaod_Weapon(){
		Reload = true;
	}
	public void Grenade_Attack(){
		// A throw is requested only when grenades remain and none is pending, and the flag is not
		// cleared here.
		if (PlayerPrefs.GetInt ("Grenades_Count", 2) > 0 && Grenade_Throw == false) {
			Grenade_Throw = true;
		}
	}

	public void Settings_Btn(){
		Time.timeScale = 0f;
		Settings_Panel.SetActive (true);
	}
	public void Pause(){
		Time.timeScale = 0f;

		Integration_Manager.Instance.Show_Banner ();
		Integration_Manager.Instance.Admob_First ();
		Game_Controller.Instance.Paused_Panel.SetActive (true);
		}
	public void Resume(){
		Time.timeScale = 1f;

		Settings_Panel.SetActive (false);
		Integration_Manager.Instance.Hide_Banner();
		Game_Controller.Instance.Paused_Panel.SetActive (false);
		}
	public void Restart(){
		Time.timeScale = 1f;
		PlayerPrefs.SetInt("AR",0);
		Integration_Manager.Instance.Hide_Banner();
		Integration_Manager.Instance.Unity_First ();
		Loading_Screen.SetActive (true);
		LoadLvl_Val = 1;
		StartCoroutine (Load_Level());
	}

	public void Next(){
		Time.timeScale = 1f;
		PlayerPrefs.SetInt ("AR", 0);
		// The level number L_No becomes the unlocked-level count, and scene index 1 is then
		// reloaded.
		PlayerPrefs.SetInt ("L_No", PlayerPrefs.GetInt ("Unlocked_Levels", 0));
		Integration_Manager.Instance.Hide_Banner();
		Integration_Manager.Instance.Unity_First ();
		Loading_Screen.SetActive (true);
		LoadLvl_Val = 1;
		StartCoroutine (Load_Level());
	}

	public void Home(){
		Time.timeScale = 1f;
		PlayerPrefs.SetInt("AR",0);
		Loading_Screen.SetActive (true);
		LoadLvl_Val = 0;
		StartCoroutine (Load_Level());
		Integration_Manager.Instance.CB_First ();
	}

	IEnumerator Load_Level(){
		// WaitForSeconds uses scaled time and would never finish at timescale 0, so the scale is
		// reset before waiting.
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds (0.05f);
		asyn = Application.LoadLevelAsync (LoadLvl_Val);
		while(!asyn.isDone){
			Loading_Bar.value = asyn.progress;
			yield return 0;
		}
	}

	public void Use_Medkit(){
		// MD holds the medkit kind: 13, 14 and 15 heal 25, 50 and 75 points. Any other value heals
		// nothing, yet the medkit is still consumed below.
		if (PlayerPrefs.GetInt ("MD", 0) == 13) {
			playercontroller.Instance.hitpoints += 25;
		} else if (PlayerPrefs.GetInt ("MD", 0) == 14) {
			playercontroller.Instance.hitpoints += 50;
		} else if (PlayerPrefs.GetInt ("MD", 0) == 15) {
			playercontroller.Instance.hitpoints += 75;
		} 
		// Healing is capped at 100; for example, 80 + 50 = 130 becomes 100.
		if(playercontroller.Instance.hitpoints>100f){
			playercontroller.Instance.hitpoints=100f;
		}
		PlayerPrefs.SetInt ("MD", 0);
		Medkit_Btn.interactable = false;
	}

	/// <summary>
	/// Slider callbacks save the sensitivity, and Update reads it back every frame, so the sliders
	/// always show the stored value.
	/// </summary>
	public void L_R_Sensitivity(){
		PlayerPrefs.SetFloat ("X_Val", Aim_X.value);
	}
	public void U_D_Sensitivity(){
		PlayerPrefs.SetFloat ("Y_Val", Aim_Y.value);
	}
}
