/*
 * Collects the active GameObjects on one layer by scanning every object found in the loaded
 * scenes, building a new list on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerUtility  
{
	public static List<GameObject> FindByLayer(int layer)
	{
		#pragma warning disable
		GameObject[] allObjects = GameObject.FindObjectsOfType<GameObject>();
		List<GameObject> result = new List<GameObject>();
		for (int i=0; i < allObjects.Length; i++)
		{
			if (allObjects[i].layer == layer)
			{
				result.Add(allObjects[i]);
			}
		}
		return result;

	}
}
