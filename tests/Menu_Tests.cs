/*
 * Tests the menu scene's Main controller: applying saved settings on start, sound and music
 * toggles, panel navigation through Back_Btn indexes, mission and level selection, loading a
 * level, store links, rewarded video and in-app purchases. Ad output is checked through the "Ad:"
 * lines that Run captures.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class Menu_Tests : Game_Test
{
	[Fact]
	public void Menu_Start_Follows_The_Saved_Settings ()
	{
		// Zeroed Sound and Music prefs show the off icons and keep the menu music stopped. The
		// three purchase flags disable their buttons, and Level_No comes from Unlocked_Levels 9.
		foreach (var key in new[] { "Sound", "Music" }) Set (key, 0);
		Set ("Unlocked_Levels", 9);
		Set ("Ads_Removed", 1);
		Set ("AllWeapons", 1);
		Open (0);
		Assert.True (On ("Sound_Off") && !On ("Sound_On") && On ("Music_Off") && !On ("Music_On"));
		Assert.False (Main.Instance.GetComponent<AudioSource> ().isPlaying);
		Assert.All (new[] { "Remove_Ads", "Unlock_Levels", "Unlock_Weapons" }, b => Assert.False (Obj (b).GetComponent<Button> ().interactable));
		Assert.Equal (9, Main.Instance.Level_No);
		// A time scale of 0, as a frozen level leaves it, is restored to 1 by the menu, and the
		// weapons display starts turning again.
		Time.timeScale = 0;
		var turn = Obj ("Weapons").transform.rotation;
		Run ("wait 0.1");
		Assert.Equal (1, Time.timeScale);
		Assert.NotEqual (turn, Obj ("Weapons").transform.rotation);
	}

	[Fact]
	public void Sound_And_Music_Flip_Save_And_Swap_Their_Icons ()
	{
		Open (0);
		var music = Main.Instance.GetComponent<AudioSource> ();
		Assert.True (music.isPlaying && On ("Sound_On") && On ("Music_On"));
		// The click follows the new state: turning sound off plays no Btn_Clk, and turning it back
		// on plays one.
		Assert.DoesNotContain ("Btn_Clk", Run ("Main.Sound_Btn"));
		Assert.True (Int ("Sound") == 0 && On ("Sound_Off") && !On ("Sound_On"));
		Assert.Contains ("Main plays Btn_Clk", Run ("Main.Sound_Btn"));
		Assert.True (Int ("Sound") == 1 && On ("Sound_On") && !On ("Sound_Off"));
		Run ("Main.Music_Btn");
		// The music toggle stops or starts the menu's AudioSource as well as swapping its icons.
		Assert.True (Int ("Music") == 0 && On ("Music_Off") && !On ("Music_On") && !music.isPlaying);
		Run ("Main.Music_Btn");
		Assert.True (Int ("Music") == 1 && On ("Music_On") && music.isPlaying);
	}

	[Fact]
	public void Panels_Open_And_Close_And_Mission_2_Opens_After_Level_5 ()
	{
		Set ("Unlocked_Levels", 4);
		Open (0);
		var mission2 = Obj ("Mission2");
		Run ("Main.Play_Btn");
		Assert.True (On ("Missions") && !On ("Menu") && !mission2.GetComponent<Button> ().interactable);
		Main.Instance.Level_No = 5;
		// Back_Btn takes a panel index. 2 leaves Missions, 4 leaves Settings, 0 opens the exit
		// prompt, 1 closes it and 3 leaves Levels. Mission 2 is locked at Level_No 4 and opens at
		// 5.
		Run ("Main.Back_Btn 2", "Main.Play_Btn");
		Assert.True (mission2.GetComponent<Button> ().interactable);
		Assert.Equal ("Dust Storm", mission2.transform.GetChild (0).GetComponent<Text> ().text);
		Run ("Main.Back_Btn 2", "Main.Setting_Btn");
		Assert.True (On ("Settings") && !On ("Menu"));
		// Leaving Settings and then opening the exit prompt shows an interstitial.
		Assert.Contains ("Ad: Unity interstitial shown", Run ("Main.Back_Btn 4", "Main.Back_Btn 0"));
		Assert.True (On ("Exit") && !On ("Menu"));
		Run ("Main.Back_Btn 1");
		Assert.True (On ("Menu") && !On ("Exit"));
		Run ("Main.Back_Btn 0", "Main.Exit_No_btn");
		Assert.False (On ("Exit"));
		Run ("Main.Exit_Yes_btn");
		Assert.True (Engine.Quit);
	}

	[Fact]
	public void Mission_Selection_Shows_Its_Levels_Unlocked_Up_To_Level_No ()
	{
		Set ("Unlocked_Levels", 6);
		Open (0);
		Run ("Main.Mission_Selection_Btn 2");
		Assert.Equal ("Mission 2", Txt ("M_No"));
		Assert.True (On ("Levels") && !On ("Missions"));
		// Mission 2 shows buttons Level_6 to Level_10 and Mission 1 shows Level_1 to Level_5.
		for (int i = 1; i <= 10; i++) Assert.Equal (i > 5, On ("Level_" + i));
		var level7 = Obj ("Level_7");
		// Unlocked_Levels is zero-based: a value of 6 unlocks and animates the Level_7 button but
		// leaves Level_8 locked.
		Assert.True (level7.GetComponent<Button> ().interactable && level7.GetComponent<Animator> ().enabled);
		Assert.Equal ("Level 7", level7.transform.Find ("Text").GetComponent<Text> ().text);
		Assert.False (Obj ("Level_8").GetComponent<Button> ().interactable);
		Assert.Contains ("Enemy base", Txt ("M_D"));
		// Until a level is picked, the level text is empty and the enemy count reads "Nil".
		Assert.Equal (("", "Nil"), (Txt ("L_No"), Txt ("ETK_No")));
		Run ("Main.Back_Btn 3");
		Assert.True (On ("Missions") && !On ("Levels"));
		Run ("Main.Mission_Selection_Btn 1");
		for (int i = 1; i <= 10; i++) Assert.Equal (i <= 5, On ("Level_" + i));
		Assert.Equal (("Mission 1", "Level 1"), (Txt ("M_No"), Obj ("Level_1").transform.Find ("Text").GetComponent<Text> ().text));
	}

	[Fact]
	public void Level_Selection_Shows_The_Details_And_The_Weapons_Panel ()
	{
		Open (0);
		Assert.Contains ("Ad: AdMob interstitial shown", Run ("Main.Level_Selection_Btn 2"));
		Assert.Equal (2, Int ("L_No"));
		// Level_Selection_Btn 2 stores the zero-based 2 in L_No and shows "Level 3" with its kill
		// target, gold and cash reward.
		Assert.Equal (new[] { "Level 3", "4", "6", "3000" }, new[] { "L_No", "ETK_No", "Gold", "Cash" }.Select (Txt));
		Assert.True (On ("Weapons_Panel") && !On ("Levels"));
	}

	[Fact]
	public void Start_Game_Shows_The_Loading_Screen_While_The_Level_Loads ()
	{
		Open (0);
		var bar = Main.Instance.Loading_Bar;
		Assert.Contains ("Ad: AdMob banner hidden", Run ("Main.Start_Game_WeaponsPanel"));
		Assert.True (On ("LoadingScreen") && !On ("LevelScreen") && !On ("lb_btn") && On ("Levels") && !On ("Weapons_Panel"));
		float shown = 0;
		// The level loads over several frames, so the loop steps up to 20 frames. It records the
		// highest loading bar value and stops once the level's Game_Controller exists.
		for (int i = 0; i < 20 && !GameObject.Find ("Game_Controller"); i++)
		{
			Engine.Frame ();
			shown = System.Math.Max (shown, bar.value);
		}
		Assert.True (GameObject.Find ("Game_Controller") && shown > 0);
	}

	[Fact]
	public void Store_Links_Open_Their_Addresses ()
	{
		Open (0);
		var log = Run ("Main.More_Games", "Main.RateUs", "Main.Hot_Game");
		// Splitting on the shared store prefix yields one piece more than the number of matches,
		// so the check requires exactly three store pages, one per button.
		Assert.Equal (3, log.Split ("OpenURL https://play.google.com/store/apps/").Length - 1);
	}

	[Fact]
	public void Rewarded_Video_Upgrades_The_Shown_Weapon ()
	{
		Open (0);
		Assert.Contains ("Ad: Unity rewardedVideo shown", Run ("Main.Watch_Video"));
		// The rewarded video upgrades the SMG from the fresh state to level 1 with damage 3.
		Assert.Equal ((1, 3), (Int ("Weapon_Upgrade_SMG"), Int ("Weapon_Damage_SMG")));
	}

	[Fact]
	public void Purchases_Fail_Unpaid_And_Give_The_Product_When_Paid ()
	{
		Open (0);
		var main = Main.Instance;
		// While Store.Paid is false the purchase fails: the message reads UNSUCCESSFUL,
		// Ads_Removed stays 0 and the button stays usable.
		Assert.Contains ("Store: remove_ads unpaid", Run ("Main.Purchase remove_ads"));
		Assert.Equal (("UNSUCCESSFUL", 0), (Txt ("Msg_Title"), Int ("Ads_Removed")));
		Assert.True (main.RA_btn.interactable);
		Store.Paid = true;
		Run ("Main.Purchase remove_ads", "Main.Purchase unlock_levels", "Main.Purchase unlock_weapons");
		// Paid purchases set Ads_Removed, raise Unlocked_Levels to 9, set AllWeapons and mark
		// ROCKET as purchased, and each bought button is then disabled.
		Assert.Equal (("CONGRATULATIONS", 1, 9, 1), (Txt ("Msg_Title"), Int ("Ads_Removed"), Int ("Unlocked_Levels"), Int ("AllWeapons")));
		Assert.False (main.RA_btn.interactable || main.UL_btn.interactable || main.UNW_btn.interactable);
		Assert.Equal ("Purchased", Status ("ROCKET"));
		// Once ads are removed, level selection and the exit prompt print no ad lines at all.
		Assert.DoesNotContain ("Ad:", Run ("Main.Level_Selection_Btn 0", "Main.Back_Btn 0"));
	}
}
