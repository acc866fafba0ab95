/*
 * Relays Unity's collision callbacks for this GameObject to delegates that other code assigns.
 */
using System;
using UnityEngine;

public class CollisionNotifier : MonoBehaviour
{	
	/// <summary>
	/// Assigning with = replaces any earlier handler. An event left unassigned is skipped by the
	/// null checks below.
	/// </summary>
	public Action<Collision> CollisionEnter { get; set; }
	public Action<Collision> CollisionStay { get; set; }
	public Action<Collision> CollisionExit { get; set; }
	
	private void OnCollisionEnter(Collision collision)
    {
		if (CollisionEnter != null)
        {
			CollisionEnter(collision);
		}
	}
	
	private void OnCollisionStay(Collision collision)
    {
		if (CollisionStay != null)
        {
			CollisionStay(collision);
		}
	}
	
	private void OnCollisionExit(Collision collision)
    {
		if (CollisionExit != null)
        {
			CollisionExit(collision);
		}
	}
}
