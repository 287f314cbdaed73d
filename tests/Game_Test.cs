/*
 * A shared base for the scene tests. Its constructor resets PlayerPrefs, the store's paid flag,
 * the quit flag and the time scale, so every test starts from the same global state. Open and
 * Open_Level load a scene and then step once. Run feeds command lines to Host and captures what
 * they print. The small helpers read scene objects and PlayerPrefs by name. The assembly attribute
 * turns off parallel runs, because all tests share these static globals and the console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from cleared PlayerPrefs, opens one of the example's scenes and types its lines.
public abstract class Game_Test
{
	/// <summary>
	/// xunit builds a new instance for each test, so this reset runs before every test method.
	/// </summary>
	protected Game_Test ()
	{
		Scenes.Register ();
		PlayerPrefs.DeleteAll ();
		Store.Paid = false;
		Engine.Quit = false;
		Time.timeScale = 1;
	}

	protected static void Open (int scene)
	{
		SceneManager.LoadScene (scene);
		// Steps one frame after the load request so that the assertions see the loaded scene's
		// objects.
		Engine.Frame ();
	}

	protected static void Open_Level (int level)
	{
		// The level index is zero-based and is passed through the "L_No" pref. Open_Level (2)
		// yields Lvl 2 with the object "Level_3" active.
		Set ("L_No", level);
		Open (1);
	}

	// Types the lines at the example and returns what they wrote.
	protected static string Run (params string[] lines)
	{
		var log = new StringWriter ();
		var console = Console.Out;
		// The console is swapped only for the duration of the lines, and the finally block
		// restores it even when a line throws.
		Console.SetOut (log);
		try { foreach (var line in lines) Host.Run (line); }
		finally { Console.SetOut (console); }
		// Any captured output that mentions "Exception" fails the test, so errors logged by the
		// game surface as failures.
		Assert.DoesNotContain ("Exception", log.ToString ());
		return log.ToString ();
	}

	/// <summary>
	/// OrderBy on !activeInHierarchy puts active objects first, because false sorts before true.
	/// First throws when no object has the name.
	/// </summary>
	protected static GameObject Obj (string name) => Engine.Objects.Where (g => g.name == name).OrderBy (g => !g.activeInHierarchy).First ();
	protected static string Txt (string name) => Obj (name).GetComponent<Text> ().text;
	protected static bool On (string name) => Obj (name).activeSelf;
	protected static string Status (string name) => PlayerPrefs.GetString ("Status: " + name);
	protected static int Int (string key) => PlayerPrefs.GetInt (key);
	protected static void Set (string key, int value) => PlayerPrefs.SetInt (key, value);
	protected static void Equip (string name) => PlayerPrefs.SetString ("Status: " + name, "Equipped");
	/// <summary>
	/// An object tagged "Enemy" without an Enemy_Controller, such as the tank, gives a null
	/// component, and Unity's bool conversion drops it.
	/// </summary>
	protected static Enemy_Controller[] Soldiers () => GameObject.FindGameObjectsWithTag ("Enemy").Select (g => g.GetComponent<Enemy_Controller> ()).Where (e => e).ToArray ();
}
