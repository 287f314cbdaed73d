/*
 * Blinks the attached Light by flipping its enabled state every `time` seconds. The coroutine
 * counts the timer down by frame deltaTime.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Light))]
public class WFX_LightFlicker : MonoBehaviour {

    public float time = 0.05f;
    private float timer;

    void Start ()
    {
		timer = time;
        StartCoroutine ("Flicker");
    }

    IEnumerator Flicker ()
    {
      while (true)
      {
		  GetComponent<Light> ().enabled = !GetComponent<Light> ().enabled;

		  // Each wait lasts at least one frame, even when time is zero or negative.
		  do 
		  {
		  	timer -= Time.deltaTime;
		  	yield return null;
		  }
		  while (timer > 0);
		
		  timer = time;
      }
    }
}
