using UnityEngine;

public class TransformGraphLogger : MonoBehaviour
{
	enum TrackedValue { Position, Rotation, LocalScale, Velocity }

	[SerializeField]
	TrackedValue m_mode = TrackedValue.Position;

	Transform m_transform;


	Vector3 lastPos;

	// Use this for initialization
	void Start()
	{
		m_transform = transform;
	}

	void OnEnable()
	{
		// Reset on enable so the first velocity sample does not span the time spent disabled.
		lastPos = transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		switch (m_mode)
		{
			case TrackedValue.Position:
				DebugGraph.Log(name + " Position", m_transform.position);
				break;

			case TrackedValue.Rotation:
				DebugGraph.Log(name + " Rotation", m_transform.rotation.eulerAngles);
				break;

			case TrackedValue.LocalScale:
				DebugGraph.Log(name + " LocalScale", m_transform.localScale);
				break;

			case TrackedValue.Velocity:
				//Velocity is estimated from the object's movement in space during the previous frame
				DebugGraph.Log(name + " Velocity", (m_transform.position - lastPos) / Time.deltaTime);
				break;
		}

		// Recorded after logging so the next frame's velocity uses this frame's position. For
		// example, moving 0.5 units in 0.02 s logs 25 units/s.
		lastPos = m_transform.position;
	}
}
