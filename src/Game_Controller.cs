/*
 * Runs one level. Start loads the saved level index, turns that level on, places the player and
 * counts the tagged enemies. Each kill calls Kill_Count, which either ends the level or, when
 * waves are set up, schedules the next wave and adds its enemies to the target count. Both
 * completion and failure fade the screen, then after a delay freeze time, show a panel, add cash
 * to PlayerPrefs and show a banner. GC_Chk and GF_Chk keep each reward from being paid twice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Game_Controller : MonoBehaviour
{
	public static Game_Controller Instance;
	public GameObject Player;
	public GameObject Fader;
	public Sprite Blood_Screen;
	public Level_Info[] Levels_Info;
	public int Lvl;
	public int Total_No_ofEnemies;
    public int Total_EKilled;
	int EnemyKilled;
	int WC;
	public GameObject Player_Controller,Map;
	public GameObject Paused_Panel,Level_Failed_Panel,Level_Complete_Panel;
	bool GC_Chk,GF_Chk;
	
	[System.Serializable]
	public class Level_Info
	{
		public GameObject Level;
		public GameObject Player_StartPosition;
		public Level_Details[] Waves_Count;
	}
	[System.Serializable]
	public class Level_Details
	{
		public GameObject[] Waves;
	}
	// Use this for initialization
	void Start ()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		// Lvl indexes Levels_Info directly, so the saved "L_No" must lie within that array's
		// range.
		Lvl = PlayerPrefs.GetInt ("L_No", 0);
		Map.SetActive (true);
		Player_Controller.SetActive (true);
		Levels_Info [Lvl].Level.SetActive (true);
		Player.transform.position = Levels_Info [Lvl].Player_StartPosition.transform.position;
		Player.transform.GetChild (0).transform.rotation = Levels_Info [Lvl].Player_StartPosition.transform.rotation;
		// FindGameObjectsWithTag returns only active objects, so enemies in waves that are still
		// inactive are left out until Call_Next_Wave counts them.
		if (GameObject.FindGameObjectsWithTag ("Enemy").Length > 0) {
			Total_No_ofEnemies = GameObject.FindGameObjectsWithTag ("Enemy").Length;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Kill_Count()
    {

		Total_EKilled++;
		if (Levels_Info [Lvl].Waves_Count.Length < 1)
		{
			if (Total_EKilled >= Total_No_ofEnemies)
			{
				Fader.GetComponent<Animator> ().SetTrigger ("FadeIn");
				Invoke ("Game_Complete", 4f);
				Fader.GetComponent<Image>().raycastTarget = true;
				// Progress only advances when the current level is the furthest one unlocked, so
				// replaying an earlier level changes nothing.
				if (Lvl == PlayerPrefs.GetInt("Unlocked_Levels", 0))
				{
					PlayerPrefs.SetInt("Unlocked_Levels", Lvl + 1);
				}
			}
		}
		else
		{if (Total_EKilled >= Total_No_ofEnemies)
			{
				// WC counts cleared stages. With two waves, the clears that make WC 1 and 2 start
				// waves 0 and 1, and the clear that makes WC 3 completes the level.
				WC++;
				if (Levels_Info [Lvl].Waves_Count.Length >= WC)
				{
					Invoke ("Call_Next_Wave", 4.5f);
				}else
				{
					if (Total_EKilled >= Total_No_ofEnemies)
					{
						Fader.GetComponent<Image>().raycastTarget = true;
						Fader.GetComponent<Animator> ().SetTrigger ("FadeIn");
						Invoke ("Game_Complete", 4f);
						if (Lvl == PlayerPrefs.GetInt("Unlocked_Levels", 0))
						{
							PlayerPrefs.SetInt("Unlocked_Levels", Lvl + 1);
						}
					}
				}
			}
		}
	}
	void Game_Complete()
	{
		if (!GC_Chk)
		{
			Time.timeScale = 0f;
			Level_Complete_Panel.SetActive (true);
			// Completion pays 1000 per level, so level index 2 adds 3000 to a balance that
			// defaults to 1500.
			int Cash = (Lvl + 1) * 1000;
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash", 1500) + Cash);
			GC_Chk = true;
            Integration_Manager.Instance.Show_Banner();
		}
	}
	public void Level_Failed()
	{
		Fader.GetComponent<Image>().sprite = Blood_Screen;
		// Alpha starts at zero so the FadeIn animation brings the blood screen up from clear.
		Fader.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
		Fader.GetComponent<Image> ().raycastTarget = true;
		Fader.GetComponent<Animator> ().speed = 2f;
		Fader.GetComponent<Animator> ().SetTrigger ("FadeIn");
		Invoke ("Game_Failed", 3f);
	}
	void Game_Failed()
	{
		if (!GF_Chk)
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
			if (enemies.Length>0) {
				foreach (GameObject obj in enemies) {
					if (obj.GetComponent<Enemy_Controller> ()) {
						obj.GetComponent<Enemy_Controller> ().enabled = false;
					}
					obj.GetComponent<AudioSource> ().enabled = false;
				}
			}
			Time.timeScale = 0f;
			Level_Failed_Panel.SetActive (true);
			// Failure pays half the completion rate, so level index 2 adds 1500.
			int Cash = (Lvl + 1) * 500;
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash", 1500) + Cash);
			print ("1");
			GF_Chk = true;
            Integration_Manager.Instance.Show_Banner();
        }
	}
	void Call_Next_Wave(){
		foreach (GameObject obj in Levels_Info [Lvl].Waves_Count [WC-1].Waves) {
			obj.SetActive (true);
			if (obj.GetComponent<Enemy_Controller> ()) {
				obj.GetComponent<Enemy_Controller> ().Alert_Enemy ();
			}
		}
		if (GameObject.FindGameObjectsWithTag ("Enemy").Length > 0) {
			// Every active Enemy-tagged object is added to the target, so the next clear comes
			// once Total_EKilled reaches this new total.
			Total_No_ofEnemies += GameObject.FindGameObjectsWithTag ("Enemy").Length;
		}
	}
}
