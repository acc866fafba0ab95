/*
 * Holds an ordered list of spline points and evaluates, samples and edits the curve segment by
 * segment between neighbours. Each segment is either a straight line or a cubic Bezier whose inner
 * control points are the start plus its tangent and the end minus its tangent. Positions are read
 * in world or local space through the transform that SetTransform shares with every point.
 * SampleSegment turns one segment into a polyline whose length depends on CalculateResolution's
 * bend estimate and the segment length. SubdivideSegment splits a segment in place by inserting a
 * point.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
namespace Pelnevia.Framework.Graphics{
	[System.Serializable]
	public class Spline{
		[SerializeField] private List<SplinePoint> m_splinePoints;
		[SerializeField] private Transform m_transform;
		[SerializeField] private SplineInterpolation m_interpolationMode = SplineInterpolation.Bezier;
		public enum SplineInterpolation{
			Linear = 0,
			Bezier = 1
		}

		/// <summary>
		/// Any Spline that hasn't initially populated its points will
		/// consider itself invalid.
		/// </summary>
		/// <value>true if this instance is valid spline; otherwise, <c>false</c>.</value>
		public bool IsValidSpline{
			get{
				return m_splinePoints.Count > 1;
			}
		}

		public int PointCount{
			get{
				return m_splinePoints.Count;
			}
		}

		public SplineInterpolation interpolationMode{
			get{
				return m_interpolationMode;
			}
		}

		/// <summary>
		/// New splines default to Bezier mode with no transform, and the point list is only created
		/// when absent.
		/// </summary>
		public Spline():this(SplineInterpolation.Bezier, null){}
		public Spline(SplineInterpolation mode):this(mode, null){}
		public Spline(Transform t):this(SplineInterpolation.Bezier, t){}
		public Spline(SplineInterpolation mode, Transform t){
			SetupSpline(t, mode);
		}
		private void SetupSpline(Transform t, SplineInterpolation mode){
			if(m_splinePoints == null){
				m_splinePoints = new List<SplinePoint>();
			}
			m_transform = t;
			m_interpolationMode = mode;
		}
		/// <summary>
		/// Keeps the spline and every existing point on one transform; points added later receive
		/// it through InsertPoint.
		/// </summary>
		public void SetTransform(Transform t){
			m_transform = t;
			for(int i = 0; i < m_splinePoints.Count; i++){
				m_splinePoints[i].SetTransform(m_transform);
			}
		}
		public SplinePoint GetPoint(int index){
			return m_splinePoints[index];
		}
		public void SetPoint(SplinePoint p, int index){
			m_splinePoints[index] = p;
		}
		/// <summary>
		/// Returns the live list, so edits through it change the spline; SetPoints likewise keeps
		/// the list it is given.
		/// </summary>
		public List<SplinePoint> GetPoints(){
			return m_splinePoints;
		}
		public void SetPoints(List<SplinePoint> pts){
			m_splinePoints = pts;
		}
		/// <summary>
		/// Splits the segment from index to index+1 at pct by de Casteljau's construction,
		/// inserting one point at index+1 and shifting later points up. The neighbour tangents
		/// scale to pct and 1-pct of their old control legs, so pct 0.5 halves both.
		/// </summary>
		public void SubdivideSegment(int index, float pct){
			Debug.Log("Between "+index+" and "+(index+1)+" at "+pct);
			float opct = 1.0f-pct;
			Vector3 p0 = m_splinePoints[index].localPosition;				// t0
			Vector3 p1 = m_splinePoints[index].localPosition + m_splinePoints[index].localTangent;// c0
			Vector3 p2 = m_splinePoints[index+1].localPosition - m_splinePoints[index+1].localTangent; // c1
			Vector3 p3 = m_splinePoints[index+1].localPosition;				// t1
			Vector3 q0 = p0 * opct + p1 * pct;
			Vector3 q1 = p1 * opct + p2 * pct;	// get interpolation at pct length between these points
			Vector3 q2 = p2 * opct + p3 * pct;
			
			Vector3 r0 = q0 * opct + q1 * pct;
			Vector3 r1 = q1 * opct + q2 * pct;	// isolate the point left of pct
			
			Vector3 value = r0 * opct + r1 * pct;	// get the final point along the pct-length

			// The halves keep the old curve: the new point's tangent reaches back to r0, and the
			// neighbours' tangents shrink to q0 and q2. At pct 0.5 both halves match exactly.
			Vector3 tangent = value - r0;
			m_splinePoints[index].localTangent = q0 - p0;
			m_splinePoints[index+1].localTangent = p3 - q2;

			InsertPoint(index+1, value, tangent, Space.Self);
		}
		/// <summary>
		/// Self space writes local position and tangent directly; any other space goes through the
		/// point's world-space position and tangent.
		/// </summary>
		public void InsertPoint(int index, Vector3 position, Vector3 tangent, Space space){
			SplinePoint spoint = new SplinePoint(m_transform);
			if(space == Space.Self){
				spoint.localPosition = position;
				spoint.localTangent = tangent;
			}else{
				spoint.position = position;
				spoint.tangent = tangent;
			}
			m_splinePoints.Insert(index, spoint);
		}
		/// <summary>
		/// Out-of-range indices are ignored instead of throwing.
		/// </summary>
		public void RemovePoint(int index){
			if(index >= 0 && index < m_splinePoints.Count){
				m_splinePoints.RemoveAt(index);
			}
		}
		public Vector3 EvaluatePosition(int indexA, int indexB, float pct, Space space){
			return getUnitPointBetween(indexA, indexB, pct, space);
		}
		/// <summary>
		/// Central difference over pct ±0.0001, clamped to 0..1, so it becomes one-sided at either
		/// end. The result is normalised, so only direction is kept.
		/// </summary>
		public Vector3 EvaluateTangent(int indexA, int indexB, float pct, Space space){
			float f = 0.0001f;
			Vector3 start =  getUnitPointBetween(indexA, indexB, Mathf.Clamp01(pct-f), space);
			Vector3 end = getUnitPointBetween(indexA, indexB, Mathf.Clamp01(pct+f), space);
			return (end-start).normalized;
		}
		/// <summary>
		/// Maps a pct along the whole spline to a segment and a pct within it. With 5 points, pct
		/// 0.6 gives fullPct 2.4, which is segment 2 to 3 at 0.4. When fullPct is a whole number
		/// both indices match and unitPct is 0. Values at or beyond 0 and 1 pin to the first and
		/// last segments.
		/// </summary>
		private void getIndexes(float pct, out int indA, out int indB, out float unitPct){
			if(pct <= 0.0f){
				indA = 0;
				indB = 1;
				unitPct = 0.0f;
			}else if(pct >= 1.0f){
				indA = m_splinePoints.Count-2;
				indB = indA+1;
				unitPct = 1.0f;
			}else{
				float fullPct = pct * (m_splinePoints.Count-1);
				indA = Mathf.FloorToInt(fullPct);
				indB = Mathf.CeilToInt(fullPct);
				unitPct = fullPct-indA;
			}
		}
		private Vector3 getUnitPointBetween(int indexA, int indexB, float pct, Space space){
			switch(m_interpolationMode){
				case SplineInterpolation.Linear:
					return getLinearPointBetween(indexA, indexB, pct, space);
				case SplineInterpolation.Bezier:
					return getBezierPointBetween(indexA, indexB, pct, space);
			}
			return Vector3.zero;
		}
		private Vector3 getLinearPointBetween(int indexA, int indexB, float pct, Space space){
			Vector3 a, b;
			if(space == Space.World){
				a = m_splinePoints[indexA].position;
				b = m_splinePoints[indexB].position;
			}else{
				a = m_splinePoints[indexA].localPosition;
				b = m_splinePoints[indexB].localPosition;
			}
			return Vector3.Lerp(a, b, pct);
		}
		/// <summary>
		/// The control points come from each point's tangent, giving a cubic Bezier.
		/// </summary>
		private Vector3 getBezierPointBetween(int indexA, int indexB, float pct, Space space){
			Vector3 c0, c1, c2, c3;
			if(space == Space.World){
				c0 = m_splinePoints[indexA].position;	// This is the starting point
				c3 = m_splinePoints[indexB].position;	// This is the end point
				c1 = c0 + m_splinePoints[indexA].tangent;		// This is the direction of the start
				c2 = c3 - m_splinePoints[indexB].tangent;		// This is the direction of the end
			}else{
				c0 = m_splinePoints[indexA].localPosition;
				c3 = m_splinePoints[indexB].localPosition;
				c1 = c0 + m_splinePoints[indexA].localTangent;
				c2 = c3 - m_splinePoints[indexB].localTangent;
			}
			return getBezierPointBetween(c0, c1, c2, c3, pct);
		}
		/// <summary>
		/// Uses the cubic Bernstein form: at pct 0.5 the four weights are 1/8, 3/8, 3/8 and 1/8.
		/// Pct outside 0..1 is not clamped.
		/// </summary>
		private Vector3 getBezierPointBetween(Vector3 p0, Vector3 tp0, Vector3 tp1, Vector3 p1, float pct){
			// this is the way to interpolate between two Vectors.
			Vector3 point = new Vector3();
			float partpct = 1.0F - pct;
			point.x =  partpct * partpct * partpct * p0.x+ 3 * pct * partpct * partpct * tp0.x+ 3 * pct * pct * partpct * tp1.x+ pct * pct * pct * p1.x;
			point.y =  partpct * partpct * partpct * p0.y+ 3 * pct * partpct * partpct * tp0.y+ 3 * pct * pct * partpct * tp1.y+ pct * pct * pct * p1.y;
			point.z =  partpct * partpct * partpct * p0.z+ 3 * pct * partpct * partpct * tp0.z+ 3 * pct * pct * partpct * tp1.z+ pct * pct * pct * p1.z;
			return point;
		}

		public Vector3[] SampleSegment(int index, int curveResolution, float resolution, Space space){
			switch(m_interpolationMode){
				case SplineInterpolation.Linear:
					return getLinearPoints(index, curveResolution, resolution, space);
				case SplineInterpolation.Bezier:
					return getBezierPoints(index, curveResolution, resolution, space);
			}
			return null;
		}
		private Vector3[] getLinearPoints(int index, int curveResolution, float resolution, Space space){
			int a = index;
			int b = index+1;
			// Takes the larger of the bend estimate and segment length times resolution, plus 2
			// for both ends. A 4-unit segment at resolution 1 with bend estimate 2 gives 6 points.
			int total = Mathf.Max(CalculateResolution(curveResolution, a, b), space == Space.World?
			                      Mathf.RoundToInt(Vector3.Distance(m_splinePoints[a].position, m_splinePoints[b].position)*resolution) :
					Mathf.RoundToInt(Vector3.Distance(m_splinePoints[a].localPosition, m_splinePoints[b].localPosition)*resolution));
			int amt = total+2;
			// Subtracting a millionth keeps the last pct just under 1; with 4 points the steps are
			// 0, 0.333332, 0.666664 and 0.999996.
			float per = (1.0f/(amt-1))-.000001f;
			Vector3[] pts = new Vector3[amt];
			float pct = 0.0f;
			for(int i = 0; i < amt; i++){
				pts[i] = (space == Space.World)?Vector3.Lerp(m_splinePoints[a].position, m_splinePoints[b].position, pct):Vector3.Lerp(m_splinePoints[a].localPosition, m_splinePoints[b].localPosition, pct);
				pct+=per;
			}
			return pts;
		}
		private Vector3[] getBezierPoints(int index, int curveResolution, float resolution, Space space){
			int a = index;
			int b = index+1;
			// Uses the same count rule as the linear case, since the bend estimate applies in both
			// modes.
			int total = Mathf.Max(CalculateResolution(curveResolution, a, b), space == Space.World?
							Mathf.RoundToInt(Vector3.Distance(m_splinePoints[a].position, m_splinePoints[b].position)*resolution) :
							Mathf.RoundToInt(Vector3.Distance(m_splinePoints[a].localPosition, m_splinePoints[b].localPosition)*resolution));
			int amt = total+2;
			float per = (1.0f/(amt-1.0f))-0.000001f;
			Vector3[] pts = new Vector3[amt];
			float pct = 0.0f;
			for(int i = 0; i < amt; i++){
				pts[i] = EvaluatePosition(a, b, pct, space);
				pct+=per;
			}
			return pts;
		}
		/// <summary>
		/// Estimates how far the Bezier bends from its straight chord, using only local X and Z, so
		/// height is ignored. Each upper term is a control point's distance from the chord line
		/// times the chord length, so d1 is the squared sum of both distances. With both control
		/// points 1 unit off and r at 2, d1 is 4 and the result is 8. A straight segment gives 0,
		/// clamped up to 2.
		/// </summary>
		public int CalculateResolution(int r, int a, int b){
			SplinePoint pointA = m_splinePoints[a];
			SplinePoint pointB = m_splinePoints[b];
			float x1 = pointA.localPosition.x;
			float x2 = pointA.localPosition.x + pointA.localTangent.x;
			float x3 = pointB.localPosition.x - pointB.localTangent.x;
			float x4 = pointB.localPosition.x;

			float z1 = pointA.localPosition.z;
			float z2 = pointA.localPosition.z + pointA.localTangent.z;
			float z3 = pointB.localPosition.z - pointB.localTangent.z;
			float z4 = pointB.localPosition.z;

			float chordX = x4-x1;
			float chordZ = z4 - z1;

			float upperA = Mathf.Abs((x2 - x4) * chordZ - (z2 - z4) * chordX);
			float upperB = Mathf.Abs((x3 - x4) * chordZ - (z3 - z4) * chordX);

			float d1 = (upperA + upperB)*(upperA + upperB);
			d1 /= (chordX*chordX + chordZ*chordZ);
			return Mathf.Clamp(Mathf.RoundToInt(d1 * r), 2, 15);
		}
		
		/// <summary>
		/// The per-point sum ignores point order. It uses world values, so moving the transform
		/// changes the hash, and the long total is folded into int range by modulo.
		/// </summary>
		public override int GetHashCode ()
		{
			long hc = 0;
			for(int i = 0; i < m_splinePoints.Count; i++){
				hc += m_splinePoints[i].position.GetHashCode() - m_splinePoints[i].tangent.GetHashCode();
			}
			return (int)(hc % int.MaxValue);
		}
	}
}
