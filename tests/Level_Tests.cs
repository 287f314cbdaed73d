/*
 * Tests the level scene through Game_Controller, UI_Controller and playercontroller: start-up
 * state, HUD, control flags, healing and armor, waves, completion and failure, pausing and scene
 * changes. Each test sets prefs first and then opens a level, because the scene reads those prefs
 * when it starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level_Tests : Game_Test
{
	[Fact]
	public void Level_Start_Places_The_Player_And_Counts_The_Enemies ()
	{
		Set ("MD", 14);
		Equip ("SMG");
		Open_Level (2);
		var gc = Game_Controller.Instance;
		var ui = UI_Controller.Instance;
		// Level index 2 starts with two enemies and the player at z 200.
		Assert.Equal ((2, 2, 200f), (gc.Lvl, gc.Total_No_ofEnemies, gc.Player.transform.position.z));
		Assert.True (On ("Level_3") && !On ("Level_1") && On ("Map") && On ("Player_Controller"));
		Assert.True (ui.GetComponent<AudioSource> ().isPlaying && Time.timeScale == 1);
		// Grenades_Count is unset here after the reset, so the grenade button is off. The set MD
		// keeps the medkit button on.
		Assert.True (!ui.Grenade_Btn.interactable && ui.Medkit_Btn.interactable);
		Assert.Equal (new[] { "SMG" }, weaponselector.Instance.Weapons.Where (w => w.activeSelf).Select (w => w.name));
	}

	[Fact]
	public void HUD_Shows_Health_And_Grenades_And_Saves_The_Sliders ()
	{
		Set ("Grenades_Count", 3);
		Open_Level (0);
		var ui = UI_Controller.Instance;
		playercontroller.Instance.hitpoints = 35;
		Run ("wait 0.02");
		// 35 hitpoints read as "35%", a 0.35 bar and a green channel of 0. The next step shows
		// that a negative value reads "0" with an empty bar rather than "-5%".
		Assert.Equal (("35%", 0f, 0.35f, "3"), (ui.H_Text.text, ui.H_Text.color.g, ui.Health_Bar.fillAmount, ui.Grenade_Count.text));
		playercontroller.Instance.hitpoints = -5;
		Run ("wait 0.02");
		Assert.Equal (("0", 0f), (ui.H_Text.text, ui.Health_Bar.fillAmount));
		playercontroller.Instance.hitpoints = 40;
		Run ("slide Aim_X 0.7", "UI_Controller.L_R_Sensitivity", "slide Aim_Y 0.2", "UI_Controller.U_D_Sensitivity");
		// At 40 hitpoints green is back to 1. The sensitivity calls save the slider values under
		// X_Val and Y_Val.
		Assert.Equal ((0.7f, 0.2f, 0.7f, 1f), (PlayerPrefs.GetFloat ("X_Val"), PlayerPrefs.GetFloat ("Y_Val"), ui.Aim_X.value, ui.H_Text.color.g));
	}

	[Fact]
	public void Controls_Set_Their_Flags_Wake_Enemies_And_Switch_Weapons ()
	{
		Equip ("SMG");
		Equip ("M-1911");
		Open_Level (1);
		var ui = UI_Controller.Instance;
		Run ("UI_Controller.Fire_Weapon");
		Assert.True (ui.Fire);
		Assert.All (Soldiers (), e => Assert.True (e.Active));
		// Every action sets its flag independently, and Stop_Fire_Weapon clears Fire.
		Run ("UI_Controller.Stop_Fire_Weapon", "UI_Controller.Mele_Attack", "UI_Controller.Aim_Weapon", "UI_Controller.Crouch", "UI_Controller.Relaod_Weapon", "UI_Controller.Grenade_Attack");
		Assert.True (!ui.Fire && ui.Mele && ui.Aim && ui.Aim_Chk && ui.Crouch_Chk && ui.Reload && ui.Grenade_Throw);
		Run ("UI_Controller.Stop_Mele_Attack", "UI_Controller.Stop_Aim_Weapon", "UI_Controller.Crouch");
		// Stop_Aim_Weapon clears Aim but leaves Aim_Chk set, and a second Crouch toggles
		// Crouch_Chk off.
		Assert.True (!ui.Mele && !ui.Aim && ui.Aim_Chk && !ui.Crouch_Chk);
		Run ("UI_Controller.Aim_Weapon");
		// With Aim_Chk still set, Aim_Weapon clears both Aim and Aim_Chk instead of setting Aim.
		Assert.False (ui.Aim || ui.Aim_Chk);
		// Switch_Weapon cycles through only the equipped weapons and wraps: SMG, then M-1911, then
		// SMG again.
		foreach (var name in new[] { "SMG", "M-1911", "SMG" })
		{
			Assert.Equal (name, weaponselector.Instance.Weapons.Single (w => w.activeSelf).name);
			Run ("UI_Controller.Switch_Weapon");
		}
	}

	[Fact]
	public void A_Shot_Wakes_No_Enemy_In_Level_1 ()
	{
		Open_Level (0);
		foreach (var e in Soldiers ()) e.Active = false;
		Run ("UI_Controller.Fire_Weapon");
		Assert.All (Soldiers (), e => Assert.False (e.Active));
	}

	[Fact]
	public void Medkit_Heals_By_Its_Kind_Up_To_100_And_Is_Used_Up ()
	{
		Set ("MD", 14);
		Open_Level (0);
		playercontroller.Instance.hitpoints = 40;
		Run ("UI_Controller.Use_Medkit");
		// MD 14 heals 50, taking 40 to 90. Using the medkit resets MD to 0, which disables the
		// button. MD 15 from 90 stops at the 100 cap.
		Assert.Equal ((90f, 0), (playercontroller.Instance.hitpoints, Int ("MD")));
		Assert.False (UI_Controller.Instance.Medkit_Btn.interactable);
		Set ("MD", 15);
		Run ("UI_Controller.Use_Medkit");
		Assert.Equal (100f, playercontroller.Instance.hitpoints);
	}

	[Fact]
	public void Grenades_Kill_The_Soldiers_And_The_Level_Completes ()
	{
		Open_Level (0);
		// With no input, 14 seconds of play leave both soldiers dead. Completion pays 2500 into an
		// empty Cash, sets Unlocked_Levels to 1, freezes time and fires the fader's "FadeIn"
		// trigger.
		var log = Run ("wait 14");
		Assert.Equal (2, Game_Controller.Instance.Total_EKilled);
		Assert.True (On ("Level_Complete_Panel"));
		Assert.Equal ((2500, 1, 0f), (Int ("Cash"), Int ("Unlocked_Levels"), Time.timeScale));
		Assert.Contains ("Ad: AdMob banner shown", log);
		Assert.Equal ("FadeIn", Obj ("Fader").GetComponent<Animator> ().trigger);
	}

	[Fact]
	public void Waves_Come_In_Order_And_An_Old_Level_Completes_Once_Without_Unlocking ()
	{
		// Unlocked_Levels 5 is already above level index 2, so completing this level must not
		// change it.
		Set ("Unlocked_Levels", 5);
		Open_Level (2);
		var gc = Game_Controller.Instance;
		// The first wave of level index 2 is not yet active 4.4 s after the starting enemies die
		// but is active by 5.6 s. It raises the total to 4 and arrives already alerted.
		var wave = gc.Levels_Info [2].Waves_Count [0].Waves;
		foreach (var e in Soldiers ()) e.Damage (100);
		Run ("wait 4.4");
		Assert.False (wave [0].activeSelf);
		Run ("wait 1.2");
		Assert.Equal (4, gc.Total_No_ofEnemies);
		Assert.All (wave, w => Assert.True (w.activeSelf && w.GetComponent<Enemy_Controller> ().Alert));
		Assert.False (On ("Level_Complete_Panel"));
		foreach (var e in Soldiers ()) e.Damage (100);
		Run ("wait 4.1");
		Assert.True (On ("Level_Complete_Panel"));
		// Calling Game_Complete again after the panel is shown leaves Cash at 4500, so the reward
		// is paid once.
		gc.Invoke ("Game_Complete", 0);
		Run ("wait 0.02");
		Assert.Equal ((4500, 5), (Int ("Cash"), Int ("Unlocked_Levels")));
	}

	[Fact]
	public void At_0_Hitpoints_The_Level_Fails_With_A_Tank_Alive ()
	{
		Open_Level (5);
		// On level index 5, firing and then waiting 12 s kills the player. The tank stays tagged
		// Enemy but its audio is turned off, and the fader switches to the Blood_Screen sprite.
		var log = Run ("UI_Controller.Fire_Weapon", "wait 12");
		Assert.True (On ("Level_Failed_Panel"));
		Assert.Equal ((4500, 0f, "Enemy"), (Int ("Cash"), Time.timeScale, Obj ("Tank").tag));
		Assert.Contains ("Ad: AdMob banner shown", log);
		Assert.False (Obj ("Tank").GetComponent<AudioSource> ().enabled);
		Assert.Equal ("Blood_Screen", Obj ("Fader").GetComponent<Image> ().sprite.name);
	}

	[Fact]
	public void Armor_Lessens_The_Damage_By_Its_Kind ()
	{
		Open_Level (0);
		var player = playercontroller.Instance;
		// Each row maps an AR pref to the hitpoints left after 40 damage: 0 takes all 40, 13 takes
		// 32 (20% off), 14 takes 24 (40% off) and 15 takes 20 (50% off).
		foreach (var (ar, left) in new[] { (0, 60f), (13, 68f), (14, 76f), (15, 80f) })
		{
			Set ("AR", ar);
			player.hitpoints = 100;
			player.Damage (40);
			Assert.Equal (left, player.hitpoints, 3);
		}
	}

	[Fact]
	public void Pause_Settings_And_Resume_Stop_And_Start_Time ()
	{
		Open_Level (0);
		// Pause freezes time and shows both a banner ad and an interstitial. Resume hides the
		// banner and restarts time. Settings also freezes time.
		var log = Run ("UI_Controller.Pause");
		Assert.True (Time.timeScale == 0 && On ("Paused_Panel"));
		Assert.Contains ("Ad: AdMob banner shown", log);
		Assert.Contains ("Ad: AdMob interstitial shown", log);
		Assert.Contains ("Ad: AdMob banner hidden", Run ("UI_Controller.Resume"));
		Assert.True (Time.timeScale == 1 && !On ("Paused_Panel"));
		Run ("UI_Controller.Settings_Btn");
		Assert.True (Time.timeScale == 0 && On ("Settings_Panel"));
		Run ("UI_Controller.Resume");
		Assert.False (On ("Settings_Panel"));
	}

	[Fact]
	public void Restart_Next_And_Home_Reload_With_The_New_Instances ()
	{
		Set ("Unlocked_Levels", 3);
		Set ("AR", 14);
		Open_Level (1);
		var old = Game_Controller.Instance;
		// Restart shows an interstitial and resets AR to 0 before the reload.
		Assert.Contains ("Ad: Unity interstitial shown", Run ("UI_Controller.Restart"));
		Assert.True (Int ("AR") == 0 && On ("Loading_Screen"));
		Run ("wait 0.2");
		// After the reload the static Instance points to a new controller, which the != old check
		// confirms, still on Lvl 1.
		Assert.True (Game_Controller.Instance && Game_Controller.Instance != old && Game_Controller.Instance.Lvl == 1);
		Run ("UI_Controller.Next", "wait 0.2");
		// With Unlocked_Levels at 3, Next from Lvl 1 ends on Lvl 3.
		Assert.Equal (3, Game_Controller.Instance.Lvl);
		Assert.Contains ("Ad: Chartboost interstitial shown", Run ("UI_Controller.Home", "wait 0.2"));
		Assert.True (Main.Instance && GameObject.Find ("Main"));
	}
}
