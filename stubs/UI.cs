// Stand-in for Unity's UI, navigation, ads, billing and water renderers: only the members the scripts
// use. Nothing is drawn, no ad is fetched and nothing is charged.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo ("Tests")]

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = new (1, 1, 1, 1);
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		float Fill = 1;
		public Sprite sprite;
		public Color color = new (1, 1, 1, 1);
		public bool raycastTarget = true;
		public float fillAmount { get => Fill; set => Fill = Math.Clamp (value, 0, 1); }
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}

namespace UnityEngine.AI
{
	// Moves its object straight toward the destination.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination { get; private set; }
		bool Has_Path, Stopped;
		public float remainingDistance => Has_Path ? Vector3.Distance (transform.position, destination) : 0;

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			return Has_Path = true;
		}

		public void Stop () => Stopped = true;

		void Update ()
		{
			if (Has_Path && !Stopped)
				transform.position += (destination - transform.position).normalized * MathF.Min (speed * Time.deltaTime, remainingDistance);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	// Stand-in for the ad networks: each request is written as a line, and an ad shown with a callback
	// reports that it was watched to the end.
	public static class Advertisement
	{
		public static void Show (string network, string placement, Action<ShowResult> resultCallback = null)
		{
			Debug.Log ("Ad: " + network + " " + placement + " shown");
			resultCallback?.Invoke (ShowResult.Finished);
		}

		public static void Hide (string network, string placement) => Debug.Log ("Ad: " + network + " " + placement + " hidden");
	}
}

namespace UnityEngine.Purchasing
{
	// Stand-in for the store's billing: it answers unpaid. Only a test's own call may set Paid.
	public static class Store
	{
		internal static bool Paid;

		public static void Purchase (string productId, Action onPaid, Action onFailed)
		{
			Debug.Log ("Store: " + productId + (Paid ? " paid" : " unpaid"));
			(Paid ? onPaid : onFailed) ();
		}
	}
}

namespace UnityStandardAssets.Water
{
	// Stand-ins for the water renderers: nothing is rendered; each keeps the tile and the camera that
	// it was last handed.
	public class Water_Renderer : MonoBehaviour
	{
		public Transform tile;
		public Camera cam;

		public void WaterTileBeingRendered (Transform tr, Camera currentCam)
		{
			tile = tr;
			cam = currentCam;
		}
	}

	public class PlanarReflection : Water_Renderer { }
	public class WaterBase : Water_Renderer { }
}
