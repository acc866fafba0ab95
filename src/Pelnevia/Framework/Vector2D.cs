/*
 * A two-component vector in the x/z plane, convertible to and from Unity's Vector2 and Vector3.
 * Its second component maps to Vector2.y and Vector3.z. It offers arithmetic operators, length and
 * normalization, interpolation, angle and distance measures, and unit direction constants.
 */
using UnityEngine;
using System;

namespace Pelnevia.Framework
{
	[Serializable]
	public struct Vector2D
	{

		public float x;

		public float z;

		public Vector2D(float x, float z)
		{
			this.x = x;
			this.z = z;
		}
		
		public Vector2D(Vector2D vector)
		{
			x = vector.x;
			z = vector.z;
		}
		
		public Vector2D(Vector2 vector2)
		{
			x = vector2.x;
			z = vector2.y;
		}
		
		/// <summary>
		/// The y component is dropped.
		/// </summary>
		public Vector2D(Vector3 vector3)
		{
			x = vector3.x;
			z = vector3.z;
		}
 	 
		
		public static implicit operator Vector2D(Vector2 vector2)
		{
			return new Vector2D(vector2);
		}
		
		public static implicit operator Vector2D(Vector3 vector3)
		{
			return new Vector2D(vector3);
		}
		
		public static implicit operator Vector2(Vector2D vector)
		{
			return new Vector2(vector.x, vector.z);
		}
		
		/// <summary>
		/// y is set to 0, so a Vector3 → Vector2D → Vector3 round trip loses height.
		/// </summary>
		public static implicit operator Vector3(Vector2D vector)
		{
			return new Vector3(vector.x, 0 ,vector.z);
		}
 	 
		public static Vector2D operator+(Vector2D lhs, Vector2D rhs)
		{
			return new Vector2D(lhs.x + rhs.x, lhs.z + rhs.z);
		}
		
		public static Vector2D operator-(Vector2D lhs, Vector2D rhs)
		{
			return new Vector2D(lhs.x - rhs.x, lhs.z - rhs.z);
		}
		
		/// <summary>
		/// Multiplies component by component and is not a dot product; Dot is separate.
		/// </summary>
		public static Vector2D operator*(Vector2D lhs, Vector2D rhs)
		{
			return new Vector2D(lhs.x * rhs.x, lhs.z * rhs.z);
		}
		
		public static Vector2D operator-(Vector2D lhs)
		{
			return new Vector2D(-lhs.x, -lhs.z);
		}
		
		public static Vector2D operator*(Vector2D lhs, float scalar)
		{
			return new Vector2D(lhs.x * scalar, lhs.z * scalar);
		}
		
		public static Vector2D operator*(float scalar, Vector2D lhs)
		{
			return new Vector2D(lhs.x * scalar, lhs.z * scalar);
		}
		
		/// <summary>
		/// Shifts a Vector3 by the x/z offset while leaving its y untouched.
		/// </summary>
		public static Vector3 operator+(Vector3 lhs, Vector2D rhs)
		{
			return new Vector3( lhs.x + rhs.x, lhs.y, lhs.z + rhs.z);
		}

		
		 
		public float magnitude
		{
			get { return Mathf.Sqrt(x * x + z * z); }
		}
	   
		public float sqrMagnitude
		{
			get { return x * x + z * z; }
		}
		
		
		public Vector2D normalized
		{
			get
			{
				Vector2D result = new Vector2D(this);
				result.Normalize();
				return result;
			}
		}


		/// <summary>
		/// A zero-length vector is left unchanged and a warning is logged, so normalized returns
		/// zero for it.
		/// </summary>
		public void Normalize()
		{
			float length = magnitude;
			if (length > 0.0f)
			{
				float inverse = 1 / length;
				x *= inverse;
				z *= inverse;
			}
			else
			{
				GameLog.LogWarning("Cannot normalize zero length Vector2D");
			}
		}

		
		/// <summary>
		/// Blends the two unit directions linearly, renormalizes, and rescales to this vector's own
		/// length. Right to forward at t 0.5 gives about (0.707, 0.707) × length. Opposite
		/// directions at t 0.5 sum to zero, which triggers the normalize warning.
		/// </summary>
		public void SlerpTo(Vector2D target, float t)
		{
			t = Mathf.Clamp01(t);
			float length = magnitude;
			this = ((normalized * (1-t)) + (target.normalized * t)).normalized * length;
		}

		
		/// <summary>
		/// Returns unsigned degrees from 0 to 180. The clamp keeps Acos from getting a rounded dot
		/// product just past ±1.
		/// </summary>
		public static float Angle(Vector2D from, Vector2D to)
		{
			return Mathf.Acos( Mathf.Clamp( Dot(from.normalized, to.normalized), -1,1) ) * Mathf.Rad2Deg;
		}
		
		public static float Distance(Vector2D lhs, Vector2D rhs)
		{
			float dx = lhs.x - rhs.x;
			float dz = lhs.z - rhs.z;
			return Mathf.Sqrt(dx*dx + dz*dz);
		}
		
		public static float Dot(Vector2D lhs, Vector2D rhs)
		{
			return lhs.x * rhs.x + lhs.z * rhs.z;
		}
		
		public static Vector2D Lerp(Vector2D from, Vector2D to, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2D(from.x + (to.x - from.x) * t, from.z + (to.z - from.z) * t);
		}
		
		public static Vector2D zero
		{
			get { return new Vector2D(0, 0); }
		}
		
		public static Vector2D one
		{
			get { return new Vector2D(1, 1); }
		}
		
		/// <summary>
		/// Forward points along +z.
		/// </summary>
		public static Vector2D forward
		{
			get { return new Vector2D(0, 1); }
		}
		
		public static Vector2D back
		{
			get { return new Vector2D(0, -1); }
		}
		
		public static Vector2D right
		{
			get { return new Vector2D(1, 0); }
		}
		
		public static Vector2D left
		{
			get { return new Vector2D(-1, 0); }
		}
	 
		/// <summary>
		/// Each component is shown with one decimal place.
		/// </summary>
		public override string ToString()
		{
			return string.Format("({0}, {1})", x.ToString("0.0"), z.ToString("0.0"));
		}
	}
}
