/*
 * Starts the menu scene, then hands each input line to Host until quit or input ends.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register ();
SceneManager.LoadScene (0);
Engine.Frame ();
for (string line; !Engine.Quit && (line = Console.ReadLine ()) != null;)
{
	if (Console.IsInputRedirected) Console.WriteLine ("> " + line);
	Host.Run (line);
}
