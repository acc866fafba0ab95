/*
 * Holds one spline control point as a position and a tangent in the local space of an optional
 * Transform, with world-space properties that convert through that Transform.
 */
using System;
using UnityEngine;

namespace Pelnevia.Framework.Graphics
{
	[Serializable]
	public class SplinePoint
	{
		[SerializeField]
		Transform m_transform;
		
		[SerializeField]
		Vector3 m_localPosition;
		
		[SerializeField]
		Vector3 m_localTangent;
		
		[HideInInspector]
		[SerializeField]
		bool m_hasTransform;

		public Vector3 position
		{
			get
			{
				if (m_hasTransform)
				{
					return m_transform.TransformPoint(m_localPosition);
				}
				GameLog.LogError("Transform missing while getting position of SplinePoint!");
				return m_localPosition;
			}
			set
			{
				if (m_hasTransform)
				{
					m_localPosition = m_transform.InverseTransformPoint(value);
					return;
				}
				GameLog.LogError("Transform missing while setting position of SplinePoint!");
			}
		}

		public Vector3 tangent
		{
			get
			{
				if (m_hasTransform)
				{
					// TransformDirection applies only rotation, so the tangent ignores the
					// transform's scale, unlike the position.
					return m_transform.TransformDirection(m_localTangent);
				}
				GameLog.LogError("Transform missing while getting tangent of SplinePoint!");
				return m_localTangent;
			}
			set
			{
				if (m_hasTransform)
				{
					m_localTangent = m_transform.InverseTransformDirection(value);
					return;
				}
				GameLog.LogError("Transform missing while setting tangent of SplinePoint!");
			}
		}
		
		public Vector3 localPosition
		{
			get
			{
				return m_localPosition;
			}
			set
			{
				m_localPosition = value;
			}
		}
		
		public Vector3 localTangent
		{
			get
			{
				return m_localTangent;
			}
			set
			{
				m_localTangent = value;
			}
		}
		
		public SplinePoint(Transform targetTransform)
		{
			m_transform = targetTransform;
			m_localPosition = Vector3Presets.Zero;
			m_localTangent = Vector3Presets.Forward;
			m_hasTransform = m_transform != null;
		}
		
		public void SetTransform(Transform targetTransform)
		{
			m_transform = targetTransform;
			m_hasTransform = m_transform != null;
		}
	}
}
