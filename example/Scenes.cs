/*
 * Builds each scene's objects in code and wires the scripts' public fields to them. Register files
 * Menu and Level in SceneManager.Builders under indexes 0 and 1. Loading a scene clears the engine
 * before calling its builder, so every load starts from fresh objects. Make creates every object
 * here: Add and Locked_Button wrap it, and Soldier and Tank each build one enemy inside a level
 * root. Level takes the shell, rocket and grenade out of the scene as prefabs for Instantiate to
 * copy.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;

// The two scenes of the build, 0 the menu and 1 the level, laid out and wired as a saved scene would
// hold them. Art is a blank placeholder: sprites and clips are empty objects with a name.
public static class Scenes
{
	// The shop's 36 models with their prices; a tag for each group of slots that starts at Tag_Starts.
	static readonly string[] Names = { "SMG", "SHOTGUN", "AUG-65", "AS-33", "ABR-45", "AK-74", "SCAR-22", "JH-52",
		"M-1911", "MS-122", "RT-21", "CB-34", "LB-VORTOX", "DG-66", "SG-711", "CS_125",
		"M4-SNIPER", "T91-SNIPER", "RSA-SNIPER", "M44-SNIPER", "HMG-900", "FT-FF", "DHMG-1000", "RPG-80",
		"AR-1 (20% - Bullet Damage)", "AR-2 (40% - Bullet Damage)", "AR-3 (50% - Bullet Damage)",
		"MD-1 (25% Health Recovery)", "MD-2 (50% Health Recovery)", "MD-3 (75% Health Recovery)",
		"MK-2 Grenade", "SMOKE Grenade", "FLASH Grenade", "C-40", "MOLOTOV", "ROCKET" };
	/// <summary>
	/// Menu hands Names over as Weapon_Models and this array as Weapon_Prices, so entry i prices
	/// model i, and both need the same 36 entries in the same order.
	/// </summary>
	static readonly int[] Prices = { 0, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 0, 800, 1600, 2400, 3200, 4000, 4800, 5600,
		5000, 6000, 7000, 8000, 8000, 9000, 10000, 12000, 1000, 2000, 3000, 500, 1000, 1500, 300, 300, 300, 600, 600, 800 };
	static readonly string[] Tags = { "Rifles", "Pistols", "Snipers", "Heavy", "Armor", "Medkits", "Grenades", "Explosives", "RPGS" };
	/// <summary>
	/// Starts must rise and begin at 0. The tag lookup in Menu counts the starts at or below a slot
	/// index and subtracts one, so a first start above 0 would give slot 0 the index -1.
	/// </summary>
	static readonly int[] Tag_Starts = { 0, 8, 16, 20, 24, 27, 30, 33, 35 };

	/// <summary>
	/// Must run before the first SceneManager.LoadScene, which looks up the builder by its index.
	/// </summary>
	public static void Register ()
	{
		SceneManager.Builders [0] = Menu;
		SceneManager.Builders [1] = Level;
	}

	/// <summary>
	/// Positions are local to the parent, with y fixed at 0. An object without a parent sits at the
	/// root, where local and world position agree. An inactive object still joins the scene's
	/// object list; it is only hidden.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float z = 0)
	{
		var g = new GameObject (name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3 (x, 0, z);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// The new object keeps the Untagged default, so callers that need a tag set it afterwards on
	/// gameObject, as Soldier and Tank do.
	/// </summary>
	static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component, new() => Make (name, parent, active).AddComponent<T> ();
	static AudioClip Clip (string name) => new () { name = name };

	/// <summary>
	/// The button starts with interactable off and carries a Text child reading Locked.
	/// </summary>
	static Button Locked_Button (string name, GameObject parent)
	{
		var b = Add<Button> (name, parent);
		b.interactable = false;
		Add<Text> ("Text", b.gameObject).text = "Locked";
		return b;
	}

	static void Menu ()
	{
		var main = Add<Main> ("Main");
		main.gameObject.AddComponent<AudioSource> ();
		main.Btn_Clk = Clip ("Btn_Clk");
		Add<Integration_Manager> ("Integration_Manager");
		// Each panel's index is its place in this list, and only index 1, Menu, starts active.
		// Later lines hang children on 2 Missions, 3 Levels, 4 Settings and 5 Weapons_Panel by
		// these indexes, so reordering the names moves those children.
		main.Panels = new[] { "Exit", "Menu", "Missions", "Levels", "Settings", "Weapons_Panel" }.Select ((n, i) => Make (n, active: i == 1)).ToArray ();
		// Ten buttons, Level_1 to Level_10, all locked under the Levels panel; each also gets an
		// Animator that is switched off at once.
		main.Levels = Enumerable.Range (1, 10).Select (i => Locked_Button ("Level_" + i, main.Panels [3]).gameObject).ToArray ();
		foreach (var l in main.Levels) l.AddComponent<Animator> ().enabled = false;
		// These toggle objects sit on the Settings panel, and all four are active from the start.
		main.btns = new[] { "Sound_Off", "Sound_On", "Music_Off", "Music_On" }.Select (n => Make (n, main.Panels [4])).ToArray ();
		main.Mission2 = Locked_Button ("Mission2", main.Panels [2]).gameObject;
		// The loading screen starts hidden with its bar and text inside it, so both count as
		// inactive until the screen is shown.
		main.LoadingScreen = Make ("LoadingScreen", active: false);
		main.Loading_Bar = Add<Slider> ("Loading_Bar", main.LoadingScreen);
		main.LS_Txt = Add<Text> ("LS_Txt", main.LoadingScreen);
		main.LevelScreen = Make ("LevelScreen");
		main.lb_btn = Make ("lb_btn");
		main.Weapons = Make ("Weapons");
		main.M_No = Add<Text> ("M_No", main.Panels [3]);
		main.M_D = Add<Text> ("M_D", main.Panels [3]);
		main.L_No = Add<Text> ("L_No", main.Panels [5]);
		main.ETK_No = Add<Text> ("ETK_No", main.Panels [5]);
		main.Gold = Add<Text> ("Gold", main.Panels [5]);
		main.Cash = Add<Text> ("Cash", main.Panels [5]);
		main.RA_btn = Add<Button> ("Remove_Ads", main.Panels [1]);
		main.UL_btn = Add<Button> ("Unlock_Levels", main.Panels [1]);
		main.UNW_btn = Add<Button> ("Unlock_Weapons", main.Panels [1]);

		// The shop object sits at the root and stays active, but most of what it drives hangs
		// under Weapons_Panel, which starts hidden.
		var shop = Add<Weapon_Purchase> ("Weapon_Purchase");
		var panel = main.Panels [5];
		// Nine category panels, as many as Tags, and only Category_0 is shown.
		shop.Weapon_Selection_Panels = Enumerable.Range (0, 9).Select (i => Make ("Category_" + i, panel, i == 0)).ToArray ();
		// Each model's tag comes from the group its index falls in. For slot 25, AR-2, the starts
		// 0, 8, 16, 20 and 24 are at or below it, a count of 5, so it gets Tags[4], Armor. Slot
		// 35, ROCKET, is the only one tagged RPGS.
		shop.Weapon_Models = Names.Select ((n, i) => Make (n, panel, tag: Tags [Tag_Starts.Count (s => s <= i) - 1])).ToArray ();
		shop.Weapon_Prices = Prices;
		// Only the first 24 models, SMG through RPG-80, get upgrade entries, each priced 300, 600
		// and 900; armor, medkits and throwables have none.
		shop.Weapons_Upgrades = Names.Take (24).Select (n => new Weapon_Purchase.Weapon_Upgradation { Weapon_Name = n, Upgrade_Prices = new[] { 300, 600, 900 } }).ToArray ();
		var body = Make ("Body", panel);
		// These are copies of those same 24 for the body, all hidden under one Body object on the
		// shop panel.
		shop.Weapon_on_Body = Names.Take (24).Select (n => Make (n, body, false)).ToArray ();
		shop.Weapon_Status_Btn = Make ("Weapon_Status_Btn", panel);
		shop.Weapon_Btn_Text = Add<Text> ("Weapon_Btn_Text", shop.Weapon_Status_Btn);
		shop.Wepon_Upgrade_Btn = Make ("Wepon_Upgrade_Btn", panel);
		shop.Grenade_Buy_Btn = Make ("Grenade_Buy_Btn", panel);
		shop.Weapon_Upgrade_Price = Add<Text> ("Weapon_Upgrade_Price", panel).gameObject;
		shop.upgrade_Box = Make ("upgrade_Box", panel);
		shop.Upgrade_Bar = Add<Image> ("Upgrade_Bar", shop.upgrade_Box);
		shop.Weapon_Title = Add<Text> ("Weapon_Title", panel);
		shop.Weapon_Status = Add<Text> ("Weapon_Status", panel);
		shop.Gernade_Count = Add<Text> ("Gernade_Count", panel);
		// Two cash texts: one on the Menu panel and one on the shop panel.
		shop.Cash_Txt = new[] { Add<Text> ("Menu_Cash", main.Panels [1]), Add<Text> ("Shop_Cash", panel) };
		// The message panel sits at the root, hidden and apart from the shop panel.
		shop.MSG_PANEL = Make ("MSG_PANEL", active: false);
		shop.Msg_Title = Add<Text> ("Msg_Title", shop.MSG_PANEL);
		shop.Msg_Txt = Add<Text> ("Msg_Txt", shop.MSG_PANEL);
	}

	static void Level ()
	{
		// The level needs its own Integration_Manager, because loading a scene destroys every
		// object left from the menu.
		Add<Integration_Manager> ("Integration_Manager");
		Add<Camera> ("Main Camera");
		Add<Light> ("Light").gameObject.AddComponent<WFX_LightFlicker> ();
		// Both water renderers share the Water object, and WaterTile is its child.
		var water = Add<PlanarReflection> ("Water").gameObject;
		water.AddComponent<WaterBase> ();
		Add<WaterTile> ("WaterTile", water);

		// The Player object carries the weapon selector. Its PlayerController child carries the
		// controller, the collider, Bullet_Follower and all weapon models, so those move with that
		// child.
		var player = Make ("Player");
		var pc = Add<playercontroller> ("PlayerController", player).gameObject;
		pc.AddComponent<BoxCollider> ();
		Make ("Bullet_Follower", pc);
		// The selector's models take the names of the first 24 shop models, which its Status:
		// preference lookups use.
		player.AddComponent<weaponselector> ().Weapons = Names.Take (24).Select (n => Make (n, pc)).ToArray ();

		var gc = Add<Game_Controller> ("Game_Controller");
		gc.Player = player;
		// The fader's Image is set not to catch raycasts, and its Animator sits on the same
		// object.
		gc.Fader = Add<Animator> ("Fader").gameObject;
		gc.Fader.AddComponent<Image> ().raycastTarget = false;
		gc.Blood_Screen = new Sprite { name = "Blood_Screen" };
		// These panels start hidden. Player_Controller is a separate empty object, not the
		// PlayerController child built above.
		gc.Player_Controller = Make ("Player_Controller", active: false);
		gc.Map = Make ("Map", active: false);
		gc.Paused_Panel = Make ("Paused_Panel", active: false);
		gc.Level_Failed_Panel = Make ("Level_Failed_Panel", active: false);
		gc.Level_Complete_Panel = Make ("Level_Complete_Panel", active: false);

		var ui = Add<UI_Controller> ("UI_Controller");
		ui.gameObject.AddComponent<AudioSource> ();
		ui.Grenade_Btn = Add<Button> ("Grenade_Btn");
		ui.Medkit_Btn = Add<Button> ("Medkit_Btn");
		ui.Switch_Btn = Add<Button> ("Switch_Btn");
		ui.H_Text = Add<Text> ("H_Text");
		ui.Grenade_Count = Add<Text> ("Grenade_Count");
		ui.Health_Bar = Add<Image> ("Health_Bar");
		ui.Loading_Screen = Make ("Loading_Screen", active: false);
		ui.Loading_Bar = Add<Slider> ("Loading_Bar", ui.Loading_Screen);
		ui.Settings_Panel = Make ("Settings_Panel", active: false);
		ui.Aim_X = Add<Slider> ("Aim_X", ui.Settings_Panel);
		ui.Aim_Y = Add<Slider> ("Aim_Y", ui.Settings_Panel);

		var grenade = Add<Grenade_Controller> ("Grenade");
		grenade.Grenade_Sound = Clip ("Grenade_Sound");
		grenade.gameObject.AddComponent<AudioSource> ();
		grenade.gameObject.AddComponent<PinchRandomizer> ().m_PinchRandom = 0.1f;
		// The grenade's mesh collider starts disabled, which keeps it out of Physics.OverlapSphere
		// results.
		grenade.gameObject.AddComponent<MeshCollider> ().enabled = false;
		// Explosion must be made here, before the grenade becomes a prefab, because Prefab only
		// takes out the children that exist at that moment.
		grenade.Explosion = Make ("Explosion", grenade.gameObject, false);
		// The shell leaves the scene at once as a prefab, and every tank is handed this one shell.
		var shell = Engine.Prefab (Add<Rigidbody> ("Shell").gameObject);
		// The rocket stays in the scene until the gunship's weapon list turns it into a prefab;
		// its SelfDestroy is set to 3.
		var rocket = Add<Rigidbody> ("Rocket").gameObject;
		rocket.AddComponent<Rocket_Mover> ();
		rocket.AddComponent<SelfDestroy> ().m_time = 3;

		// Level L holds L+2 enemies standing 3.5 units from the player, so their grenades reach each
		// other; from Level 6 on the first is a Tank out of their reach (in Level 10 a Deployer), and
		// Level 3 sends its last two in a second wave.
		gc.Levels_Info = Enumerable.Range (0, 10).Select (l =>
		{
			// Each level root starts hidden, 100 units further along z than the last, so Level_10
			// sits at z 900.
			var level = Make ("Level_" + (l + 1), active: false, z: 100 * l);
			// Enemy e stands at angle e * 0.6 radians. In Level 1 (l = 0) the two soldiers are at
			// (3.5, 0, 0) and about (2.89, 0, 1.98). Where a tank takes slot 0, the soldiers start
			// at 0.6. Only Level 1's soldiers start Active.
			var enemies = Enumerable.Range (0, l + 2).Select (e => e == 0 && l >= 5 ? Tank (level, shell, l == 9 ? Enemy_vehicleController.E_V.Deployer_Vehicle : Enemy_vehicleController.E_V.Tank) : Soldier (level, grenade.gameObject, e * 0.6f, l == 0)).ToArray ();
			// Level 3 holds four enemies, and Skip(2) puts the third and fourth into its one wave,
			// which the next line hides. Every other level gets an empty array, not null.
			var waves = l == 2 ? new[] { new Game_Controller.Level_Details { Waves = enemies.Skip (2).ToArray () } } : new Game_Controller.Level_Details[0];
			foreach (var w in waves.SelectMany (w => w.Waves)) w.SetActive (false);
			// Start marks the player's spawn at the level root's origin.
			return new Game_Controller.Level_Info { Level = level, Player_StartPosition = Make ("Start", level), Waves_Count = waves };
		}).ToArray ();
		// Only now does the grenade leave the scene. The soldiers built above already hold this
		// same object, and it becomes what their throws clone.
		Engine.Prefab (grenade.gameObject);

		// Make leaves y at 0, so the gunship is lifted afterwards. With no parent the change is in
		// world space, ending at (0, 20, -20).
		var gunship = Make ("Gunship", z: -20);
		gunship.transform.position += Vector3.up * 20;
		gunship.AddComponent<AILook> ();
		// The rocket is the gunship's only projectile, at index 0.
		gunship.AddComponent<WeaponController> ().WeaponLists = new[] { Engine.Prefab (rocket) };
		Add<Rotar_Rotator> ("Rotor", gunship).Y = 10;
	}

	static GameObject Soldier (GameObject level, GameObject grenade, float angle, bool active)
	{
		// Add leaves the object Untagged, so the Enemy tag is set here; Enemy_Controller.Damage
		// sets it back to Untagged on death.
		var soldier = Add<Enemy_Controller> ("Enemy", level);
		soldier.gameObject.tag = "Enemy";
		// The soldier stands on a circle of radius 3.5 around the level origin, at the given angle
		// in radians.
		soldier.transform.localPosition = new Vector3 (3.5f * MathF.Cos (angle), 0, 3.5f * MathF.Sin (angle));
		soldier.Grenade = grenade;
		// This is true only for Level 1; other soldiers wait until Active_Enemy or Alert_Enemy
		// wakes them.
		soldier.Active = active;
		soldier.gameObject.AddComponent<AudioSource> ();
		soldier.gameObject.AddComponent<BoxCollider> ();
		return soldier.gameObject;
	}

	static GameObject Tank (GameObject level, GameObject shell, Enemy_vehicleController.E_V kind)
	{
		var tank = Add<Enemy_vehicleController> ("Tank", level);
		tank.gameObject.tag = "Enemy";
		// The tank stands at x 15, with move points at (15, 0, 5) and (15, 0, -5) and its
		// destination at (10, 0, 0), all local to the level.
		tank.transform.localPosition = new Vector3 (15, 0, 0);
		tank.Enemy_Vehicle = kind;
		tank.Active = tank.Mover = true;
		tank.gameObject.AddComponent<NavMeshAgent> ();
		tank.gameObject.AddComponent<AudioSource> ();
		tank.gameObject.AddComponent<BoxCollider> ();
		tank.Move_Points = new[] { Make ("Point_1", level, x: 15, z: 5), Make ("Point_2", level, x: 15, z: -5) };
		tank.Destination = Make ("Destination", level, x: 10);
		tank.Body = Make ("Body", tank.gameObject);
		// Destroyed_Body starts hidden beside the live Body.
		tank.Destroyed_Body = Make ("Destroyed_Body", tank.gameObject, false);
		tank.Turret = Make ("Turret", tank.Body);
		// Nosel doubles as BulletPos: a child of the turret, 2 units ahead on z, with Fire and
		// shootEffect hanging from it.
		tank.Nosel = tank.BulletPos = Make ("Nosel", tank.Turret, z: 2);
		tank.Fire = Make ("Fire", tank.Nosel, false);
		tank.shootEffect = Add<ParticleSystem> ("shootEffect", tank.Nosel).gameObject;
		tank.Explosion = Make ("Explosion", tank.gameObject, false);
		tank.Enemy_Bullet = shell;
		tank.Tank_Fire = Clip ("Tank_Fire");
		tank.Tank_Reload = Clip ("Tank_Reload");
		return tank.gameObject;
	}
}
