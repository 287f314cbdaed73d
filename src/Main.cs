/*
 * Runs the main menu. Start reads saved PlayerPrefs flags to set the sound and music toggle
 * buttons, disable purchase buttons and load the unlocked level count. Button handlers swap
 * entries of Panels along the path Play, mission select, level select, the Panels[5] screen, then
 * an async load of scene 1 with a progress bar. Ads, rewarded videos and purchases go to the
 * Integration_Manager singleton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Main : MonoBehaviour 
{
	///////////////////////////////// MAIN MENU SCRIPT ////////////////////////////////////
	public static Main Instance;

	[Header("--------UI_Panels--------")]
	public GameObject Mission2;
	public GameObject LoadingScreen,LevelScreen,lb_btn;
	public GameObject Weapons;
	public GameObject[] Panels;
	public GameObject[] Levels;
	public Text M_No,L_No,ETK_No,LS_Txt,M_D,Gold,Cash;
	public GameObject[] btns;
	public Button RA_btn,UL_btn,UNW_btn;
	private AsyncOperation asyn;
	public Slider Loading_Bar;
	public AudioClip Btn_Clk;
	/// <summary>
	/// These mirror the "Music" and "Sound" prefs as 1 or 0, so the toggle handlers can flip state
	/// without reading PlayerPrefs again.
	/// </summary>
	private int M_Check,S_Check;

    /// <summary>
    /// Holds the highest unlocked zero-based index into Levels. For example, 6 makes Levels[0]
    /// through Levels[6] playable.
    /// </summary>
    public int Level_No;

    // Use this for initialization
    void Start () {
		
		if (Instance == null)
		{
			Instance = this;
		}

		// Sound and Music works with PlayerPrefs.........
		if(PlayerPrefs.GetInt("Sound",1)==1)
		{
			S_Check = 1;
			btns[1].SetActive (true);
			btns[0].SetActive (false);
		}
		else
		{
			S_Check = 0;
			btns[0].SetActive (true);
			btns[1].SetActive (false);
		}
		
		if (PlayerPrefs.GetInt ("Music",1)==1)
		{
			M_Check = 1;
			btns[3].SetActive (true);
			btns[2].SetActive (false);
			GetComponent<AudioSource>().Play ();
		}
		else
		{
			M_Check = 0;
			btns[2].SetActive (true);
			btns[3].SetActive (false);
			GetComponent<AudioSource>().Stop ();
		}
		
		// Nine or more means the last level index used by the mission loops is already reached, so
		// the unlock-levels button is turned off.
		if (PlayerPrefs.GetInt ("Unlocked_Levels",0)>=9)
		{
			UL_DISABLE ();
		}
		
		if (PlayerPrefs.GetInt ("Ads_Removed",0)==1)
		{
			RA_DISABLE ();
		}
		
		if (PlayerPrefs.GetInt ("Ads_Removed",0)==1)
		{
			RA_DISABLE ();
		}

		if (PlayerPrefs.GetInt ("AllWeapons")==1)
		{
			Instance.UW_DISABLE ();
		}


        Level_No = PlayerPrefs.GetInt("Unlocked_Levels", 0);

    }

	public void UL_DISABLE()
	{
		UL_btn.interactable = false;
	}
	
	public void RA_DISABLE()
	{
		RA_btn.interactable = false;
	}
	
	public void UW_DISABLE()
	{
		UNW_btn.interactable = false;
	}

	
	void Update()
	{

		// Rotate uses scaled deltaTime, so a timeScale of 0 left over from another scene would
		// freeze the rotating weapons.
		Time.timeScale = 1f;



		// Rotating Weapons on LoadingScreen use....
		Weapons.transform.Rotate (Vector3.down* 50 * Time.deltaTime);
		
    }

	
	
	
	public void Play_Btn()
	{
		Panels [2].SetActive (true);
		Panels [1].SetActive (false);
		Play_Sound ();

        // A value above 4 means Levels[5], the first level of mission 2, is unlocked.
        if (Level_No > 4)
        {
            Mission2.GetComponent<Button>().interactable = true;
            Mission2.transform.GetChild(0).gameObject.GetComponent <Text>().text= "Dust Storm";
        }

	}
	
	public void More_Games()
	{
		Play_Sound ();
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
		
		
	}
	
	public void RateUs()
	{
		Play_Sound();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shootergame");
	}
	
	public void Hot_Game()
	{
		Play_Sound ();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.othergame");
	}
	
	public void Exit_Yes_btn()
	{
		Application.Quit ();
	}
	
	public void Exit_No_btn()
	{
		Play_Sound ();
		Panels [0].SetActive (false);
	}
	
	public void Back_Btn(int ID)
	{
		// ID picks which panel to hide and which to show. An ID outside 0 to 4 changes no panel
		// and only plays the click.
		switch(ID)
		{
		case 0:Panels [1].SetActive (false);
			Panels [0].SetActive (true);
			Integration_Manager.Instance.Unity_First();
			break;
		case 1:Panels [0].SetActive (false);
			Panels [1].SetActive (true);
			break;
		case 2:Panels [2].SetActive (false);
			Panels [1].SetActive (true);
			break;
		case 3:Panels [3].SetActive (false);
			Panels [2].SetActive (true);
			break;
		case 4:Panels [4].SetActive (false);
			Panels [1].SetActive (true);
			break;
		}
		
		Play_Sound();
	}
	
	public void Setting_Btn()
	{
		Panels [1].SetActive (false);
		Panels [4].SetActive (true);
		Play_Sound();
	}
	
	public void Mission_Selection_Btn(int ID)
	{
		// All level buttons are hidden first, so only the chosen mission's five remain visible.
		foreach(GameObject GO in Levels)
		{
			GO.SetActive(false);
		}
		
		Panels [2].SetActive (false);
		Panels [3].SetActive (true);
		Play_Sound ();
		
		PlayerPrefs.SetInt ("M_No",ID);
		
		M_No.text="Mission " + ID.ToString();



		switch(ID)
		{
		// Mission 1 uses Levels 0 to 4 and mission 2 uses Levels 5 to 9. Only entries at or below
		// Level_No become interactable and animated. For example, Level_No 6 with mission 2 opens
		// Levels 5 and 6.
		case 1:for(int A=0;A<=4;A++)
			{

				Levels[A].SetActive (true);

				if(A<=Level_No)
				{
					Levels[A].GetComponent<Button>().interactable=true;
					Levels[A].GetComponent<Animator>().enabled=true;
					Levels[A].transform.Find("Text").GetComponent<Text>().text="Level " + (A+1).ToString();
				}
			}
			M_D.text="Soldier! Enemy has taken over our ammunition and storage area. We have to fight back before its too late!";
			break;
			
		case 2:for(int B=5;B<=9;B++)
			{

				Levels[B].SetActive (true);

				if(B<=Level_No)
				{
					Levels[B].GetComponent<Button>().interactable=true;
					Levels[B].GetComponent<Animator>().enabled=true;
					Levels[B].transform.Find("Text").GetComponent<Text>().text="Level " + (B+1).ToString();
				}
			}
			M_D.text="Soldier! Its time to destroy Enemy completely.Prepare yourself! we are going in Enemy base!";
			break;
		}
		
		// The level details stay blank until a level is chosen.
		L_No.text =string.Empty;
		ETK_No.text="Nil";

	}
	
	public void Level_Selection_Btn(int ID)
	{

		Panels [2].SetActive (false);
		Panels [3].SetActive (true);
		
		// ID is zero-based; the displayed values derive from it. For example, ID 2 shows "Level
		// 3", 4 enemies, 6 gold and 3000 cash.
		PlayerPrefs.SetInt ("L_No",ID);
		L_No.text = "Level " + (ID+1).ToString();
		ETK_No.text = (ID+2).ToString ();
		LS_Txt.text="Loading";
		Gold.text = (2*(ID+1)).ToString();
		Cash.text = (1000*(ID+1)).ToString();

		Panels [3].SetActive (false);
		Panels [5].SetActive (true);
		
		Play_Sound();
		Integration_Manager.Instance.Admob_First ();
	}
	
	public void Start_Game_WeaponsPanel()
	{
		Panels [5].SetActive (false);
		Panels [3].SetActive (true);
		Play_Sound();

		StartCoroutine(Load_Level());
		lb_btn.SetActive(false);
		LevelScreen.SetActive(false);
		LoadingScreen.SetActive(true);
		Integration_Manager.Instance.Hide_Banner();
		Integration_Manager.Instance.Admob_First();
	}


	 IEnumerator Load_Level()
	{
		Time.timeScale=1;
		// The coroutine runs up to this wait inside StartCoroutine, so the caller has already
		// shown LoadingScreen before loading begins.
		yield return new WaitForSeconds(0.05f);

		asyn=Application.LoadLevelAsync(1);


		// The bar tracks the operation's progress once per frame until the scene finishes loading.
		while(!asyn.isDone)
		{
			Loading_Bar.value=asyn.progress;

			yield return 0;
		}
	}
	
	
	
	// Buttons...............
	public void Sound_Btn()
	{
		
		if(S_Check == 1)
		{
			PlayerPrefs.SetInt("Sound",0);
			S_Check = 0;
			btns[1].SetActive(false);
			btns[0].SetActive(true);
		}
		else
		{
			PlayerPrefs.SetInt("Sound",1);
			S_Check = 1;
			btns[1].SetActive(true);
			btns[0].SetActive(false);
		}
		
		
		// This runs after the pref is updated, so switching sound off plays no click and switching
		// it on does.
		Play_Sound();
		
	}
	
	public void Music_Btn()
	{
		
		if (M_Check == 1)
		{
			PlayerPrefs.SetInt ("Music",0);
			M_Check = 0;
			btns[3].SetActive(false);
			btns[2].SetActive(true);
			GetComponent<AudioSource>().Stop();
		}
		else
		{
			PlayerPrefs.SetInt ("Music",1);
			M_Check = 1;
			btns[3].SetActive(true);
			btns[2].SetActive(false);
			GetComponent<AudioSource>().Play();
		}
		
		// Whether the click plays depends on the Sound pref, not on music.
		Play_Sound();
		
	}
	
	
	public void Play_Sound()
	{
		// The pref is read on every call and defaults to 1 when unset.
		if(PlayerPrefs.GetInt("Sound",1) == 1)
		{
			GetComponent<AudioSource>().PlayOneShot(Btn_Clk);
		}
	}
	
	public void Watch_Video()
	{
		Integration_Manager.Instance.REWARDED_VIDEO ();
		
		Play_Sound();
	}
	
	public void Purchase(string SKU)
	{
		Integration_Manager.Instance.Purchase (SKU);
		Play_Sound();
	}
}
