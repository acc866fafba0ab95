/*
 * Empty component that Unity allows at most once per GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class UniqueBehaviour : MonoBehaviour {
	
}
