/*
 * Turns an NPC toward a tagged target and fires a randomly picked weapon slot while it faces it.
 * Update either tracks the held target or, when there is none, scans the tags for the closest
 * object, picking a new weapon index and starting a three-second timer. When the timer runs out
 * the target is dropped and the scan repeats.
 */
using UnityEngine;

public class AILook : MonoBehaviour {
	public string[] TargetTag = {
		"Enemy"
	};
	
	private int indexWeapon;
	private GameObject target;
	private WeaponController weapon;
	private float timeAIattack;
	
	void Start () 
	{
		//the weapon the NPC can use
		weapon = GetComponent<WeaponController>();		
	}
	
	void Update () 
	{
		if(target)
		{
			Quaternion rotationLook = Quaternion.LookRotation(target.transform.position-this.transform.position);
			transform.rotation = Quaternion.Lerp(transform.rotation, rotationLook, Time.deltaTime * 3);
			Vector3 vectorNorme = (target.transform.position-this.transform.position).normalized;
			float directionDot = Vector3.Dot(vectorNorme, transform.forward);
			// A dot above 0.9 means the target lies within about 25 degrees of forward.
			if(directionDot > 0.9f && weapon)
			{
				weapon.LaunchWeapon(indexWeapon);
			}
			if(Time.time>timeAIattack+3)
			{
				target=null;
			}
		}
		else
		{
			for(int i=0; i<TargetTag.Length; i++)
			{
				if(GameObject.FindGameObjectsWithTag(TargetTag[i]).Length > 0)
				{
					GameObject[] targets = GameObject.FindGameObjectsWithTag(TargetTag[i]);
					// The nearest distance restarts for each tag, so a later tag with any objects
					// replaces the pick from an earlier tag.
					float nearestDistance = int.MaxValue;
					for(int j=0; j<targets.Length; j++)
					{
						float distance = Vector3.Distance(targets[j].transform.position, this.transform.position);
						if(nearestDistance>distance)
						{
							nearestDistance = distance;
							target = targets[j];
							if(weapon)
								indexWeapon = Random.Range(0, weapon.WeaponLists.Length);
							timeAIattack = Time.time;
						}
					}
				}
			}
		}
	}
}
