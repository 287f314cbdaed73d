/*
 * Tests world behaviour inside levels: soldiers waking, throwing grenades and dying; tanks
 * patrolling, firing and taking reduced damage; the deployer's timed stops; grenade flight and
 * damage falloff; gunship aiming; water renderer setup; and timed effects. Timing is driven by
 * "wait" lines, and positions are checked after enough simulated time has passed.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

public class World_Tests : Game_Test
{
	/// <summary>
	/// Counts every object in Engine.Objects whose name matches exactly.
	/// </summary>
	static int Count (string name) => Engine.Objects.Count (g => g.name == name);

	[Fact]
	public void Soldiers_Wake_Throw_At_The_Player_And_Die_Once ()
	{
		Open_Level (1);
		var soldiers = Soldiers ();
		// Soldier 1 is made active and then disabled so that only soldier 0 reacts to the alert.
		// The alert lands between 0.9 s and 1.1 s.
		soldiers [1].Active = true;
		soldiers [1].enabled = false;
		Run ("Enemy_Controller.Alert_Enemy", "wait 0.9");
		Assert.False (soldiers [0].Alert);
		Run ("wait 0.2");
		Assert.True (soldiers [0].Alert);
		Run ("wait 5.2");
		// By about 6.3 s soldier 0 has thrown exactly one grenade.
		Assert.Equal (1, Count ("Grenade(Clone)"));
		soldiers [0].Damage (60);
		Assert.Equal ("Enemy", soldiers [0].gameObject.tag);
		soldiers [0].Damage (60);
		soldiers [0].Damage (60);
		// Two 60-point hits leave the soldier tagged Enemy. The third untags it and counts exactly
		// one kill.
		Assert.Equal (("Untagged", 1), (soldiers [0].gameObject.tag, Game_Controller.Instance.Total_EKilled));
	}

	[Fact]
	public void Tank_Patrols_Drives_To_Its_Destination_Fires_And_Is_Destroyed_At_40_Percent ()
	{
		Open_Level (5);
		var tank = Obj ("Tank").GetComponent<Enemy_vehicleController> ();
		Run ("wait 5");
		// After 5 s the tank has moved on to point index 1 and is steering to its first move
		// point.
		Assert.Equal ((1, tank.Move_Points [0].transform.position), (tank.D, tank.V_Nav.destination));
		Run ("Enemy_vehicleController.Alert_Enemy", "wait 4");
		// An alerted tank turns off its NavMeshAgent after reaching its destination, ending within
		// 1 unit of it.
		Assert.True (tank.Alert && !tank.V_Nav.enabled);
		Assert.True (Vector3.Distance (tank.transform.position, tank.Destination.transform.position) < 1);
		Assert.Contains ("Tank plays Tank_Fire", Run ("wait 8"));
		Assert.True (GameObject.Find ("Tank_Bullet"));
		// The tank takes 40% of each hit. 3749 does not destroy it but 3 more does, so the
		// threshold sits between 3749 and 3752, about 1500 after scaling. Death swaps the intact
		// body for the destroyed one.
		tank.Damage (3749);
		Assert.False (tank.Dead);
		tank.Damage (3);
		Assert.True (tank.Dead && tank.Destroyed_Body.activeSelf && !tank.Body.activeSelf);
		Assert.Equal (("Untagged", 1), (tank.gameObject.tag, Game_Controller.Instance.Total_EKilled));
	}

	[Fact]
	public void Deployer_Waits_5_Seconds_At_Each_Point_And_Rests_At_Its_Last ()
	{
		Open_Level (9);
		var deployer = Obj ("Tank").GetComponent<Enemy_vehicleController> ();
		var start = deployer.transform.position;
		Run ("wait 4.9");
		// The deployer on level index 9 waits 5 s at each stop: it is still at its start at 4.9 s,
		// at the first point by 9.9 s and at the second by 19.9 s.
		Assert.Equal ((0, start), (deployer.D, deployer.transform.position));
		Run ("wait 5");
		Assert.Equal ((1, deployer.Move_Points [0].transform.position), (deployer.D, deployer.transform.position));
		Run ("wait 10");
		Assert.Equal ((2, deployer.Move_Points [1].transform.position), (deployer.D, deployer.transform.position));
	}

	[Fact]
	public void Grenades_Arc_To_The_Player_And_Explode_After_Landing ()
	{
		Open_Level (0);
		var player = playercontroller.Instance;
		Run ("wait 6.5");
		var grenade = GameObject.Find ("Grenade(Clone)");
		// At 6.5 s a grenade has landed within 0.5 of the player but has not yet hurt them.
		Assert.True (Vector3.Distance (grenade.transform.position, player.transform.position) < 0.5f);
		Assert.Equal (100f, player.hitpoints);
		Assert.Contains ("Grenade(Clone) plays Grenade_Sound", Run ("wait 2.5"));
		// The blast takes 80 hitpoints and shows the Explosion child. The grenade object is gone
		// 1.6 s later.
		Assert.Equal (20f, player.hitpoints);
		Assert.True (grenade.transform.Find ("Explosion").gameObject.activeSelf);
		Run ("wait 1.6");
		Assert.False (grenade);
	}

	[Fact]
	public void Grenade_Damage_Falls_With_Distance_And_Tanks_Take_40_Percent ()
	{
		Open_Level (5);
		var s = Soldiers ();
		var tank = Obj ("Tank").GetComponent<Enemy_vehicleController> ();
		tank.V_Nav.enabled = false;
		var at = playercontroller.Instance.transform.position;
		// The grenade lands 3 units from the player, with soldiers at 2, 4.5 and 8 units and the
		// tank at 1.
		foreach (var (c, d) in new (Component, float)[] { (s [1], 2), (s [2], 4.5f), (s [3], 8), (tank, 1) })
			c.transform.position = at + new Vector3 (d, 0, 0);
		Object.Instantiate (s [0].Grenade, at + new Vector3 (0, 0, 3), Quaternion.identity);
		Run ("wait 4");
		// The player loses 40, against 80 from the grenade that landed at their feet. The soldier
		// at 2 units dies and the one at 4.5 is hurt but alive.
		Assert.Equal ((60f, true, false), (playercontroller.Instance.hitpoints, s [1].Dead, s [2].Dead));
		s [2].Damage (40);
		s [3].Damage (99);
		tank.Damage (3710);
		// The extra hits show the remaining health: 40 finishes the soldier at 4.5 units, 99 does
		// not kill the one at 8, and 3710 finishes the tank.
		Assert.Equal ((true, false, true), (s [2].Dead, s [3].Dead, tank.Dead));
	}

	[Fact]
	public void Gunship_Turns_To_The_Nearest_Enemy_And_Fires_A_Few_Times_A_Second ()
	{
		Open_Level (1);
		var gunship = Obj ("Gunship").transform;
		Run ("wait 2");
		var target = Soldiers ().OrderBy (e => Vector3.Distance (e.transform.position, gunship.position)).First ();
		// A dot product above 0.9 means the gunship faces its nearest soldier within about 26
		// degrees. One to four rockets in 2 s pins the rate.
		Assert.True (Vector3.Dot ((target.transform.position - gunship.position).normalized, gunship.forward) > 0.9f);
		Assert.InRange (Count ("Rocket(Clone)"), 1, 4);
	}

	[Fact]
	public void Water_Tile_Hands_The_Camera_Render_To_Its_Renderers ()
	{
		Open_Level (0);
		var water = Obj ("Water");
		// Both water components expose the same Water_Renderer fields, filled with the tile and
		// the main camera.
		foreach (var r in new Water_Renderer[] { water.GetComponent<PlanarReflection> (), water.GetComponent<WaterBase> () })
			Assert.Equal (("WaterTile", "Main Camera"), (r.tile.name, r.cam.name));
	}

	[Fact]
	public void Effects_Flicker_Turn_Destroy_And_Shift_Pitch ()
	{
		Open_Level (0);
		var light = Obj ("Light").GetComponent<Light> ();
		var rotor = Obj ("Rotor").transform;
		var turn = rotor.localRotation;
		int flips = 0;
		// 50 steps of 0.02 s cover one second, during which the light must toggle between 10 and
		// 25 times.
		for (int i = 0; i < 50; i++)
		{
			bool was = light.enabled;
			Run ("wait 0.02");
			flips += was != light.enabled ? 1 : 0;
		}
		Assert.InRange (flips, 10, 25);
		Assert.NotEqual (turn, rotor.localRotation);
		var rocket = Object.Instantiate (Obj ("Gunship").GetComponent<WeaponController> ().WeaponLists [0], Vector3.up, Quaternion.identity);
		var grenade = Object.Instantiate (Soldiers () [0].Grenade, Vector3.up, Quaternion.identity);
		Run ("wait 2.9");
		Assert.True (rocket);
		// The rocket still exists at 2.9 s and is destroyed by 3.1 s. The grenade's pitch is
		// randomised within 0.9 to 1.1 and never stays at exactly 1.
		Assert.InRange (grenade.GetComponent<AudioSource> ().pitch, 0.9f, 1.1f);
		Assert.NotEqual (1f, grenade.GetComponent<AudioSource> ().pitch);
		Run ("wait 0.2");
		Assert.False (rocket);
	}
}
